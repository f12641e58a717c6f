namespace GarreBex.Communication
{
	partial class CommunicationDialog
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
			this.instrumentLabel = new System.Windows.Forms.Label();
			this.instrumentComboBox = new System.Windows.Forms.ComboBox();
			this.stepsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.niceLine = new GarreBex.WindowsComponents.NiceLine();
			this.startButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// instrumentLabel
			// 
			this.instrumentLabel.AutoSize = true;
			this.instrumentLabel.Location = new System.Drawing.Point(12, 15);
			this.instrumentLabel.Name = "instrumentLabel";
			this.instrumentLabel.Text = "Instrument:";
			// 
			// instrumentComboBox
			// 
			this.instrumentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.instrumentComboBox.Location = new System.Drawing.Point(90, 12);
			this.instrumentComboBox.Name = "instrumentComboBox";
			this.instrumentComboBox.Size = new System.Drawing.Size(250, 21);
			this.instrumentComboBox.TabIndex = 0;
			// 
			// stepsPanel
			// 
			this.stepsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.stepsPanel.AutoScroll = true;
			this.stepsPanel.BackColor = System.Drawing.SystemColors.Window;
			this.stepsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.stepsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.stepsPanel.Location = new System.Drawing.Point(12, 45);
			this.stepsPanel.Name = "stepsPanel";
			this.stepsPanel.Size = new System.Drawing.Size(496, 330);
			this.stepsPanel.TabIndex = 1;
			this.stepsPanel.WrapContents = false;
			// 
			// niceLine
			// 
			this.niceLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.niceLine.Location = new System.Drawing.Point(12, 383);
			this.niceLine.Name = "niceLine";
			this.niceLine.Size = new System.Drawing.Size(496, 15);
			// 
			// startButton
			// 
			this.startButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.startButton.Location = new System.Drawing.Point(352, 404);
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(75, 23);
			this.startButton.TabIndex = 2;
			this.startButton.Text = "Start";
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(433, 404);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Close";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// CommunicationDialog
			// 
			this.AcceptButton = this.startButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(520, 439);
			this.Controls.Add(this.instrumentLabel);
			this.Controls.Add(this.instrumentComboBox);
			this.Controls.Add(this.stepsPanel);
			this.Controls.Add(this.niceLine);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.cancelButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "CommunicationDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label instrumentLabel;
		private System.Windows.Forms.ComboBox instrumentComboBox;
		private System.Windows.Forms.FlowLayoutPanel stepsPanel;
		private GarreBex.WindowsComponents.NiceLine niceLine;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
