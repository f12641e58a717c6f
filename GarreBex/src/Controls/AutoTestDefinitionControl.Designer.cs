namespace GarreBex.Controls
{
	partial class AutoTestDefinitionControl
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
			this.codeLabel = new System.Windows.Forms.Label();
			this.codeTextBox = new System.Windows.Forms.TextBox();
			this.functionsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// codeLabel
			// 
			this.codeLabel.AutoSize = true;
			this.codeLabel.Location = new System.Drawing.Point(3, 6);
			this.codeLabel.Name = "codeLabel";
			this.codeLabel.Text = "Test code:";
			// 
			// codeTextBox
			// 
			this.codeTextBox.Location = new System.Drawing.Point(80, 3);
			this.codeTextBox.Name = "codeTextBox";
			this.codeTextBox.ReadOnly = true;
			this.codeTextBox.Size = new System.Drawing.Size(300, 20);
			this.codeTextBox.TabIndex = 0;
			// 
			// functionsPanel
			// 
			this.functionsPanel.AutoSize = true;
			this.functionsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.functionsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.functionsPanel.Location = new System.Drawing.Point(0, 30);
			this.functionsPanel.MaximumSize = new System.Drawing.Size(510, 0);
			this.functionsPanel.Name = "functionsPanel";
			this.functionsPanel.TabIndex = 1;
			this.functionsPanel.WrapContents = false;
			// 
			// AutoTestDefinitionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.functionsPanel);
			this.Controls.Add(this.codeTextBox);
			this.Controls.Add(this.codeLabel);
			this.Name = "AutoTestDefinitionControl";
			this.Size = new System.Drawing.Size(517, 415);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label codeLabel;
		private System.Windows.Forms.TextBox codeTextBox;
		private System.Windows.Forms.FlowLayoutPanel functionsPanel;
	}
}
