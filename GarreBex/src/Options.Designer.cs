using System.Drawing;
using System.Windows.Forms;
using GarreBex.Main.Properties;

namespace GarreBex
{
	partial class Options
	{
		private System.ComponentModel.IContainer components = null;
		private Label maxNodeLevelsLabel;
		private NumericUpDown maxNodeLevelsUpDown;
		private Label dateFormatLabel;
		private TextBox dateFormatTextBox;
		private Label dateFormatExampleLabel;
		private CheckBox upcomingRetestsCheckBox;
		private CheckBox cutTextCheckBox;
		private Label zLoopFactorLabel;
		private TextBox zLoopFactorTextBox;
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
			this.maxNodeLevelsLabel = new Label();
			this.maxNodeLevelsUpDown = new NumericUpDown();
			this.dateFormatLabel = new Label();
			this.dateFormatTextBox = new TextBox();
			this.dateFormatExampleLabel = new Label();
			this.upcomingRetestsCheckBox = new CheckBox();
			this.cutTextCheckBox = new CheckBox();
			this.zLoopFactorLabel = new Label();
			this.zLoopFactorTextBox = new TextBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			((System.ComponentModel.ISupportInitialize)(this.maxNodeLevelsUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// maxNodeLevelsLabel, maxNodeLevelsUpDown
			// 
			this.maxNodeLevelsLabel.AutoSize = true;
			this.maxNodeLevelsLabel.Location = new Point(12, 15);
			this.maxNodeLevelsLabel.Name = "maxNodeLevelsLabel";
			this.maxNodeLevelsLabel.Text = "Levels of the project tree (project, premises, appliance):";
			this.maxNodeLevelsUpDown.Location = new Point(330, 12);
			this.maxNodeLevelsUpDown.Minimum = 3;
			this.maxNodeLevelsUpDown.Maximum = 6;
			this.maxNodeLevelsUpDown.Name = "maxNodeLevelsUpDown";
			this.maxNodeLevelsUpDown.Size = new Size(60, 20);
			this.maxNodeLevelsUpDown.TabIndex = 0;
			// 
			// dateFormatLabel, dateFormatTextBox, dateFormatExampleLabel
			// 
			this.dateFormatLabel.AutoSize = true;
			this.dateFormatLabel.Location = new Point(12, 43);
			this.dateFormatLabel.Name = "dateFormatLabel";
			this.dateFormatLabel.Text = "Date format of the earlier measurements:";
			this.dateFormatTextBox.Location = new Point(250, 40);
			this.dateFormatTextBox.Name = "dateFormatTextBox";
			this.dateFormatTextBox.Size = new Size(140, 20);
			this.dateFormatTextBox.TabIndex = 1;
			this.dateFormatTextBox.TextChanged += new System.EventHandler(this.dateFormatTextBox_TextChanged);
			this.dateFormatExampleLabel.AutoSize = true;
			this.dateFormatExampleLabel.ForeColor = SystemColors.GrayText;
			this.dateFormatExampleLabel.Location = new Point(250, 63);
			this.dateFormatExampleLabel.Name = "dateFormatExampleLabel";
			// 
			// upcomingRetestsCheckBox, cutTextCheckBox
			// 
			this.upcomingRetestsCheckBox.AutoSize = true;
			this.upcomingRetestsCheckBox.Location = new Point(15, 88);
			this.upcomingRetestsCheckBox.Name = "upcomingRetestsCheckBox";
			this.upcomingRetestsCheckBox.TabIndex = 2;
			this.upcomingRetestsCheckBox.Text = "Show the upcoming retests at start";
			this.upcomingRetestsCheckBox.UseVisualStyleBackColor = true;
			this.cutTextCheckBox.AutoSize = true;
			this.cutTextCheckBox.Location = new Point(15, 112);
			this.cutTextCheckBox.Name = "cutTextCheckBox";
			this.cutTextCheckBox.TabIndex = 3;
			this.cutTextCheckBox.Text = "Do not tell when texts are cut to the instrument's length";
			this.cutTextCheckBox.UseVisualStyleBackColor = true;
			// 
			// zLoopFactorLabel, zLoopFactorTextBox
			// 
			this.zLoopFactorLabel.AutoSize = true;
			this.zLoopFactorLabel.Location = new Point(12, 143);
			this.zLoopFactorLabel.Name = "zLoopFactorLabel";
			this.zLoopFactorLabel.Text = "Factor Isc/Z of the Z-loop limit:";
			this.zLoopFactorTextBox.Location = new Point(250, 140);
			this.zLoopFactorTextBox.Name = "zLoopFactorTextBox";
			this.zLoopFactorTextBox.Size = new Size(60, 20);
			this.zLoopFactorTextBox.TabIndex = 4;
			// 
			// okButton
			// 
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(234, 176);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = Res.OK;
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(315, 176);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = Res.Cancel;
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// Options
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(402, 211);
			this.Controls.AddRange(new Control[] { this.maxNodeLevelsLabel, this.maxNodeLevelsUpDown, this.dateFormatLabel, this.dateFormatTextBox,
				this.dateFormatExampleLabel, this.upcomingRetestsCheckBox, this.cutTextCheckBox, this.zLoopFactorLabel, this.zLoopFactorTextBox,
				this.okButton, this.cancelButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Options";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Options";
			((System.ComponentModel.ISupportInitialize)(this.maxNodeLevelsUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
