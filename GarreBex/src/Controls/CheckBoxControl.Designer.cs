namespace GarreBex.Controls
{
	partial class CheckBoxControl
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
			this.listView1 = new System.Windows.Forms.ListView();
			this.functionColumn = new System.Windows.Forms.ColumnHeader();
			this.referenceColumn = new System.Windows.Forms.ColumnHeader();
			this.upperLimitColumn = new System.Windows.Forms.ColumnHeader();
			this.lowerLimitColumn = new System.Windows.Forms.ColumnHeader();
			this.resultColumn = new System.Windows.Forms.ColumnHeader();
			this.statusColumn = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.functionColumn.Text = "Function";
			this.functionColumn.Width = 150;
			this.referenceColumn.Text = "Reference";
			this.referenceColumn.Width = 75;
			this.upperLimitColumn.Text = "Upper limit";
			this.upperLimitColumn.Width = 75;
			this.lowerLimitColumn.Text = "Lower limit";
			this.lowerLimitColumn.Width = 75;
			this.resultColumn.Text = "Result";
			this.resultColumn.Width = 75;
			this.statusColumn.Text = "Status";
			this.statusColumn.Width = 70;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.functionColumn, this.referenceColumn, this.upperLimitColumn, this.lowerLimitColumn, this.resultColumn, this.statusColumn});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.ShowGroups = true;
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// CheckBoxControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listView1);
			this.Name = "CheckBoxControl";
			this.Size = new System.Drawing.Size(526, 415);
			this.ResumeLayout(false);
		}

		public System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader functionColumn;
		private System.Windows.Forms.ColumnHeader referenceColumn;
		private System.Windows.Forms.ColumnHeader upperLimitColumn;
		private System.Windows.Forms.ColumnHeader lowerLimitColumn;
		private System.Windows.Forms.ColumnHeader resultColumn;
		private System.Windows.Forms.ColumnHeader statusColumn;
	}
}
