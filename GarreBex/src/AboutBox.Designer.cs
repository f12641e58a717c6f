using System.Drawing;
using System.Windows.Forms;

namespace GarreBex
{
	partial class AboutBox
	{
		private System.ComponentModel.IContainer components = null;
		private PictureBox logoPictureBox;
		private Label nameLabel;
		private Label versionLabel;
		private Label companyLabel;
		private Button okButton;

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
			this.logoPictureBox = new PictureBox();
			this.nameLabel = new Label();
			this.versionLabel = new Label();
			this.companyLabel = new Label();
			this.okButton = new Button();
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// logoPictureBox
			// 
			this.logoPictureBox.Location = new Point(12, 12);
			this.logoPictureBox.Name = "logoPictureBox";
			this.logoPictureBox.Size = new Size(64, 64);
			this.logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Font = new Font(SystemFonts.DefaultFont.FontFamily, 12F, FontStyle.Bold);
			this.nameLabel.Location = new Point(90, 14);
			this.nameLabel.Name = "nameLabel";
			// 
			// versionLabel
			// 
			this.versionLabel.AutoSize = true;
			this.versionLabel.Location = new Point(92, 44);
			this.versionLabel.Name = "versionLabel";
			// 
			// companyLabel
			// 
			this.companyLabel.AutoSize = true;
			this.companyLabel.Location = new Point(92, 64);
			this.companyLabel.Name = "companyLabel";
			// 
			// okButton
			// 
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(247, 96);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = GarreBex.Main.Properties.Res.OK;
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// AboutBox
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.okButton;
			this.ClientSize = new Size(334, 131);
			this.Controls.AddRange(new Control[] { this.logoPictureBox, this.nameLabel, this.versionLabel, this.companyLabel, this.okButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
