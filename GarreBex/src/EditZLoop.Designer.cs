namespace GarreBex {
    partial class EditZLoop {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditZLoop));
            GarreBex.Util.StoredValue storedValue1 = new GarreBex.Util.StoredValue();
            GarreBex.Util.StoredValue storedValue2 = new GarreBex.Util.StoredValue();
            GarreBex.Util.StoredValue storedValue3 = new GarreBex.Util.StoredValue();
            GarreBex.Util.StoredValue storedValue4 = new GarreBex.Util.StoredValue();
            this.label1 = new System.Windows.Forms.Label();
            this.typeCombo = new GarreBex.WindowsComponents.ExtendedComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.currentCombo = new GarreBex.WindowsComponents.ExtendedComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.timeCombo = new GarreBex.WindowsComponents.ExtendedComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.limitGroupBox = new System.Windows.Forms.GroupBox();
            this.iscZFactorLabel = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.iscLimitTextBox = new System.Windows.Forms.Label();
            this.resultsGroupBox = new System.Windows.Forms.GroupBox();
            this.statusLabel = new GarreBex.Controls.StatusLabel();
            this.xlResultTextBox = new GarreBex.WindowsComponents.ValueUnitEdit();
            this.rResultTextBox = new GarreBex.WindowsComponents.ValueUnitEdit();
            this.iscResultTextBox = new GarreBex.WindowsComponents.ValueUnitEdit();
            this.zResultTextBox = new GarreBex.WindowsComponents.ValueUnitEdit();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.limitGroupBox.SuspendLayout();
            this.resultsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // typeCombo
            // 
            this.typeCombo.Alignment = GarreBex.WindowsComponents.ExtendedComboBoxAlignment.Center;
            resources.ApplyResources(this.typeCombo, "typeCombo");
            this.typeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.typeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeCombo.FormattingEnabled = true;
            this.typeCombo.Name = "typeCombo";
            this.typeCombo.SelectedIndexChanged += new System.EventHandler(this.typeCombo_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // currentCombo
            // 
            this.currentCombo.Alignment = GarreBex.WindowsComponents.ExtendedComboBoxAlignment.Center;
            resources.ApplyResources(this.currentCombo, "currentCombo");
            this.currentCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.currentCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.currentCombo.FormattingEnabled = true;
            this.currentCombo.Name = "currentCombo";
            this.currentCombo.SelectedIndexChanged += new System.EventHandler(this.currentCombo_SelectedIndexChanged);
            this.currentCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.combo_Format);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // timeCombo
            // 
            this.timeCombo.Alignment = GarreBex.WindowsComponents.ExtendedComboBoxAlignment.Center;
            resources.ApplyResources(this.timeCombo, "timeCombo");
            this.timeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.timeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.timeCombo.FormattingEnabled = true;
            this.timeCombo.Name = "timeCombo";
            this.timeCombo.SelectedIndexChanged += new System.EventHandler(this.timeCombo_SelectedIndexChanged);
            this.timeCombo.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.combo_Format);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // limitGroupBox
            // 
            this.limitGroupBox.Controls.Add(this.iscZFactorLabel);
            this.limitGroupBox.Controls.Add(this.label10);
            this.limitGroupBox.Controls.Add(this.iscLimitTextBox);
            this.limitGroupBox.Controls.Add(this.label4);
            this.limitGroupBox.Controls.Add(this.label1);
            this.limitGroupBox.Controls.Add(this.label2);
            this.limitGroupBox.Controls.Add(this.label3);
            this.limitGroupBox.Controls.Add(this.timeCombo);
            this.limitGroupBox.Controls.Add(this.typeCombo);
            this.limitGroupBox.Controls.Add(this.currentCombo);
            resources.ApplyResources(this.limitGroupBox, "limitGroupBox");
            this.limitGroupBox.Name = "limitGroupBox";
            this.limitGroupBox.TabStop = false;
            // 
            // iscZFactorLabel
            // 
            resources.ApplyResources(this.iscZFactorLabel, "iscZFactorLabel");
            this.iscZFactorLabel.Name = "iscZFactorLabel";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // iscLimitTextBox
            // 
            resources.ApplyResources(this.iscLimitTextBox, "iscLimitTextBox");
            this.iscLimitTextBox.Name = "iscLimitTextBox";
            // 
            // resultsGroupBox
            // 
            this.resultsGroupBox.Controls.Add(this.statusLabel);
            this.resultsGroupBox.Controls.Add(this.xlResultTextBox);
            this.resultsGroupBox.Controls.Add(this.rResultTextBox);
            this.resultsGroupBox.Controls.Add(this.iscResultTextBox);
            this.resultsGroupBox.Controls.Add(this.zResultTextBox);
            this.resultsGroupBox.Controls.Add(this.label9);
            this.resultsGroupBox.Controls.Add(this.label8);
            this.resultsGroupBox.Controls.Add(this.label7);
            this.resultsGroupBox.Controls.Add(this.label6);
            this.resultsGroupBox.Controls.Add(this.label5);
            resources.ApplyResources(this.resultsGroupBox, "resultsGroupBox");
            this.resultsGroupBox.Name = "resultsGroupBox";
            this.resultsGroupBox.TabStop = false;
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.Name = "statusLabel";
            // 
            // xlResultTextBox
            // 
            resources.ApplyResources(this.xlResultTextBox, "xlResultTextBox");
            this.xlResultTextBox.MaxValueLength = 10;
            this.xlResultTextBox.Name = "xlResultTextBox";
            this.xlResultTextBox.ReadOnly = false;
            storedValue1.FloatValue = 0F;
            storedValue1.Symbol = null;
            storedValue1.Unit = ((GarreBex.Util.MUnit)(resources.GetObject("storedValue1.Unit")));
            this.xlResultTextBox.StoredValue = storedValue1;
            this.xlResultTextBox.SymbolWidth = 0;
            this.xlResultTextBox.UnitWidth = 15;
            // 
            // rResultTextBox
            // 
            resources.ApplyResources(this.rResultTextBox, "rResultTextBox");
            this.rResultTextBox.MaxValueLength = 10;
            this.rResultTextBox.Name = "rResultTextBox";
            this.rResultTextBox.ReadOnly = false;
            storedValue2.FloatValue = 0F;
            storedValue2.Symbol = null;
            storedValue2.Unit = ((GarreBex.Util.MUnit)(resources.GetObject("storedValue2.Unit")));
            this.rResultTextBox.StoredValue = storedValue2;
            this.rResultTextBox.SymbolWidth = 0;
            this.rResultTextBox.UnitWidth = 15;
            // 
            // iscResultTextBox
            // 
            resources.ApplyResources(this.iscResultTextBox, "iscResultTextBox");
            this.iscResultTextBox.MaxValueLength = 10;
            this.iscResultTextBox.Name = "iscResultTextBox";
            this.iscResultTextBox.ReadOnly = false;
            storedValue3.FloatValue = 0F;
            storedValue3.Symbol = null;
            storedValue3.Unit = ((GarreBex.Util.MUnit)(resources.GetObject("storedValue3.Unit")));
            this.iscResultTextBox.StoredValue = storedValue3;
            this.iscResultTextBox.SymbolWidth = 0;
            this.iscResultTextBox.UnitWidth = 15;
            // 
            // zResultTextBox
            // 
            resources.ApplyResources(this.zResultTextBox, "zResultTextBox");
            this.zResultTextBox.MaxValueLength = 10;
            this.zResultTextBox.Name = "zResultTextBox";
            this.zResultTextBox.ReadOnly = false;
            storedValue4.FloatValue = 0F;
            storedValue4.Symbol = null;
            storedValue4.Unit = ((GarreBex.Util.MUnit)(resources.GetObject("storedValue4.Unit")));
            this.zResultTextBox.StoredValue = storedValue4;
            this.zResultTextBox.SymbolWidth = 0;
            this.zResultTextBox.UnitWidth = 15;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // EditZLoop
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.resultsGroupBox);
            this.Controls.Add(this.limitGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditZLoop";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.limitGroupBox.ResumeLayout(false);
            this.limitGroupBox.PerformLayout();
            this.resultsGroupBox.ResumeLayout(false);
            this.resultsGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private GarreBex.WindowsComponents.ExtendedComboBox typeCombo;
        private System.Windows.Forms.Label label2;
        private GarreBex.WindowsComponents.ExtendedComboBox currentCombo;
        private System.Windows.Forms.Label label3;
        private GarreBex.WindowsComponents.ExtendedComboBox timeCombo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.GroupBox limitGroupBox;
        private System.Windows.Forms.GroupBox resultsGroupBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private GarreBex.WindowsComponents.ValueUnitEdit xlResultTextBox;
        private GarreBex.WindowsComponents.ValueUnitEdit rResultTextBox;
        private GarreBex.WindowsComponents.ValueUnitEdit iscResultTextBox;
        private GarreBex.WindowsComponents.ValueUnitEdit zResultTextBox;
        private System.Windows.Forms.Label iscLimitTextBox;
        private System.Windows.Forms.Label label9;
        private GarreBex.Controls.StatusLabel statusLabel;
        private System.Windows.Forms.Label iscZFactorLabel;
        private System.Windows.Forms.Label label10;
    }
}
