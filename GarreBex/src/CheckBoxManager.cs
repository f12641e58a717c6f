/*
 * Presents stored check box test results as a two-level tree of groups and their items, and lists
 * the individual check rows of the selected item in a grouped list view. bindData rebuilds the
 * data set, binds groups to the tree's top level and items to its node level, then adds a status
 * mark to each item's text. Selecting a node fills the list view through updateDataListItems. The
 * toolbar handlers turn the selected nodes into item ids with getSelectedItemsId and then build
 * reports, delete, add items or enter results by hand. Receiving new results runs a communication
 * dialog, after which the tree is rebound from a fresh data set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.DataListsDataSetTableAdapters;
using GarreBex.BusinessLayer.Utility;
using GarreBex.BusinessLayer.Validators;
using GarreBex.Communication;
using GarreBex.Controls;
using GarreBex.InstrumentPlugins;
using GarreBex.Main;
using GarreBex.Main.Communication;
using GarreBex.Properties;
using GarreBex.DataboundTreeView;
using GarreBex.Reports;
using GarreBex.Util;
using InstrumentResult = GarreBex.Main.InstrumentResult;
using NLog;
using System.Data;
using System.Globalization;
using System.Diagnostics;

namespace GarreBex
{
	/// <summary>
	/// Tree-and-list manager for check box data lists, built on DataListManager's tree, toolbar,
	/// data set and binding sources.
	/// </summary>
	public class CheckBoxManager : DataListManager
	{
        private ToolStripButton editReportButton;
        /// <summary>
        /// Created in addNewToolbarButtons and disabled at first; updateDataListItems enables it
        /// only while a data-bound row is current.
        /// </summary>
        private ToolStripButton addResultsManuallyButton;
        private System.ComponentModel.IContainer components;
        private GarreBex.Controls.CheckBoxControl checkBoxControl1;
        private System.Windows.Forms.ToolStripMenuItem addCheckResults;
        private Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Does not call InitializeComponent, so an instance made this way has no check box list
		/// and no extra toolbar button.
		/// </summary>
		public CheckBoxManager() : base()
		{			                        
		}

		/// <summary>
		/// The layout is built first; hideItems and addNewToolbarButtons then change toolbar items
		/// looked up by name, so those names must exist on treeToolbar.
		/// </summary>
		public CheckBoxManager(DataListManagerMode mode, DataListType type) : base(mode, type)
		{			
            this.InitializeComponent();

            this.hideItems();
			this.addNewToolbarButtons();
		}

        /// <summary>
        /// Walks the tree recursively and rewrites each leaf's text as its row's Name plus a status
        /// mark taken from the row's Value; leaves with no matching DataListItems row keep their
        /// text.
        /// </summary>
        private void addStatusToVisibleText(TreeNodeCollection treeNodeCollection)
        {
            foreach (DataboundTreeNode node in treeNodeCollection)
            {
                if (node.NodeType == NodeType.Leaf)
                {
                    DataListsDataSet.DataListItemsRow dataListItemRow = this.dataSet.DataListItems.FindByDataListItemId(node.Id);
                    if (dataListItemRow != null)
                    {
                        node.Text = dataListItemRow.Name + " " + this.getCheckBoxStatusChar(dataListItemRow.Value);
                    }
                }
                else
                {
                    this.addStatusToVisibleText(node.Nodes);
                }
            }
        }

        /// <summary>
        /// Maps a stored status string to a suffix: "2" gives " √", "8" gives " X", "32" gives "
        /// *", and anything else, null included, gives an empty string. The returned suffix starts
        /// with a space, so with the separator in addStatusToVisibleText a name "A" with value "2"
        /// becomes "A  √".
        /// </summary>
        private string getCheckBoxStatusChar(string statusNumber)
        {
            switch (statusNumber)
            {
                case "2": 
                    return " √";
                case "8":
                    return " X";
                case "32":
                    return " *";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Shows the base class report button and appends a button that opens the manual results
        /// dialog through addManuallyToolStripMenuItem_Click.
        /// </summary>
        private void addNewToolbarButtons()
		{
            treeToolbar.Items["reportButton"].Visible = true;

            this.addResultsManuallyButton = new System.Windows.Forms.ToolStripButton();
            this.addResultsManuallyButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.addResultsManuallyButton.Image = Resources.Customize;
            this.addResultsManuallyButton.ToolTipText = Main.Properties.Res.AddResultsManually;
            this.addResultsManuallyButton.Name = "addResultsManuallyButton";
            this.addResultsManuallyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addResultsManuallyButton.Enabled = false;
            this.addResultsManuallyButton.Click += new System.EventHandler(this.addManuallyToolStripMenuItem_Click);
            this.treeToolbar.Items.Add(this.addResultsManuallyButton);
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are dropped from builds
        /// compiled without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        private void addDebugToolbarButtons()
        {
            this.editReportButton = new System.Windows.Forms.ToolStripButton();
            this.editReportButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.editReportButton.Image = Resources.Customize;
            this.editReportButton.Name = "editReportButton";
            // Its handler builds the same report as reportButton_Click but passes false as the
            // second CheckBoxReport argument.
            this.editReportButton.Click  += new System.EventHandler(this.editReportButton_Click);

            this.treeToolbar.Items.Add(this.editReportButton);
        }

		/// <summary>
		/// Disables these toolbar items rather than hiding them, so they stay visible but cannot be
		/// used in this manager.
		/// </summary>
		private void hideItems()
		{
			ToolStripItemCollection items = this.treeToolbar.Items;

            items["newGroupButton"].Enabled = false;
            items["renameButton"].Enabled = false;
            items["copyButton"].Enabled = false;
            this.sendButton.Enabled = false;
		}

		private void initBrowserContextMenu()
		{
		}

        /// <summary>
        /// With something selected, the dialog is opened for the group that owns the first selected
        /// item; with nothing selected it opens without a group. The tree is rebound only when the
        /// dialog returns OK.
        /// </summary>
        protected override void newItemButoon_Click(object sender, EventArgs e)
        {
            AddCheckBox newBox;

            if (this.selectedItems.Count != 0)
            {
                ArrayList selectedIDs = this.getSelectedItemsId(this.selectedItems, this.tree.SelectedNodes.List);
                // Resolves the first selected item id to its DataListItems row, then follows the
                // FK_DataListGroups_DataListItems relation up to the parent group row.
                DataListsDataSet.DataListGroupsRow groupDataListRow = (DataTableHelper.Find(this.dataSet.DataListItems, "DataListItemId", selectedIDs[0]) as DataListsDataSet.DataListItemsRow).GetParentRow("FK_DataListGroups_DataListItems") as DataListsDataSet.DataListGroupsRow;
                
                newBox = new AddCheckBox(groupDataListRow);
            }
            else
            {
                newBox = new AddCheckBox();

            }

            if (newBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.bindData();
            }

        }

        /// <summary>
        /// Collects every item id under the selection, including items inside selected groups, and
        /// builds a CheckBoxReport from them while the wait cursor and wait notice are shown.
        /// </summary>
        protected override void reportButton_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            UIHelper.PleaseWaitShow(this);

            ArrayList selectedIDs = this.getSelectedItemsId(this.selectedItems, this.tree.SelectedNodes.List);

            new CheckBoxReport(this.getReportItemsCollection(selectedIDs), true);

            UIHelper.PleaseWaitHide();
            
            Misc.SetDefaultCursor(this);
        }

        private void editReportButton_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            UIHelper.PleaseWaitShow(this);

            ArrayList selectedIDs = this.getSelectedItemsId(this.selectedItems, this.tree.SelectedNodes.List);

            new CheckBoxReport(this.getReportItemsCollection(selectedIDs), false);

            UIHelper.PleaseWaitHide();
            
            Misc.SetDefaultCursor(this);
        }

        /// <summary>
        /// Builds one CheckBoxReportItems entry per item id, in the order given, each with one
        /// CheckBoxReportItem for every CheckBox row stored under that id.
        /// </summary>
        private CheckBoxReportItemsCollection getReportItemsCollection(ArrayList selectedIDs)
        {
            CheckBoxReportItems reportItems;
            DataListsDataSet.DataListItemsRow itemDataListRow;
            DataListsDataSet.DataListGroupsRow groupDataListRow;
            CheckBoxReportItemsCollection collection = new CheckBoxReportItemsCollection();
            foreach (object id in selectedIDs)
            {
                itemDataListRow = DataTableHelper.Find(this.dataSet.DataListItems, "DataListItemId", id) as DataListsDataSet.DataListItemsRow;
                groupDataListRow = itemDataListRow.GetParentRow("FK_DataListGroups_DataListItems") as DataListsDataSet.DataListGroupsRow;

                DataListsDataSet.CheckBoxRow[] checkBoxRows = DataTableHelper.FindAll(this.dataSet.CheckBox, "DataListItemId", id) as DataListsDataSet.CheckBoxRow[];
                
                reportItems = new CheckBoxReportItems();
                reportItems.InstrumentName = groupDataListRow.InstrumentName;
                // The serial is the part of the group name after the first underscore:
                // "Device_1234" gives "1234". With no underscore IndexOf returns -1, so the whole
                // name is used.
                reportItems.Serial = groupDataListRow.Name.Substring(groupDataListRow.Name.IndexOf("_") + 1);
                // Item names are read as dates; a name that does not parse leaves TestDate null.
                reportItems.TestDate = this.getTestTimeFromName(itemDataListRow.Name);
                reportItems.OverallStatus = itemDataListRow.Value;
                CheckBoxReportItem reportItem;
                foreach (DataListsDataSet.CheckBoxRow checkBox in checkBoxRows)
                {
                    reportItem = new CheckBoxReportItem();
                    reportItem.FunctionIndex = checkBox.FunctionIndex;
                    // The function name is passed through TestLocalization before it goes into the
                    // report, while the other fields are copied from the row as stored.
                    reportItem.FunctionName = TestLocalization.GetTranslation(checkBox.FunctionName);
                    reportItem.Reference = checkBox.Ref;
                    reportItem.LimitLo = checkBox.LowerLimit;
                    reportItem.LimitHi = checkBox.UpperLimit;
                    reportItem.Result = checkBox.Result;
                    reportItem.Status = checkBox.Status.ToString();
                    reportItem.Group = checkBox.FunctionGroup;

                    reportItems.CheckBoxCollection.Add(reportItem);
                }

                collection.Add(reportItems);
            }

            return collection;
        }

        /// <summary>
        /// Returns null for a null or empty name. Otherwise it first parses with the current
        /// culture and then tries each culture from Common.GetSupportedCultures in turn, returning
        /// the first successful parse, or null if none succeeds.
        /// </summary>
        private DateTime? getTestTimeFromName(string p)
        {
            if (string.IsNullOrEmpty(p)) return null;

            DateTime result;
            if (DateTime.TryParse(p, out result))
            {
                return result;
            }

            foreach (CultureInfo culture in Common.GetSupportedCultures())
            {
                if (DateTime.TryParse(p, culture, DateTimeStyles.None, out result))
                {
                    return result;
                }
            }

            return null;
        }

		private void tree_AfterSelect_1(object sender, TreeViewEventArgs e)
		{
			this.updateDataListItems();
		}

		/// <summary>
		/// Rebuilds the list view from scratch on every call: existing items and groups are cleared
		/// first, then filled from the CheckBox rows of the current item. The list is enabled only
		/// when a row is bound and its Value is not null, while the add-results button needs only a
		/// bound row.
		/// </summary>
		private void updateDataListItems()
		{
            //Pokud je vybrán jenom jeden uzel, i kdyz to je komplet skupina a ne existujici redova, tak cely je to disabled
            bool enabled = CurrentDataBoundRow != null && !CurrentDataBoundRow.IsValueNull();
            checkBoxControl1.Enabled = enabled;
            this.addResultsManuallyButton.Enabled = (CurrentDataBoundRow != null);
            checkBoxControl1.listView1.Items.Clear();
            checkBoxControl1.listView1.Groups.Clear();

            if (enabled)
            {
                CheckBoxItemsCollectionView collection = new CheckBoxItemsCollectionView(DataTableHelper.FindAll(dataSet.CheckBox, "DataListItemId", CurrentDataBoundRow.DataListItemId) as DataListsDataSet.CheckBoxRow[]);
                List<string> groups = new List<string>();
                int counter = 0;
                ListViewGroup group = new ListViewGroup();
                // A group is created the first time a FunctionGroup name appears and looked up by
                // name after that: the names "A", "A", "B", "A" create A, reuse A, create B, reuse
                // A. A row with a null FunctionGroup keeps whichever group the previous row used,
                // and the first such row gets the initial group that was never added to the list.
                foreach (DataListsDataSet.CheckBoxRow item in collection)
                {
                    string temp = item.FunctionGroup;
                    if (!item.IsFunctionGroupNull())
                    {
                        //Pokud jeste nebylo zadne, a nebo nova skupina
                        if (!groups.Contains(temp) || counter < 1)
                        {
                            counter++;
                            group = new ListViewGroup();
                            group.Header = temp;
                            group.Name = temp;
                            checkBoxControl1.listView1.Groups.Add(group);
                        }
                        else
                        {
                            group = checkBoxControl1.listView1.Groups[temp];
                        }
                    }
                    groups.Add(temp);

                    //uloz do listviewu
                    ListViewItem lwItem = new ListViewItem(item.FunctionCaption, group);

                    // Sub-item columns follow this order: reference, upper limit, lower limit,
                    // result, then the status text; the raw FunctionName is kept in Tag.
                    lwItem.SubItems.AddRange(this.getStoredValues(new string[] { item.Ref, item.UpperLimit, item.LowerLimit, item.Result }));
                    lwItem.SubItems.Add(Common.GetCheckBoxStatusText(item.Status)); //Status
                    lwItem.Tag = item.FunctionName;
                    checkBoxControl1.listView1.Items.Add(lwItem);
                }
            }

            checkBoxControl1.listView1.Refresh();
            this.tree.Refresh();
		}

        /// <summary>
        /// Returns a new array of the same length whose elements are the inputs formatted through
        /// getStringValue, in the same order.
        /// </summary>
        private string[] getStoredValues(string[] values)
        {
            string[] temp = new string[values.Length];
            int i = 0;
            foreach (string item in values)
            {
                temp.SetValue(this.getStringValue(item), i++);
            }
            return temp;
        }

        private object getStringValue(string value)
        {
            // Formats the value through the StoredValueInfo format provider rather than returning
            // it unchanged.
            return string.Format(Main.CustomFormatters.StoredValueInfo.Create(), "{0}", value);
        }

        /// <summary>
        /// Binds the check box control to a collection view of the current item's CheckBox rows, or
        /// clears the data source when the control is disabled.
        /// </summary>
        private void updateCheckBoxItems()
        {
            //Pokud je vybrán jenom jeden uzel, i kdyz to je komplet skupina a ne existujici redova, tak cely je to disabled
            bool enabled = CurrentDataBoundRow != null && !CurrentDataBoundRow.IsValueNull();
            checkBoxControl1.Enabled = enabled;

            if (enabled)
            {
                CheckBoxItemsCollectionView collection = new CheckBoxItemsCollectionView(DataTableHelper.FindAll(this.dataSet.CheckBox, "DataListItemId", CurrentDataBoundRow.DataListItemId) as DataListsDataSet.CheckBoxRow[]);
                checkBoxControl1.DataSource = collection;
            }
            else
            {
                checkBoxControl1.DataSource = null;
            }
        }

		private void tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{			
			this.updateCurrentDataBoundRow();
		}

		/// <summary>
		/// Rebuilds selectedItems from the tree's current selection before setting button states.
		/// In Select mode with multi-select, the select button needs at least one collected item;
		/// otherwise it needs exactly one node at the selected level.
		/// </summary>
		protected override void guiElementsUpdate()
		{
			this.selectedItems.Clear();
			this.getSelectedItems(this.selectedItems, this.tree.SelectedNodes.List);
			
			if (this.mode == DataListManagerMode.Select)
			{
				if (this.MultiSelect)
				{
					this.selectButton.Enabled = (this.selectedItems.Count != 0);
				}
				else
				{
					this.selectButton.Enabled = (this.tree.SelectedNodeLevelNodeCount == 1);
				}
			}
			
            // Delete and report need only a selected node, not a collected item.
            this.treeToolbar.Items["deleteButton"].Enabled = (this.tree.SelectedNodes.Count != 0);
            treeToolbar.Items["reportButton"].Enabled = (this.tree.SelectedNodes.Count != 0);
		}

        /// <summary>
        /// Collects DataListItemId values from the given nodes, recursing into non-leaf nodes so a
        /// selected group contributes all of its items. Leaves without a matching DataListItems row
        /// are skipped.
        /// </summary>
        private ArrayList getSelectedItemsId(DataList selectedItems, IList nodes)
        {
            ArrayList idsList = new ArrayList();
            foreach (DataboundTreeNode node in nodes)
            {
                if (node.NodeType == NodeType.Leaf)
                {
                    if (this.dataSet.DataListItems.FindByDataListItemId(node.Id) != null)
                    {
                        idsList.Add(node.Id);
                    }
                }
                else
                {
                    idsList.AddRange(this.getSelectedItemsId(selectedItems, node.Nodes));
                }
            }

            return idsList;
        }

		/// <summary>
		/// For each selected leaf, adds its text together with the row's Value when a data list
		/// type is set, or just the text otherwise; non-leaf nodes are searched recursively.
		/// </summary>
		protected override void getSelectedItems(DataList selectedItems, IList nodes)
		{
			foreach (DataboundTreeNode node in nodes)
			{
				if (node.NodeType == NodeType.Leaf)
				{
					if (this.dataListType != null)
					{
						DataListsDataSet.DataListItemsRow dataListItemRow = this.dataSet.DataListItems.FindByDataListItemId(node.Id);

						// A null Value is replaced by an empty string in the data set row itself,
						// not just in the collected list.
						if (dataListItemRow != null && dataListItemRow.IsValueNull())
						{
							dataListItemRow.Value = String.Empty;
						}

                        if (dataListItemRow != null) 
						{
							selectedItems.Add(node.Text, dataListItemRow.Value);
						}
					}
					else
					{
						selectedItems.Add(node.Text);
					}
				}
				else
				{
					this.getSelectedItems(selectedItems, node.Nodes);
				}
			}
		}

		/// <summary>
		/// A confirmation is asked for only when several nodes are selected or a single group that
		/// still has children is selected; a lone item or an empty group is deleted without asking.
		/// After deleting, the buttons are refreshed before the data set is updated.
		/// </summary>
		protected override void deleteButton_Click(object sender, EventArgs e)
		{			
			if (this.tree.SelectedNodes.Count > 1 || (this.tree.SelectedNodes[0].NodeType == NodeType.Root && this.tree.SelectedNodes[0].Nodes.Count != 0))
			{
                if (!UIHelper.MessageBoxQuestion(Main.Properties.Res.WantToDeleteItem))
                {
                    return;
                }
			}
						
			this.tree.DeleteNodes();
			this.guiElementsUpdate();
			this.dataSet.Update();
            
		}

		/// <summary>
		/// The sequence handles check box lists, and the dialog offers only plugins found by
		/// findPluginsWithCheckBoxes; the tree is rebound only when the dialog returns OK.
		/// </summary>
		protected override void receiveButton_Click(object sender, EventArgs e)
		{
            this.OnButtonClicked(new System.ComponentModel.CancelEventArgs());

            DownloadSequence seq = new CheckBoxDownloadSequence(new CheckBoxList());
            CommunicationDialog dlg = new CommunicationDialog(seq);
            dlg.Text = Main.Properties.Res.ReceivingDataList;
            dlg.InstrumentPlugins = InstrumentPluginManager.findPluginsWithCheckBoxes();

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.bindData();
            }
		}
		
		/// <summary>
		/// Replaces the data set with a freshly created one for this list type and plugin. Both
		/// binding sources are suspended while their data sources are swapped, then resumed before
		/// the tree rebuilds itself.
		/// </summary>
		protected override void bindData()
		{						
			this.dataSet = DataListsDataSet.Create(this.dataListType.Name,this.plugin);
			
			this.dataListItemsBindingSource.SuspendBinding();
			this.dataListGroupsBindingSource.SuspendBinding();

			this.dataListItemsBindingSource.DataSource = this.dataSet.DataListItems;
			this.dataListGroupsBindingSource.DataSource = this.dataSet.DataListGroups;
						
			// Groups form the top level, keyed by DataListGroupId; items form the node level and
			// hang under their group through the same DataListGroupId column.
			this.tree.TopLevel.DataSource = this.dataListGroupsBindingSource;
			this.tree.TopLevel.DisplayMember = "Name";
			this.tree.TopLevel.IdMember = "DataListGroupId";
			this.tree.TopLevel.ParentIdMember = null;

			this.tree.NodeLevel.DataSource = this.dataListItemsBindingSource;			
			this.tree.NodeLevel.DisplayMember = "Name";
			this.tree.NodeLevel.IdMember = "DataListItemId";
			this.tree.NodeLevel.ParentIdMember = null;
			this.tree.NodeLevel.TopLevelIdMember = "DataListGroupId";
			
			this.dataListItemsBindingSource.ResumeBinding();
			this.dataListGroupsBindingSource.ResumeBinding();

			this.tree.UpdateDataBinding();
			
			this.guiElementsUpdate();

            // Runs after UpdateDataBinding and guiElementsUpdate, so the status marks are applied
            // to the nodes produced by the rebuild.
            this.addStatusToVisibleText(this.tree.Nodes);
		}
		
		private void updateCurrentDataBoundRow()
		{
			if (this.CurrentDataBoundRow != null)
			{
			}
		}

        /// <summary>
        /// Opens the manual results dialog for the selected node's id. After OK the list view and
        /// buttons are refreshed from the same data set without a rebind, so the tree's status
        /// marks stay as they were.
        /// </summary>
        private void addManuallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tree.SelectedNodes.Count == 0)
            {
                MessageBox.Show("You must select one instrument's checkbox result");
                return;
            }

            AddCheckBoxResults frm = new AddCheckBoxResults(this.dataSet, this.tree.SelectedNode.Id);

            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.updateDataListItems();
                this.guiElementsUpdate();
            }
        }

        /// <summary>
        /// Disposes the designer components container, if one exists, before the base class cleans
        /// up.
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
        /// Applies localized resources to the inherited tree, buttons and labels, adds the check
        /// box control, and wires tree selection to updateDataListItems through tree_AfterSelect_1.
        /// Each new child is moved to index 0 in turn, so the last one moved ends up first in the
        /// control order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckBoxManager));
            this.checkBoxControl1 = new GarreBex.Controls.CheckBoxControl();
            this.addCheckResults = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataListGroupsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataListItemsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            this.SuspendLayout();
            // 
            // tree
            // 
            resources.ApplyResources(this.tree, "tree");
            this.tree.LeafLevel.DataSource = null;
            this.tree.LeafLevel.DisplayMember = null;
            this.tree.LeafLevel.IdMember = null;
            this.tree.LeafLevel.ParentIdMember = null;
            this.tree.LeafLevel.TopLevelIdMember = null;
            this.tree.LineColor = System.Drawing.Color.Black;
            this.tree.NodeLevel.DataSource = null;
            this.tree.NodeLevel.DisplayMember = null;
            this.tree.NodeLevel.IdMember = null;
            this.tree.NodeLevel.ParentIdMember = null;
            this.tree.NodeLevel.TopLevelIdMember = null;
            this.tree.TopLevel.DataSource = null;
            this.tree.TopLevel.DisplayMember = null;
            this.tree.TopLevel.IdMember = null;
            this.tree.TopLevel.ParentIdMember = null;
            this.tree.TopLevel.TopLevelIdMember = null;
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect_1);
            this.tree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tree_BeforeSelect);
            // 
            // niceLine
            // 
            resources.ApplyResources(this.niceLine, "niceLine");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // instructionLabel
            // 
            resources.ApplyResources(this.instructionLabel, "instructionLabel");
            // 
            // selectButton
            // 
            resources.ApplyResources(this.selectButton, "selectButton");
            // 
            // sendButton
            // 
            resources.ApplyResources(this.sendButton, "sendButton");
            // 
            // receiveButton
            // 
            resources.ApplyResources(this.receiveButton, "receiveButton");
            // 
            // checkBoxControl1
            // 
            resources.ApplyResources(this.checkBoxControl1, "checkBoxControl1");
            this.checkBoxControl1.DataSource = null;
            this.checkBoxControl1.Name = "checkBoxControl1";
            this.checkBoxControl1.Tag = "";
            // 
            // addCheckResults
            // 
            this.addCheckResults.Name = "addCheckResults";
            resources.ApplyResources(this.addCheckResults, "addCheckResults");
            // 
            // CheckBoxManager
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.checkBoxControl1);
            this.Name = "CheckBoxManager";
            this.Controls.SetChildIndex(this.instructionLabel, 0);
            this.Controls.SetChildIndex(this.checkBoxControl1, 0);
            this.Controls.SetChildIndex(this.tree, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.sendButton, 0);
            this.Controls.SetChildIndex(this.receiveButton, 0);
            this.Controls.SetChildIndex(this.niceLine, 0);
            this.Controls.SetChildIndex(this.selectButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataListGroupsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataListItemsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
