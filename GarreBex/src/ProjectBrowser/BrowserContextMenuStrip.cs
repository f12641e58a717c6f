/*
 * Context menu shared by the project browsers, which are either a tree view or a grid. Assigning
 * Browser attaches the strip to that browser and shows the tree-only items only when it is a
 * TreeBrowser. Before the menu opens, SetContextMenu takes the click point and an archive flag. It
 * enables or hides items from a hit test and the current selection, then makes export, report,
 * instrument data and move-to-current-data depend on whether any appliance is selected. The expand
 * and collapse handlers act on the tree's selected nodes or on the whole tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using GarreBex.DataboundTreeView;
using GarreBex.Properties;

namespace GarreBex.ProjectBrowser
{
    public class BrowserContextMenuStrip : ContextMenuStrip
    {
        #region Data members

        /// <summary>
        /// Backing field for Browser; isTreeBrowser reads it directly to choose between the tree
        /// and grid layouts.
        /// </summary>
        protected IBrowser browser;
        private System.ComponentModel.IContainer components;

        public ToolStripMenuItem DeleteMenuItem;
        public ToolStripMenuItem MoveToArchiveMenuItem;
        public ToolStripMenuItem MoveToCurrentDataMenuItem;
        
        public ToolStripMenuItem ExportMenuItem;
        public ToolStripMenuItem InstrumentDataMenuItem;
        public ToolStripMenuItem CreateReportMenuItem;
        protected ToolStripSeparator toolStripSeparator1;
        protected ToolStripSeparator toolStripSeparator2;
        protected ToolStripSeparator toolStripSeparator3;
        public ToolStripMenuItem AddProjectMenuItem;
        public ToolStripMenuItem AddPremisesMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        public ToolStripMenuItem RenameMenuItem;
        private ToolStripMenuItem expandMenuItem;
        private ToolStripMenuItem expandThisNodeMenuItem;
        private ToolStripMenuItem expandAllMenuItem;
        private ToolStripMenuItem collapseMenuItem;
        private ToolStripMenuItem collapseThisNodeMenuItem;
        private ToolStripMenuItem collapseAllMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        public ToolStripMenuItem AddApplianceMenuItem;
        public ToolStripMenuItem AttachmentsMenuItem;
        #endregion

        public BrowserContextMenuStrip() : base() {
            InitializeComponent();
        }

        #region Data member access methods

        /// <summary>
        /// The setter first clears the old browser's ContextMenuStrip so only the new browser shows
        /// this strip. updateLayout runs only for a non-null value, so setting null leaves item
        /// visibility as it was.
        /// </summary>
        public IBrowser Browser
        {
            get
            {
                return this.browser;
            }
            set
            {
                if (this.browser != null)
                {
                    this.browser.ContextMenuStrip = null;
                }

                this.browser = value;

                if (this.browser != null)
                {
                    this.browser.ContextMenuStrip = this;
                    updateLayout();
                }
            }
        }
#endregion

        #region Protected methods

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when the
        /// RTM symbol is defined. The chained assignment hides every listed item in one statement.
        /// </summary>
        [Conditional("RTM")]
        private void hideBrowserContextMenuStrip()
        {
            this.expandMenuItem.Visible =
                this.collapseMenuItem.Visible =
                this.AddProjectMenuItem.Visible =
                this.AddPremisesMenuItem.Visible =
                this.AddApplianceMenuItem.Visible =
                this.RenameMenuItem.Visible =
                this.ExportMenuItem.Visible =
                this.toolStripSeparator1.Visible =
                this.toolStripSeparator2.Visible =
                this.CreateReportMenuItem.Visible =
                this.MoveToArchiveMenuItem.Visible =
                this.MoveToCurrentDataMenuItem.Visible =
                false;
        }
        #endregion
     
        #region Public Methods

        /// <summary>
        /// x and y are the click point passed to the browser's HitTest. Browser must be set first:
        /// the tree branch casts it to DataboundTreeView and the grid branch uses it as a
        /// GridBrowser.
        /// </summary>
        public virtual void SetContextMenu(int x, int y, bool isArchivedItem)
        {         
            bool isApplianceSelected = false;
            if (this.isTreeBrowser)
            {
                DataboundTreeView.DataboundTreeView treeView = (DataboundTreeView.DataboundTreeView)this.treeView;

                // Clicking empty space in the tree disables the whole strip, even though a node
                // may still be selected.
                this.Enabled = treeView.HitTest(x, y).Node != null;

                DataboundTreeNode node = treeView.SelectedNode;
                // With no selected node the method returns here, so the appliance-based states at
                // the end are not updated on this call.
                if (node == null)
                {
                    return;
                }
                this.AttachmentsMenuItem.Visible = node.HasAttachments;
                this.MoveToArchiveMenuItem.Visible = false;
                this.MoveToArchiveMenuItem.Enabled = false;
                // This is only the first condition; the final &= also requires an appliance
                // selection.
                this.MoveToCurrentDataMenuItem.Enabled = (isArchivedItem && !(node.NodeType == NodeType.Appliance));
                this.expandThisNodeMenuItem.Enabled = !node.IsSubTreeExpanded;
                this.collapseThisNodeMenuItem.Enabled = !node.IsSubTreeCollapsed;
                // With MaxNodeLevels = 5, the test is Level < 3, so premises can be added under
                // nodes at levels 0 to 2. Any multi-selection disables the item.
                this.AddPremisesMenuItem.Enabled = (node.NodeType != NodeType.Appliance) && node.Level < Settings.Default.MaxNodeLevels - 2 && treeView.SelectedNodes.Count == 1;
                // Appliances are offered only under a Location node with a single node selected.
                this.AddApplianceMenuItem.Enabled = node.NodeType == NodeType.Location && treeView.SelectedNodes.Count == 1;
                this.RenameMenuItem.Enabled = treeView.SelectedNodes.Count == 1;
            }
            else
            {
                this.AttachmentsMenuItem.Visible = false;
                this.MoveToArchiveMenuItem.Enabled = false;
                this.MoveToCurrentDataMenuItem.Enabled = isArchivedItem;
                GridBrowser gridBrowser = this.Browser as GridBrowser;

                // A right-click on a column header hides the row-related items below, leaving the
                // header context without delete, export or report entries.
                bool isColumnHeaderSelected = gridBrowser.HitTest(x, y).Type == DataGridViewHitTestType.ColumnHeader;

                this.DeleteMenuItem.Visible = !isColumnHeaderSelected;
                this.toolStripSeparator3.Visible = !isColumnHeaderSelected;

                this.ExportMenuItem.Visible = !isColumnHeaderSelected;
                this.toolStripSeparator4.Visible = !isColumnHeaderSelected;

                this.InstrumentDataMenuItem.Visible = !isColumnHeaderSelected;
                this.CreateReportMenuItem.Visible = !isColumnHeaderSelected;
                this.CreateReportMenuItem.Visible = !isColumnHeaderSelected;
                this.MoveToArchiveMenuItem.Visible = false;
                this.MoveToCurrentDataMenuItem.Visible = !isColumnHeaderSelected;

                this.toolStripSeparator5.Visible = !isColumnHeaderSelected;

                gridBrowser.ContextMenuStrip.Visible = true;
            }

            // Both layouts share this step. The &= keeps move-to-current-data enabled only when
            // the branch rule and an appliance selection both hold. For example, an archived grid
            // item with no appliance selected gives true & false = false.
            isApplianceSelected = Browser.IsAnyApplianceSelected();
            Browser.IsAnyLicensedApplianceSelected();
            
            this.ExportMenuItem.Enabled = isApplianceSelected;
            this.CreateReportMenuItem.Enabled = isApplianceSelected;
            this.CreateReportMenuItem.Enabled = isApplianceSelected;
            this.InstrumentDataMenuItem.Enabled = isApplianceSelected;
            this.MoveToCurrentDataMenuItem.Enabled &= isApplianceSelected;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Every listed item is set to isTreeBrowser, so a grid browser never shows the expand,
        /// collapse, add, rename or export entries, nor separators 1 and 2.
        /// </summary>
        private void updateLayout()
        {
            this.expandMenuItem.Visible =
                this.collapseMenuItem.Visible =
                this.AddProjectMenuItem.Visible =
                this.AddPremisesMenuItem.Visible =
                this.AddApplianceMenuItem.Visible =
                this.RenameMenuItem.Visible =
                this.ExportMenuItem.Visible =
                this.toolStripSeparator1.Visible =
                this.toolStripSeparator2.Visible =
                this.isTreeBrowser;
        }

        /// <summary>
        /// This is null when Browser is not a DataboundTreeView. The click handlers below rely on
        /// the tree layout, the only one where their items are visible.
        /// </summary>
        private DataboundTreeView.DataboundTreeView treeView
        {
            get
            {
                return this.Browser as DataboundTreeView.DataboundTreeView;
            }
        }

        /// <summary>
        /// ExpandAll on each selected node expands that node's entire subtree, not just one level.
        /// </summary>
        private void expandThisNodeMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataboundTreeNode node in this.treeView.SelectedNodes)
            {
                node.ExpandAll();
            }
        }

        private void expandAllMenuItem_Click(object sender, EventArgs e)
        {
            this.treeView.ExpandAll();
        }

        private void collapseThisNodeMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataboundTreeNode node in this.treeView.SelectedNodes)
            {
                node.Collapse();
            }
        }

        private void collapseAllMenuItem_Click(object sender, EventArgs e)
        {
            this.treeView.CollapseAll();
        }

        /// <summary>
        /// Type test on the stored browser; any other browser type gets the grid handling in
        /// SetContextMenu.
        /// </summary>
        private bool isTreeBrowser
        {
            get
            {
                return this.browser is TreeBrowser;
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes designer-held components before the base strip releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every item, then ApplyResources loads text and other localized properties from
        /// the resource file. The order passed to Items.AddRange is the order shown in the menu.
        /// Expand and collapse hold submenus, and only their four sub-items get Click handlers
        /// here; the other public items are left for outside code to wire.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserContextMenuStrip));
            this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MoveToArchiveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MoveToCurrentDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.InstrumentDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.CreateReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddProjectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddPremisesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.RenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandThisNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseThisNodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.AddApplianceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AttachmentsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // DeleteMenuItem
            // 
            this.DeleteMenuItem.Image = global::GarreBex.Properties.Resources.DeleteHS;
            resources.ApplyResources(this.DeleteMenuItem, "DeleteMenuItem");
            this.DeleteMenuItem.Name = "DeleteMenuItem";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // MoveToArchiveMenuItem
            // 
            this.MoveToArchiveMenuItem.Name = "MoveToArchiveMenuItem";
            resources.ApplyResources(this.MoveToArchiveMenuItem, "MoveToArchiveMenuItem");
            // 
            // MoveToCurrentDataMenuItem
            // 
            this.MoveToCurrentDataMenuItem.Name = "MoveToCurrentDataMenuItem";
            resources.ApplyResources(this.MoveToCurrentDataMenuItem, "MoveToCurrentDataMenuItem");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // ExportMenuItem
            // 
            this.ExportMenuItem.Image = global::GarreBex.Properties.Resources.Export;
            resources.ApplyResources(this.ExportMenuItem, "ExportMenuItem");
            this.ExportMenuItem.Name = "ExportMenuItem";
            // 
            // InstrumentDataMenuItem
            // 
            this.InstrumentDataMenuItem.Name = "InstrumentDataMenuItem";
            resources.ApplyResources(this.InstrumentDataMenuItem, "InstrumentDataMenuItem");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // CreateReportMenuItem
            // 
            this.CreateReportMenuItem.Image = global::GarreBex.Properties.Resources.Report;
            resources.ApplyResources(this.CreateReportMenuItem, "CreateReportMenuItem");
            this.CreateReportMenuItem.Name = "CreateReportMenuItem";
            // 
            // AddProjectMenuItem
            // 
            this.AddProjectMenuItem.Image = global::GarreBex.Properties.Resources.Project;
            resources.ApplyResources(this.AddProjectMenuItem, "AddProjectMenuItem");
            this.AddProjectMenuItem.Name = "AddProjectMenuItem";
            // 
            // AddPremisesMenuItem
            // 
            this.AddPremisesMenuItem.Image = global::GarreBex.Properties.Resources.Premises;
            resources.ApplyResources(this.AddPremisesMenuItem, "AddPremisesMenuItem");
            this.AddPremisesMenuItem.Name = "AddPremisesMenuItem";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // RenameMenuItem
            // 
            this.RenameMenuItem.Image = global::GarreBex.Properties.Resources.Rename;
            resources.ApplyResources(this.RenameMenuItem, "RenameMenuItem");
            this.RenameMenuItem.Name = "RenameMenuItem";
            // 
            // expandMenuItem
            // 
            this.expandMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandThisNodeMenuItem,
            this.expandAllMenuItem});
            this.expandMenuItem.Image = global::GarreBex.Properties.Resources.Expanded;
            resources.ApplyResources(this.expandMenuItem, "expandMenuItem");
            this.expandMenuItem.Name = "expandMenuItem";
            // 
            // expandThisNodeMenuItem
            // 
            this.expandThisNodeMenuItem.Name = "expandThisNodeMenuItem";
            resources.ApplyResources(this.expandThisNodeMenuItem, "expandThisNodeMenuItem");
            this.expandThisNodeMenuItem.Click += new System.EventHandler(this.expandThisNodeMenuItem_Click);
            // 
            // expandAllMenuItem
            // 
            this.expandAllMenuItem.Name = "expandAllMenuItem";
            resources.ApplyResources(this.expandAllMenuItem, "expandAllMenuItem");
            this.expandAllMenuItem.Click += new System.EventHandler(this.expandAllMenuItem_Click);
            // 
            // collapseMenuItem
            // 
            this.collapseMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collapseThisNodeMenuItem,
            this.collapseAllMenuItem});
            this.collapseMenuItem.Image = global::GarreBex.Properties.Resources.Collapsed;
            resources.ApplyResources(this.collapseMenuItem, "collapseMenuItem");
            this.collapseMenuItem.Name = "collapseMenuItem";
            // 
            // collapseThisNodeMenuItem
            // 
            this.collapseThisNodeMenuItem.Name = "collapseThisNodeMenuItem";
            resources.ApplyResources(this.collapseThisNodeMenuItem, "collapseThisNodeMenuItem");
            this.collapseThisNodeMenuItem.Click += new System.EventHandler(this.collapseThisNodeMenuItem_Click);
            // 
            // collapseAllMenuItem
            // 
            this.collapseAllMenuItem.Name = "collapseAllMenuItem";
            resources.ApplyResources(this.collapseAllMenuItem, "collapseAllMenuItem");
            this.collapseAllMenuItem.Click += new System.EventHandler(this.collapseAllMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // AddApplianceMenuItem
            // 
            this.AddApplianceMenuItem.Image = global::GarreBex.Properties.Resources.Appliance;
            resources.ApplyResources(this.AddApplianceMenuItem, "AddApplianceMenuItem");
            this.AddApplianceMenuItem.Name = "AddApplianceMenuItem";
            // 
            // AttachmentsMenuItem
            // 
            this.AttachmentsMenuItem.Name = "AttachmentsMenuItem";
            resources.ApplyResources(this.AttachmentsMenuItem, "AttachmentsMenuItem");
            // 
            // BrowserContextMenuStrip
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandMenuItem,
            this.collapseMenuItem,
            this.toolStripSeparator1,
            this.AddProjectMenuItem,
            this.AddPremisesMenuItem,
            this.AddApplianceMenuItem,
            this.toolStripSeparator2,
            this.RenameMenuItem,
            this.DeleteMenuItem,
            this.toolStripSeparator3,
            this.MoveToArchiveMenuItem,
            this.MoveToCurrentDataMenuItem,
            this.toolStripSeparator4,
            this.ExportMenuItem,
            this.InstrumentDataMenuItem,
            this.toolStripSeparator5,
            this.CreateReportMenuItem,
            this.AttachmentsMenuItem});
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion
    }
}
