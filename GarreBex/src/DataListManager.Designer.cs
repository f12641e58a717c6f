namespace GarreBex
{
	partial class DataListManager
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataListManager));
			this.closeButton = new System.Windows.Forms.Button();
			this.dataListGroupsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.dataListItemsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.instructionLabel = new System.Windows.Forms.Label();
			this.newGroupButton = new System.Windows.Forms.ToolStripButton();
			this.newItemButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.renameButton = new System.Windows.Forms.ToolStripButton();
			this.deleteButton = new System.Windows.Forms.ToolStripButton();
			this.treeToolbar = new System.Windows.Forms.ToolStrip();
			this.copyButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.collapseButton = new System.Windows.Forms.ToolStripButton();
			this.expandButton = new System.Windows.Forms.ToolStripButton();
			this.reportButton = new System.Windows.Forms.ToolStripButton();
			this.selectButton = new System.Windows.Forms.Button();
			this.sendButton = new System.Windows.Forms.Button();
			this.receiveButton = new System.Windows.Forms.Button();
			this.niceLine = new GarreBex.WindowsComponents.NiceLine();
			this.tree = new GarreBex.DataboundTreeView.DataboundTreeView();
			((System.ComponentModel.ISupportInitialize)(this.dataListGroupsBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataListItemsBindingSource)).BeginInit();
			this.treeToolbar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.closeButton.Name = "closeButton";
			// 
			// instructionLabel
			// 
			resources.ApplyResources(this.instructionLabel, "instructionLabel");
			this.instructionLabel.Name = "instructionLabel";
			// 
			// newGroupButton
			// 
			this.newGroupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newGroupButton.Image = global::GarreBex.Properties.Resources.CascadeWindowsHS;
			resources.ApplyResources(this.newGroupButton, "newGroupButton");
			this.newGroupButton.Name = "newGroupButton";
			this.newGroupButton.Click += new System.EventHandler(this.newGroupButton_Click);
			// 
			// newItemButton
			// 
			this.newItemButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newItemButton.Image = global::GarreBex.Properties.Resources.DocumentHS;
			resources.ApplyResources(this.newItemButton, "newItemButton");
			this.newItemButton.Name = "newItemButton";
			this.newItemButton.Click += new System.EventHandler(this.newItemButoon_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// renameButton
			// 
			this.renameButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.renameButton.Image = global::GarreBex.Properties.Resources.Rename;
			resources.ApplyResources(this.renameButton, "renameButton");
			this.renameButton.Name = "renameButton";
			this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.deleteButton.Image = global::GarreBex.Properties.Resources.DeleteHS;
			resources.ApplyResources(this.deleteButton, "deleteButton");
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// treeToolbar
			// 
			this.treeToolbar.AllowMerge = false;
			resources.ApplyResources(this.treeToolbar, "treeToolbar");
			this.treeToolbar.BackColor = System.Drawing.SystemColors.Control;
			this.treeToolbar.CanOverflow = false;
			this.treeToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.treeToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.newGroupButton,
				this.newItemButton,
				this.toolStripSeparator1,
				this.copyButton,
				this.toolStripSeparator3,
				this.renameButton,
				this.deleteButton,
				this.toolStripSeparator2,
				this.collapseButton,
				this.expandButton,
				this.reportButton});
			this.treeToolbar.Name = "treeToolbar";
			this.treeToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// copyButton
			// 
			this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.copyButton.Image = global::GarreBex.Properties.Resources.Copy;
			resources.ApplyResources(this.copyButton, "copyButton");
			this.copyButton.Name = "copyButton";
			this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// collapseButton
			// 
			this.collapseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.collapseButton.Image = global::GarreBex.Properties.Resources.Expanded;
			resources.ApplyResources(this.collapseButton, "collapseButton");
			this.collapseButton.Name = "collapseButton";
			this.collapseButton.Click += new System.EventHandler(this.collapseButton_Click);
			// 
			// expandButton
			// 
			this.expandButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.expandButton.Image = global::GarreBex.Properties.Resources.Collapsed;
			resources.ApplyResources(this.expandButton, "expandButton");
			this.expandButton.Name = "expandButton";
			this.expandButton.Click += new System.EventHandler(this.expandButton_Click);
			// 
			// reportButton
			// 
			this.reportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.reportButton.Image = global::GarreBex.Properties.Resources.Report;
			resources.ApplyResources(this.reportButton, "reportButton");
			this.reportButton.Name = "reportButton";
			this.reportButton.Click += new System.EventHandler(this.reportButton_Click);
			// 
			// selectButton
			// 
			resources.ApplyResources(this.selectButton, "selectButton");
			this.selectButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.selectButton.Name = "selectButton";
			this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
			// 
			// sendButton
			// 
			resources.ApplyResources(this.sendButton, "sendButton");
			this.sendButton.Name = "sendButton";
			this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
			// 
			// receiveButton
			// 
			resources.ApplyResources(this.receiveButton, "receiveButton");
			this.receiveButton.Name = "receiveButton";
			this.receiveButton.Click += new System.EventHandler(this.receiveButton_Click);
			// 
			// niceLine
			// 
			resources.ApplyResources(this.niceLine, "niceLine");
			this.niceLine.Name = "niceLine";
			// 
			// tree
			// 
			this.tree.AllowedNodeLevelDepth = -1;
			resources.ApplyResources(this.tree, "tree");
			this.tree.FullRowSelect = true;
			this.tree.HideSelection = false;
			this.tree.HighlightedNodeBackColor = System.Drawing.SystemColors.HighlightText;
			this.tree.HighlightedNodeForeColor = System.Drawing.SystemColors.Highlight;
			this.tree.LabelEdit = true;
			this.tree.LeafLevel.DataSource = null;
			this.tree.LeafLevel.DisplayMember = null;
			this.tree.LeafLevel.IdMember = null;
			this.tree.LeafLevel.ParentIdMember = null;
			this.tree.LeafLevel.TopLevelIdMember = null;
			this.tree.MaxNodeLabelLength = 15;
			this.tree.Name = "tree";
			this.tree.NodeLevel.DataSource = null;
			this.tree.NodeLevel.DisplayMember = null;
			this.tree.NodeLevel.IdMember = null;
			this.tree.NodeLevel.ParentIdMember = null;
			this.tree.NodeLevel.TopLevelIdMember = null;
			this.tree.SelectedNode = null;
			this.tree.TopLevel.DataSource = null;
			this.tree.TopLevel.DisplayMember = null;
			this.tree.TopLevel.IdMember = null;
			this.tree.TopLevel.ParentIdMember = null;
			this.tree.TopLevel.TopLevelIdMember = null;
			this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
			// 
			// DataListManager
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.selectButton);
			this.Controls.Add(this.instructionLabel);
			this.Controls.Add(this.niceLine);
			this.Controls.Add(this.receiveButton);
			this.Controls.Add(this.sendButton);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.tree);
			this.Controls.Add(this.treeToolbar);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DataListManager";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.dataListGroupsBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataListItemsBindingSource)).EndInit();
			this.treeToolbar.ResumeLayout(false);
			this.treeToolbar.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.ResumeLayout(false);
		}

		protected System.Windows.Forms.BindingSource dataListGroupsBindingSource;
		protected System.Windows.Forms.BindingSource dataListItemsBindingSource;
		private System.Windows.Forms.ToolStripButton newGroupButton;
		private System.Windows.Forms.ToolStripButton newItemButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton renameButton;
		private System.Windows.Forms.ToolStripButton deleteButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton expandButton;
		private System.Windows.Forms.ToolStripButton reportButton;
		private System.Windows.Forms.ToolStripButton collapseButton;
		protected GarreBex.DataboundTreeView.DataboundTreeView tree;
		protected GarreBex.WindowsComponents.NiceLine niceLine;
		protected System.Windows.Forms.Button closeButton;
		protected System.Windows.Forms.ToolStrip treeToolbar;
		protected System.Windows.Forms.Label instructionLabel;
		private System.Windows.Forms.ToolStripButton copyButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		protected System.Windows.Forms.Button selectButton;
		protected System.Windows.Forms.Button sendButton;
		protected System.Windows.Forms.Button receiveButton;
	}
}
