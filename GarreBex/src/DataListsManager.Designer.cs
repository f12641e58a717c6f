namespace GarreBex
{
	partial class DataListsManager
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.instrumentLabel = new System.Windows.Forms.Label();
			this.instrumentComboBox = new System.Windows.Forms.ComboBox();
			this.listsLabel = new System.Windows.Forms.Label();
			this.listsListBox = new System.Windows.Forms.ListBox();
			this.niceLine = new GarreBex.WindowsComponents.NiceLine();
			this.openButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// instrumentLabel
			// 
			this.instrumentLabel.AutoSize = true;
			this.instrumentLabel.Location = new System.Drawing.Point(12, 15);
			this.instrumentLabel.Name = "instrumentLabel";
			this.instrumentLabel.Text = "Instrument:";
			// 
			// instrumentComboBox
			// 
			this.instrumentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.instrumentComboBox.Location = new System.Drawing.Point(90, 12);
			this.instrumentComboBox.Name = "instrumentComboBox";
			this.instrumentComboBox.Size = new System.Drawing.Size(230, 21);
			this.instrumentComboBox.TabIndex = 0;
			this.instrumentComboBox.SelectedIndexChanged += new System.EventHandler(this.instrumentComboBox_SelectedIndexChanged);
			// 
			// listsLabel
			// 
			this.listsLabel.AutoSize = true;
			this.listsLabel.Location = new System.Drawing.Point(12, 45);
			this.listsLabel.Name = "listsLabel";
			this.listsLabel.Text = "Data lists:";
			// 
			// listsListBox
			// 
			this.listsListBox.Location = new System.Drawing.Point(90, 45);
			this.listsListBox.Name = "listsListBox";
			this.listsListBox.Size = new System.Drawing.Size(230, 134);
			this.listsListBox.TabIndex = 1;
			this.listsListBox.SelectedIndexChanged += new System.EventHandler(this.listsListBox_SelectedIndexChanged);
			this.listsListBox.DoubleClick += new System.EventHandler(this.listsListBox_DoubleClick);
			// 
			// niceLine
			// 
			this.niceLine.Location = new System.Drawing.Point(12, 189);
			this.niceLine.Name = "niceLine";
			this.niceLine.Size = new System.Drawing.Size(308, 15);
			// 
			// openButton
			// 
			this.openButton.Location = new System.Drawing.Point(164, 210);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(75, 23);
			this.openButton.TabIndex = 2;
			this.openButton.Text = "Edit...";
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.closeButton.Location = new System.Drawing.Point(245, 210);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 3;
			this.closeButton.Text = "Close";
			// 
			// DataListsManager
			// 
			this.AcceptButton = this.openButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(332, 245);
			this.Controls.Add(this.instrumentLabel);
			this.Controls.Add(this.instrumentComboBox);
			this.Controls.Add(this.listsLabel);
			this.Controls.Add(this.listsListBox);
			this.Controls.Add(this.niceLine);
			this.Controls.Add(this.openButton);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DataListsManager";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manage data lists";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label instrumentLabel;
		private System.Windows.Forms.ComboBox instrumentComboBox;
		private System.Windows.Forms.Label listsLabel;
		private System.Windows.Forms.ListBox listsListBox;
		private GarreBex.WindowsComponents.NiceLine niceLine;
		private System.Windows.Forms.Button openButton;
		private System.Windows.Forms.Button closeButton;
	}
}
