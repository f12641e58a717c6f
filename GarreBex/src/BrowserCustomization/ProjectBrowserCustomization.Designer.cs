namespace GarreBex.BrowserCustomization
{
using GarreBex.WindowsComponents;

partial class ProjectBrowserCustomization
	{
	/// <summary>Required designer variable.</summary>
	private System.ComponentModel.IContainer components = null;
	private System.Windows.Forms.Button closeButton;
	private System.Windows.Forms.Button applyButton;
	private System.Windows.Forms.ListBox filterList;
	private System.Windows.Forms.Button newButton;
	private System.Windows.Forms.Button deleteButton;
	private NiceLine niceLine1;
	private System.Windows.Forms.ToolTip toolTip;
	private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Button editButton;
	private System.Windows.Forms.Button copyButton;

	/// <summary>Clean up any resources being used.</summary>
	protected override void Dispose(bool disposing)
		{
		if (disposing && (components != null))
			{
			components.Dispose();
			}

		base.Dispose(disposing);
		}

	#region Windows Form Designer generated code

	/// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
	private void InitializeComponent()
		{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectBrowserCustomization));
		this.closeButton = new System.Windows.Forms.Button();
		this.applyButton = new System.Windows.Forms.Button();
		this.filterList = new System.Windows.Forms.ListBox();
		this.newButton = new System.Windows.Forms.Button();
		this.deleteButton = new System.Windows.Forms.Button();
		this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.helpProvider1 = new System.Windows.Forms.HelpProvider();
		this.editButton = new System.Windows.Forms.Button();
		this.copyButton = new System.Windows.Forms.Button();
		this.niceLine1 = new GarreBex.WindowsComponents.NiceLine();
		this.SuspendLayout();
		// 
		// closeButton
		// 
		resources.ApplyResources(this.closeButton, "closeButton");
		this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.closeButton.Name = "closeButton";
		this.helpProvider1.SetShowHelp(this.closeButton, ((bool)(resources.GetObject("closeButton.ShowHelp"))));
		this.closeButton.UseVisualStyleBackColor = true;
		this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
		// 
		// applyButton
		// 
		resources.ApplyResources(this.applyButton, "applyButton");
		this.applyButton.Name = "applyButton";
		this.helpProvider1.SetShowHelp(this.applyButton, ((bool)(resources.GetObject("applyButton.ShowHelp"))));
		this.applyButton.UseVisualStyleBackColor = true;
		this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
		// 
		// filterList
		// 
		this.filterList.FormattingEnabled = true;
		resources.ApplyResources(this.filterList, "filterList");
		this.filterList.Name = "filterList";
		this.helpProvider1.SetShowHelp(this.filterList, ((bool)(resources.GetObject("filterList.ShowHelp"))));
		this.toolTip.SetToolTip(this.filterList, resources.GetString("filterList.ToolTip"));
		this.filterList.SelectedIndexChanged += new System.EventHandler(this.filterList_SelectedIndexChanged);
		this.filterList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.filterList_KeyDown);
		// 
		// newButton
		// 
		resources.ApplyResources(this.newButton, "newButton");
		this.newButton.Name = "newButton";
		this.helpProvider1.SetShowHelp(this.newButton, ((bool)(resources.GetObject("newButton.ShowHelp"))));
		this.newButton.UseVisualStyleBackColor = true;
		this.newButton.Click += new System.EventHandler(this.newButton_Click);
		// 
		// deleteButton
		// 
		resources.ApplyResources(this.deleteButton, "deleteButton");
		this.deleteButton.Name = "deleteButton";
		this.helpProvider1.SetShowHelp(this.deleteButton, ((bool)(resources.GetObject("deleteButton.ShowHelp"))));
		this.deleteButton.UseVisualStyleBackColor = true;
		this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
		// 
		// toolTip
		// 
		this.toolTip.ShowAlways = true;
		// 
		// helpProvider1
		// 
		resources.ApplyResources(this.helpProvider1, "helpProvider1");
		// 
		// editButton
		// 
		resources.ApplyResources(this.editButton, "editButton");
		this.editButton.Name = "editButton";
		this.helpProvider1.SetShowHelp(this.editButton, ((bool)(resources.GetObject("editButton.ShowHelp"))));
		this.editButton.UseVisualStyleBackColor = true;
		this.editButton.Click += new System.EventHandler(this.editButton_Click);
		// 
		// copyButton
		// 
		resources.ApplyResources(this.copyButton, "copyButton");
		this.copyButton.Name = "copyButton";
		this.helpProvider1.SetShowHelp(this.copyButton, ((bool)(resources.GetObject("copyButton.ShowHelp"))));
		this.copyButton.UseVisualStyleBackColor = true;
		this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
		// 
		// niceLine1
		// 
		resources.ApplyResources(this.niceLine1, "niceLine1");
		this.niceLine1.Name = "niceLine1";
		this.helpProvider1.SetShowHelp(this.niceLine1, ((bool)(resources.GetObject("niceLine1.ShowHelp"))));
		// 
		// ProjectBrowserCustomization
		// 
		this.AcceptButton = this.closeButton;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.niceLine1);
		this.Controls.Add(this.filterList);
		this.Controls.Add(this.copyButton);
		this.Controls.Add(this.editButton);
		this.Controls.Add(this.deleteButton);
		this.Controls.Add(this.newButton);
		this.Controls.Add(this.applyButton);
		this.Controls.Add(this.closeButton);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.helpProvider1.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ProjectBrowserCustomization";
		this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.ResumeLayout(false);

		}

	#endregion
	}
}
