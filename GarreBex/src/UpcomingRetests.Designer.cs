using System.Windows.Forms;

namespace GarreBex
{
	partial class UpcomingRetests
	{
		private System.ComponentModel.IContainer components = null;
		private Label infoLabel;
		private DataGridView grid;
		private CheckBox dontShowCheckBox;
		private Button closeButton;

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
			this.infoLabel = new Label();
			this.grid = new DataGridView();
			this.dontShowCheckBox = new CheckBox();
			this.closeButton = new Button();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// infoLabel
			// 
			this.infoLabel.AutoSize = true;
			this.infoLabel.Location = new System.Drawing.Point(12, 9);
			this.infoLabel.Name = "infoLabel";
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.grid.Location = new System.Drawing.Point(12, 30);
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.grid.Size = new System.Drawing.Size(600, 300);
			this.grid.TabIndex = 0;
			this.grid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.grid_DataBindingComplete);
			// 
			// dontShowCheckBox
			// 
			this.dontShowCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.dontShowCheckBox.AutoSize = true;
			this.dontShowCheckBox.Location = new System.Drawing.Point(12, 342);
			this.dontShowCheckBox.Name = "dontShowCheckBox";
			this.dontShowCheckBox.TabIndex = 1;
			this.dontShowCheckBox.Text = "Do not show the upcoming retests at start";
			this.dontShowCheckBox.UseVisualStyleBackColor = true;
			// 
			// closeButton
			// 
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.DialogResult = DialogResult.OK;
			this.closeButton.Location = new System.Drawing.Point(537, 338);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = GarreBex.Main.Properties.Res.Close;
			this.closeButton.UseVisualStyleBackColor = true;
			// 
			// UpcomingRetests
			// 
			this.AcceptButton = this.closeButton;
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(624, 373);
			this.Controls.Add(this.infoLabel);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.dontShowCheckBox);
			this.Controls.Add(this.closeButton);
			this.MinimizeBox = false;
			this.Name = "UpcomingRetests";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Upcoming retests";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
