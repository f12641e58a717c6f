namespace GarreBex
{
	partial class AddCheckBox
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
			this.groupLabel = new System.Windows.Forms.Label();
			this.groupComboBox = new System.Windows.Forms.ComboBox();
			this.testDateLabel = new System.Windows.Forms.Label();
			this.testDatePicker = new System.Windows.Forms.DateTimePicker();
			this.statusLabel = new System.Windows.Forms.Label();
			this.statusComboBox = new System.Windows.Forms.ComboBox();
			this.niceLine = new GarreBex.WindowsComponents.NiceLine();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// groupLabel
			// 
			this.groupLabel.AutoSize = true;
			this.groupLabel.Location = new System.Drawing.Point(12, 15);
			this.groupLabel.Name = "groupLabel";
			this.groupLabel.Text = "Instrument:";
			// 
			// groupComboBox
			// 
			this.groupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.groupComboBox.Location = new System.Drawing.Point(100, 12);
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new System.Drawing.Size(220, 21);
			this.groupComboBox.TabIndex = 0;
			this.groupComboBox.SelectedIndexChanged += new System.EventHandler(this.groupComboBox_SelectedIndexChanged);
			// 
			// testDateLabel
			// 
			this.testDateLabel.AutoSize = true;
			this.testDateLabel.Location = new System.Drawing.Point(12, 45);
			this.testDateLabel.Name = "testDateLabel";
			this.testDateLabel.Text = "Test date:";
			// 
			// testDatePicker
			// 
			this.testDatePicker.CustomFormat = "g";
			this.testDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.testDatePicker.Location = new System.Drawing.Point(100, 42);
			this.testDatePicker.Name = "testDatePicker";
			this.testDatePicker.Size = new System.Drawing.Size(220, 20);
			this.testDatePicker.TabIndex = 1;
			// 
			// statusLabel
			// 
			this.statusLabel.AutoSize = true;
			this.statusLabel.Location = new System.Drawing.Point(12, 75);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Text = "Status:";
			// 
			// statusComboBox
			// 
			this.statusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.statusComboBox.Location = new System.Drawing.Point(100, 72);
			this.statusComboBox.Name = "statusComboBox";
			this.statusComboBox.Size = new System.Drawing.Size(220, 21);
			this.statusComboBox.TabIndex = 2;
			// 
			// niceLine
			// 
			this.niceLine.Location = new System.Drawing.Point(12, 103);
			this.niceLine.Name = "niceLine";
			this.niceLine.Size = new System.Drawing.Size(308, 15);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(164, 124);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(245, 124);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			// 
			// AddCheckBox
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(332, 159);
			this.Controls.Add(this.groupLabel);
			this.Controls.Add(this.groupComboBox);
			this.Controls.Add(this.testDateLabel);
			this.Controls.Add(this.testDatePicker);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.statusComboBox);
			this.Controls.Add(this.niceLine);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddCheckBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New check-box record";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label groupLabel;
		private System.Windows.Forms.ComboBox groupComboBox;
		private System.Windows.Forms.Label testDateLabel;
		private System.Windows.Forms.DateTimePicker testDatePicker;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.ComboBox statusComboBox;
		private GarreBex.WindowsComponents.NiceLine niceLine;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
