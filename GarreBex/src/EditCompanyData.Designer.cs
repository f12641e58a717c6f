using System.Drawing;
using System.Windows.Forms;
using GarreBex.Main.Properties;

namespace GarreBex
{
	partial class EditCompanyData
	{
		private System.ComponentModel.IContainer components = null;
		private Label nameLabel;
		private TextBox nameTextBox;
		private Label addressLabel;
		private TextBox addressTextBox;
		private Label phoneLabel;
		private TextBox phoneTextBox;
		private Label faxLabel;
		private TextBox faxTextBox;
		private Button okButton;
		private Button cancelButton;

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
			this.nameLabel = new Label();
			this.nameTextBox = new TextBox();
			this.addressLabel = new Label();
			this.addressTextBox = new TextBox();
			this.phoneLabel = new Label();
			this.phoneTextBox = new TextBox();
			this.faxLabel = new Label();
			this.faxTextBox = new TextBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			// 
			// labels
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new Point(12, 15);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Text = Res.Company + ":";
			this.addressLabel.AutoSize = true;
			this.addressLabel.Location = new Point(12, 41);
			this.addressLabel.Name = "addressLabel";
			this.addressLabel.Text = "Address:";
			this.phoneLabel.AutoSize = true;
			this.phoneLabel.Location = new Point(12, 117);
			this.phoneLabel.Name = "phoneLabel";
			this.phoneLabel.Text = Res.Phone + ":";
			this.faxLabel.AutoSize = true;
			this.faxLabel.Location = new Point(12, 143);
			this.faxLabel.Name = "faxLabel";
			this.faxLabel.Text = Res.Fax + ":";
			// 
			// text boxes
			// 
			this.nameTextBox.Location = new Point(100, 12);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new Size(280, 20);
			this.nameTextBox.TabIndex = 0;
			this.addressTextBox.AcceptsReturn = true;
			this.addressTextBox.Location = new Point(100, 38);
			this.addressTextBox.Multiline = true;
			this.addressTextBox.Name = "addressTextBox";
			this.addressTextBox.Size = new Size(280, 70);
			this.addressTextBox.TabIndex = 1;
			this.phoneTextBox.Location = new Point(100, 114);
			this.phoneTextBox.Name = "phoneTextBox";
			this.phoneTextBox.Size = new Size(180, 20);
			this.phoneTextBox.TabIndex = 2;
			this.faxTextBox.Location = new Point(100, 140);
			this.faxTextBox.Name = "faxTextBox";
			this.faxTextBox.Size = new Size(180, 20);
			this.faxTextBox.TabIndex = 3;
			// 
			// okButton
			// 
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(224, 176);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 4;
			this.okButton.Text = Res.OK;
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(305, 176);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = Res.Cancel;
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// EditCompanyData
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(392, 211);
			this.Controls.AddRange(new Control[] { this.nameLabel, this.nameTextBox, this.addressLabel, this.addressTextBox, this.phoneLabel,
				this.phoneTextBox, this.faxLabel, this.faxTextBox, this.okButton, this.cancelButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditCompanyData";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Res.Company;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
