namespace GarreBex {
    partial class EditStoredValue {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditStoredValue));
            GarreBex.Util.StoredValue storedValue1 = new GarreBex.Util.StoredValue();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.valueUnitEdit = new GarreBex.WindowsComponents.ValueUnitEdit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // valueUnitEdit
            // 
            resources.ApplyResources(this.valueUnitEdit, "valueUnitEdit");
            this.valueUnitEdit.MaxValueLength = 10;
            this.valueUnitEdit.Name = "valueUnitEdit";
            this.valueUnitEdit.ReadOnly = false;
            storedValue1.FloatValue = 0F;
            storedValue1.Symbol = null;
            storedValue1.Unit = ((GarreBex.Util.MUnit)(resources.GetObject("storedValue1.Unit")));
            this.valueUnitEdit.StoredValue = storedValue1;
            this.valueUnitEdit.SymbolWidth = 40;
            this.valueUnitEdit.UnitWidth = 30;
            // 
            // EditStoredValue
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.valueUnitEdit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "EditStoredValue";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditStoredValue_FormClosing);
            this.Load += new System.EventHandler(this.EditStoredValue_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label label1;
        private GarreBex.WindowsComponents.ValueUnitEdit valueUnitEdit;
    }
}
