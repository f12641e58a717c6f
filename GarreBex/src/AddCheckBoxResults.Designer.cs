namespace GarreBex
{
	partial class AddCheckBoxResults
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
			this.functionLabel = new System.Windows.Forms.Label();
			this.functionComboBox = new System.Windows.Forms.ComboBox();
			this.groupLabel = new System.Windows.Forms.Label();
			this.groupComboBox = new System.Windows.Forms.ComboBox();
			this.referenceLabel = new System.Windows.Forms.Label();
			this.referenceTextBox = new System.Windows.Forms.TextBox();
			this.lowerLimitLabel = new System.Windows.Forms.Label();
			this.lowerLimitTextBox = new System.Windows.Forms.TextBox();
			this.upperLimitLabel = new System.Windows.Forms.Label();
			this.upperLimitTextBox = new System.Windows.Forms.TextBox();
			this.resultLabel = new System.Windows.Forms.Label();
			this.resultTextBox = new System.Windows.Forms.TextBox();
			this.statusLabel = new System.Windows.Forms.Label();
			this.statusComboBox = new System.Windows.Forms.ComboBox();
			this.niceLine = new GarreBex.WindowsComponents.NiceLine();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// functionLabel
			// 
			this.functionLabel.AutoSize = true;
			this.functionLabel.Location = new System.Drawing.Point(12, 15);
			this.functionLabel.Name = "functionLabel";
			this.functionLabel.Text = "Function:";
			// 
			// functionComboBox
			// 
			this.functionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.functionComboBox.Location = new System.Drawing.Point(100, 12);
			this.functionComboBox.Name = "functionComboBox";
			this.functionComboBox.Size = new System.Drawing.Size(220, 21);
			this.functionComboBox.TabIndex = 0;
			this.functionComboBox.TextChanged += new System.EventHandler(this.functionComboBox_TextChanged);
			// 
			// groupLabel
			// 
			this.groupLabel.AutoSize = true;
			this.groupLabel.Location = new System.Drawing.Point(12, 45);
			this.groupLabel.Name = "groupLabel";
			this.groupLabel.Text = "Group:";
			// 
			// groupComboBox
			// 
			this.groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.groupComboBox.Location = new System.Drawing.Point(100, 42);
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new System.Drawing.Size(220, 21);
			this.groupComboBox.TabIndex = 1;
			// 
			// referenceLabel
			// 
			this.referenceLabel.AutoSize = true;
			this.referenceLabel.Location = new System.Drawing.Point(12, 75);
			this.referenceLabel.Name = "referenceLabel";
			this.referenceLabel.Text = "Reference:";
			// 
			// referenceTextBox
			// 
			this.referenceTextBox.Location = new System.Drawing.Point(100, 72);
			this.referenceTextBox.Name = "referenceTextBox";
			this.referenceTextBox.Size = new System.Drawing.Size(220, 21);
			this.referenceTextBox.TabIndex = 2;
			// 
			// lowerLimitLabel
			// 
			this.lowerLimitLabel.AutoSize = true;
			this.lowerLimitLabel.Location = new System.Drawing.Point(12, 105);
			this.lowerLimitLabel.Name = "lowerLimitLabel";
			this.lowerLimitLabel.Text = "Lower limit:";
			// 
			// lowerLimitTextBox
			// 
			this.lowerLimitTextBox.Location = new System.Drawing.Point(100, 102);
			this.lowerLimitTextBox.Name = "lowerLimitTextBox";
			this.lowerLimitTextBox.Size = new System.Drawing.Size(220, 21);
			this.lowerLimitTextBox.TabIndex = 3;
			// 
			// upperLimitLabel
			// 
			this.upperLimitLabel.AutoSize = true;
			this.upperLimitLabel.Location = new System.Drawing.Point(12, 135);
			this.upperLimitLabel.Name = "upperLimitLabel";
			this.upperLimitLabel.Text = "Upper limit:";
			// 
			// upperLimitTextBox
			// 
			this.upperLimitTextBox.Location = new System.Drawing.Point(100, 132);
			this.upperLimitTextBox.Name = "upperLimitTextBox";
			this.upperLimitTextBox.Size = new System.Drawing.Size(220, 21);
			this.upperLimitTextBox.TabIndex = 4;
			// 
			// resultLabel
			// 
			this.resultLabel.AutoSize = true;
			this.resultLabel.Location = new System.Drawing.Point(12, 165);
			this.resultLabel.Name = "resultLabel";
			this.resultLabel.Text = "Result:";
			// 
			// resultTextBox
			// 
			this.resultTextBox.Location = new System.Drawing.Point(100, 162);
			this.resultTextBox.Name = "resultTextBox";
			this.resultTextBox.Size = new System.Drawing.Size(220, 21);
			this.resultTextBox.TabIndex = 5;
			// 
			// statusLabel
			// 
			this.statusLabel.AutoSize = true;
			this.statusLabel.Location = new System.Drawing.Point(12, 195);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Text = "Status:";
			// 
			// statusComboBox
			// 
			this.statusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.statusComboBox.Location = new System.Drawing.Point(100, 192);
			this.statusComboBox.Name = "statusComboBox";
			this.statusComboBox.Size = new System.Drawing.Size(220, 21);
			this.statusComboBox.TabIndex = 6;
			// 
			// niceLine
			// 
			this.niceLine.Location = new System.Drawing.Point(12, 222);
			this.niceLine.Name = "niceLine";
			this.niceLine.Size = new System.Drawing.Size(308, 15);
			// 
			// okButton
			// 
			this.okButton.Enabled = false;
			this.okButton.Location = new System.Drawing.Point(164, 243);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(245, 243);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			// 
			// AddCheckBoxResults
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(332, 278);
			this.Controls.Add(this.functionLabel);
			this.Controls.Add(this.functionComboBox);
			this.Controls.Add(this.groupLabel);
			this.Controls.Add(this.groupComboBox);
			this.Controls.Add(this.referenceLabel);
			this.Controls.Add(this.referenceTextBox);
			this.Controls.Add(this.lowerLimitLabel);
			this.Controls.Add(this.lowerLimitTextBox);
			this.Controls.Add(this.upperLimitLabel);
			this.Controls.Add(this.upperLimitTextBox);
			this.Controls.Add(this.resultLabel);
			this.Controls.Add(this.resultTextBox);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.statusComboBox);
			this.Controls.Add(this.niceLine);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddCheckBoxResults";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add results manually";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label functionLabel;
		private System.Windows.Forms.ComboBox functionComboBox;
		private System.Windows.Forms.Label groupLabel;
		private System.Windows.Forms.ComboBox groupComboBox;
		private System.Windows.Forms.Label referenceLabel;
		private System.Windows.Forms.TextBox referenceTextBox;
		private System.Windows.Forms.Label lowerLimitLabel;
		private System.Windows.Forms.TextBox lowerLimitTextBox;
		private System.Windows.Forms.Label upperLimitLabel;
		private System.Windows.Forms.TextBox upperLimitTextBox;
		private System.Windows.Forms.Label resultLabel;
		private System.Windows.Forms.TextBox resultTextBox;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.ComboBox statusComboBox;
		private GarreBex.WindowsComponents.NiceLine niceLine;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
