namespace GarreBex.Controls
{
    partial class ApplianceInfoControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplianceInfoControl));
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grid2 = new GarreBex.PropertyGridEx.PropertyGridEx();
            this.grid1 = new GarreBex.PropertyGridEx.PropertyGridEx();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // grid2
            // 
            this.grid2.ContextMenuStrip = this.contextMenuStrip;
            this.grid2.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.grid_PropertyValueChanged);
            // 
            // 
            // 
            this.grid2.DocCommentDescription.AutoEllipsis = true;
            this.grid2.DocCommentDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.grid2.DocCommentDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid2.DocCommentDescription.ImeMode")));
            this.grid2.DocCommentDescription.Location = ((System.Drawing.Point)(resources.GetObject("grid2.DocCommentDescription.Location")));
            this.grid2.DocCommentDescription.Name = "";
            this.grid2.DocCommentDescription.Size = ((System.Drawing.Size)(resources.GetObject("grid2.DocCommentDescription.Size")));
            this.grid2.DocCommentDescription.TabIndex = ((int)(resources.GetObject("grid2.DocCommentDescription.TabIndex")));
            this.grid2.DocCommentImage = null;
            // 
            // 
            // 
            this.grid2.DocCommentTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.grid2.DocCommentTitle.Font = ((System.Drawing.Font)(resources.GetObject("grid2.DocCommentTitle.Font")));
            this.grid2.DocCommentTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid2.DocCommentTitle.ImeMode")));
            this.grid2.DocCommentTitle.Location = ((System.Drawing.Point)(resources.GetObject("grid2.DocCommentTitle.Location")));
            this.grid2.DocCommentTitle.Name = "";
            this.grid2.DocCommentTitle.Size = ((System.Drawing.Size)(resources.GetObject("grid2.DocCommentTitle.Size")));
            this.grid2.DocCommentTitle.TabIndex = ((int)(resources.GetObject("grid2.DocCommentTitle.TabIndex")));
            this.grid2.DocCommentTitle.UseMnemonic = false;
            resources.ApplyResources(this.grid2, "grid2");
            this.grid2.LineColor = System.Drawing.SystemColors.Control;
            this.grid2.Name = "grid2";
            this.grid2.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.grid2.ToolbarVisible = false;
            // 
            // 
            // 
            this.grid2.ToolStrip.AccessibleName = resources.GetString("grid2.ToolStrip.AccessibleName");
            this.grid2.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.grid2.ToolStrip.AllowMerge = false;
            this.grid2.ToolStrip.AutoSize = ((bool)(resources.GetObject("grid2.ToolStrip.AutoSize")));
            this.grid2.ToolStrip.CanOverflow = false;
            this.grid2.ToolStrip.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grid2.ToolStrip.Dock")));
            this.grid2.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.grid2.ToolStrip.Location = ((System.Drawing.Point)(resources.GetObject("grid2.ToolStrip.Location")));
            this.grid2.ToolStrip.Name = "";
            this.grid2.ToolStrip.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("grid2.ToolStrip.Padding")));
            this.grid2.ToolStrip.Size = ((System.Drawing.Size)(resources.GetObject("grid2.ToolStrip.Size")));
            this.grid2.ToolStrip.TabIndex = ((int)(resources.GetObject("grid2.ToolStrip.TabIndex")));
            this.grid2.ToolStrip.TabStop = true;
            this.grid2.ToolStrip.Visible = ((bool)(resources.GetObject("grid2.ToolStrip.Visible")));
            // 
            // grid1
            // 
            this.grid1.BackColor = System.Drawing.SystemColors.Control;
            this.grid1.ContextMenuStrip = this.contextMenuStrip;
            this.grid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.grid_PropertyValueChanged);
            // 
            // 
            // 
            this.grid1.DocCommentDescription.AutoEllipsis = true;
            this.grid1.DocCommentDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.grid1.DocCommentDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid1.DocCommentDescription.ImeMode")));
            this.grid1.DocCommentDescription.Location = ((System.Drawing.Point)(resources.GetObject("grid1.DocCommentDescription.Location")));
            this.grid1.DocCommentDescription.Name = "";
            this.grid1.DocCommentDescription.Size = ((System.Drawing.Size)(resources.GetObject("grid1.DocCommentDescription.Size")));
            this.grid1.DocCommentDescription.TabIndex = ((int)(resources.GetObject("grid1.DocCommentDescription.TabIndex")));
            this.grid1.DocCommentImage = null;
            // 
            // 
            // 
            this.grid1.DocCommentTitle.BackColor = System.Drawing.SystemColors.Control;
            this.grid1.DocCommentTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.grid1.DocCommentTitle.Font = ((System.Drawing.Font)(resources.GetObject("grid1.DocCommentTitle.Font")));
            this.grid1.DocCommentTitle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grid1.DocCommentTitle.ImeMode")));
            this.grid1.DocCommentTitle.Location = ((System.Drawing.Point)(resources.GetObject("grid1.DocCommentTitle.Location")));
            this.grid1.DocCommentTitle.Name = "";
            this.grid1.DocCommentTitle.Size = ((System.Drawing.Size)(resources.GetObject("grid1.DocCommentTitle.Size")));
            this.grid1.DocCommentTitle.TabIndex = ((int)(resources.GetObject("grid1.DocCommentTitle.TabIndex")));
            this.grid1.DocCommentTitle.UseMnemonic = false;
            resources.ApplyResources(this.grid1, "grid1");
            this.grid1.LineColor = System.Drawing.SystemColors.Control;
            this.grid1.Name = "grid1";
            this.grid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.grid1.ToolbarVisible = false;
            // 
            // 
            // 
            this.grid1.ToolStrip.AccessibleName = resources.GetString("grid1.ToolStrip.AccessibleName");
            this.grid1.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.grid1.ToolStrip.AllowMerge = false;
            this.grid1.ToolStrip.AutoSize = ((bool)(resources.GetObject("grid1.ToolStrip.AutoSize")));
            this.grid1.ToolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.grid1.ToolStrip.CanOverflow = false;
            this.grid1.ToolStrip.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grid1.ToolStrip.Dock")));
            this.grid1.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.grid1.ToolStrip.Location = ((System.Drawing.Point)(resources.GetObject("grid1.ToolStrip.Location")));
            this.grid1.ToolStrip.Name = "";
            this.grid1.ToolStrip.Padding = ((System.Windows.Forms.Padding)(resources.GetObject("grid1.ToolStrip.Padding")));
            this.grid1.ToolStrip.Size = ((System.Drawing.Size)(resources.GetObject("grid1.ToolStrip.Size")));
            this.grid1.ToolStrip.TabIndex = ((int)(resources.GetObject("grid1.ToolStrip.TabIndex")));
            this.grid1.ToolStrip.TabStop = true;
            this.grid1.ToolStrip.Visible = ((bool)(resources.GetObject("grid1.ToolStrip.Visible")));
            // 
            // ApplianceInfoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid2);
            this.Controls.Add(this.grid1);
            this.Name = "ApplianceInfoControl";
            this.Resize += new System.EventHandler(this.ApplianceInfoControl_Resize);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private GarreBex.PropertyGridEx.PropertyGridEx grid1;
        private GarreBex.PropertyGridEx.PropertyGridEx grid2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
    }
}
