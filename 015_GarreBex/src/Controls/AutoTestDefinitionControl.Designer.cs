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
			this.functionsTable = new System.Windows.Forms.TableLayoutPanel();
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
			// functionsTable
			// 
			this.functionsTable.AutoSize = true;
			this.functionsTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.functionsTable.ColumnCount = 4;
			this.functionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.functionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.functionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.functionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
			this.functionsTable.Location = new System.Drawing.Point(0, 30);
			this.functionsTable.Name = "functionsTable";
			this.functionsTable.TabIndex = 1;
			// 
			// AutoTestDefinitionControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.functionsTable);
			this.Controls.Add(this.codeTextBox);
			this.Controls.Add(this.codeLabel);
			this.Name = "AutoTestDefinitionControl";
			this.Size = new System.Drawing.Size(517, 415);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label codeLabel;
		private System.Windows.Forms.TextBox codeTextBox;
		private System.Windows.Forms.TableLayoutPanel functionsTable;
	}
}
