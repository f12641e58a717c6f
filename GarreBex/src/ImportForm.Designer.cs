using System.Drawing;
using System.Windows.Forms;
using GarreBex.Main.Properties;

namespace GarreBex
{
	partial class ImportForm
	{
		private System.ComponentModel.IContainer components = null;
		private Label infoLabel;
		private Label serverLabel;
		private TextBox serverTextBox;
		private Label databaseLabel;
		private TextBox databaseTextBox;
		private Button importButton;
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
			this.serverLabel = new Label();
			this.serverTextBox = new TextBox();
			this.databaseLabel = new Label();
			this.databaseTextBox = new TextBox();
			this.importButton = new Button();
			this.closeButton = new Button();
			this.SuspendLayout();
			// 
			// infoLabel
			// 
			this.infoLabel.Location = new Point(12, 9);
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new Size(360, 32);
			this.infoLabel.Text = "Imports the projects, premises and appliances with their measurements from another database.";
			// 
			// serverLabel, serverTextBox
			// 
			this.serverLabel.AutoSize = true;
			this.serverLabel.Location = new Point(12, 53);
			this.serverLabel.Name = "serverLabel";
			this.serverLabel.Text = "Server:";
			this.serverTextBox.Location = new Point(100, 50);
			this.serverTextBox.Name = "serverTextBox";
			this.serverTextBox.Size = new Size(272, 20);
			this.serverTextBox.TabIndex = 0;
			// 
			// databaseLabel, databaseTextBox
			// 
			this.databaseLabel.AutoSize = true;
			this.databaseLabel.Location = new Point(12, 79);
			this.databaseLabel.Name = "databaseLabel";
			this.databaseLabel.Text = "Database:";
			this.databaseTextBox.Location = new Point(100, 76);
			this.databaseTextBox.Name = "databaseTextBox";
			this.databaseTextBox.Size = new Size(272, 20);
			this.databaseTextBox.TabIndex = 1;
			this.databaseTextBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// importButton
			// 
			this.importButton.Enabled = false;
			this.importButton.Location = new Point(216, 112);
			this.importButton.Name = "importButton";
			this.importButton.Size = new Size(75, 23);
			this.importButton.TabIndex = 2;
			this.importButton.Text = "Import";
			this.importButton.UseVisualStyleBackColor = true;
			this.importButton.Click += new System.EventHandler(this.importButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = DialogResult.Cancel;
			this.closeButton.Location = new Point(297, 112);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size(75, 23);
			this.closeButton.TabIndex = 3;
			this.closeButton.Text = Res.Close;
			this.closeButton.UseVisualStyleBackColor = true;
			// 
			// ImportForm
			// 
			this.AcceptButton = this.importButton;
			this.CancelButton = this.closeButton;
			this.ClientSize = new Size(384, 147);
			this.Controls.AddRange(new Control[] { this.infoLabel, this.serverLabel, this.serverTextBox, this.databaseLabel, this.databaseTextBox,
				this.importButton, this.closeButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Import";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
