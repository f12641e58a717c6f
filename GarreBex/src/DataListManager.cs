/*
 * Shows a type's data list groups and items from a DataListsDataSet as a two-level bound tree,
 * where users add, copy, rename, delete, send, receive or pick items. The constructor runs setMode
 * and then bindData, which builds the dataset and binds groups to the tree's top level and items,
 * linked by DataListGroupId, to its node level. Each selection change calls guiElementsUpdate,
 * which refills the shared selectedItems list and turns buttons on or off. Edit actions and
 * closing write changes back through dataSet.Update. Subclasses step in through the virtual
 * members and OnButtonClicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.Utility;
using GarreBex.Communication;
using GarreBex.DataboundTreeView;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Main;
using GarreBex.Main.Communication;
using GarreBex.Util;
using GarreBex.WindowsComponents;

using Res = GarreBex.Main.Properties.Res;

namespace GarreBex
{
	public partial class DataListManager : Form
	{
		public DataListManager(DataListManagerMode mode, DataListType type) : this(mode, type, null)
		{
		}

		public DataListManager(DataListManagerMode mode, DataListType type, IInstrumentPlugin plugin) : this()
		{
			// selectedItems must exist before bindData runs, because bindData calls
			// guiElementsUpdate, which clears and refills it.
			this.selectedItems = new DataList(type);
			this.mode = mode;
			this.dataListType = type;
			this.plugin = plugin;
			this.setMode();
			this.bindData();
		}

		protected readonly int maxInstrumentItemCount = 100;

		protected DataListManagerMode mode = DataListManagerMode.Edit;

		protected DataListType dataListType;
		protected DataListsDataSet dataSet;
		protected int freeSpaceCount;
		protected DataList selectedItems;
		protected IInstrumentPlugin plugin;
		protected DataListItem copiedDataListItem;
		protected bool multiSelect = true;

		protected DataListManager()
		{
			this.InitializeComponent();
			// Set after InitializeComponent so it overrides the location the resources applied.
			this.treeToolbar.Location = new Point(12, 9);
		}

		/// <summary>
		/// Returns null unless the dialog closed with OK. Otherwise it rebuilds the list from the
		/// current tree selection and returns the same shared instance that guiElementsUpdate also
		/// rewrites.
		/// </summary>
		public DataList SelectedItems
		{
			get
			{
				if (this.DialogResult != DialogResult.OK)
				{
					return null;
				}
				this.selectedItems.Clear();
				getSelectedItems(this.selectedItems, this.tree.SelectedNodes.List);
				return this.selectedItems;
			}
		}

		public bool MultiSelect
		{
			get
			{
				return this.multiSelect;
			}
			set
			{
				this.multiSelect = value;
				this.guiElementsUpdate();
			}
		}

		protected virtual void setMode()
		{
			// In Select mode the toolbar, Send and Receive are hidden, Select and the instruction
			// text are shown, and the close button reads Cancel.
			this.treeToolbar.Visible = mode != DataListManagerMode.Select;
			this.sendButton.Visible = this.mode == DataListManagerMode.Edit;
			this.receiveButton.Visible = this.mode == DataListManagerMode.Edit;
			this.selectButton.Visible = this.mode == DataListManagerMode.Select;
			this.closeButton.Text = this.mode == DataListManagerMode.Select ? Res.Cancel : Res.Close;
			this.instructionLabel.Visible = this.mode == DataListManagerMode.Select;
		}

		protected virtual void newGroupButton_Click(object sender, EventArgs e)
		{
			// Constraints are off while the tree adds the group row, so the row can exist before
			// InstrumentName is filled in. They are back on before Update saves it.
			dataSet.EnforceConstraints = false;
			DataboundTreeNode node = tree.AddTopLevelNode(dataSet.GetNewGroupName(Res.Group));
			dataSet.DataListGroups.FindByDataListGroupId(node.Id).InstrumentName = plugin.Name;
			dataSet.EnforceConstraints = true;
			dataSet.Update();
		}

		protected virtual void newItemButoon_Click(object sender, EventArgs e)
		{
			this.AddNewItem();
		}

		protected virtual void AddNewItem()
		{
			// The item goes under the top-level node of the selection, so selecting an item adds a
			// sibling in its group. A node must be selected; the button is enabled only when
			// exactly one is.
			tree.AddNode(tree.SelectedNode.TopLevelNode, NodeType.Child, getNewItemName());
			dataSet.Update();
		}
		
		/// <summary>
		/// Cuts the translated type text to 10 characters and counts up from 1 until no item in the
		/// binding source has that Name. With "Products 1" and "Products 2" present, it returns
		/// "Products 3". The search covers items in every group.
		/// </summary>
		protected string getNewItemName()
		{
			int i = 0;
			int j = -1;
			string name = Common.Translate(this.dataListType.Text);
			if (name.Length > 10)
			{
				name = name.Substring(0 , 10);
			}
			string resultName;
			do
			{
				resultName = string.Format("{0} {1}", name,(i = i + 1));
				j = this.dataListItemsBindingSource.Find("Name", resultName);
			} while (j != -1);
			return resultName;
		}

		protected virtual void bindData()
		{
			dataSet = DataListsDataSet.Create(dataListType.Name, plugin != null ? plugin.GetParentPlugin() : null);

			// Binding is suspended while the sources and member names are swapped and resumed once
			// the tree is rebuilt. receiveButton_Click calls this again to reload the dataset.
			dataListItemsBindingSource.SuspendBinding();
			dataListGroupsBindingSource.SuspendBinding();

			dataListItemsBindingSource.DataSource = dataSet.DataListItems;
			dataListGroupsBindingSource.DataSource = dataSet.DataListGroups;
			tree.TopLevel.DataSource = dataListGroupsBindingSource;
			tree.TopLevel.DisplayMember = "Name";
			tree.TopLevel.IdMember = "DataListGroupId";
			tree.TopLevel.ParentIdMember = null;

			tree.NodeLevel.DataSource = dataListItemsBindingSource;
			tree.NodeLevel.DisplayMember = "Name";
			tree.NodeLevel.IdMember = "DataListItemId";
			tree.NodeLevel.ParentIdMember = null;
			// Groups have no parent column. Items hang under the group whose DataListGroupId they
			// carry.
			tree.NodeLevel.TopLevelIdMember = "DataListGroupId";

			tree.UpdateDataBinding();
			guiElementsUpdate();

			dataListItemsBindingSource.ResumeBinding();
			dataListGroupsBindingSource.ResumeBinding();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Saves pending edits on every close, whatever the dialog result.
			dataSet.Update();
		}

		protected void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.guiElementsUpdate();
		}
		/// <summary>
		/// Update User Elements
		/// </summary>
		protected virtual void guiElementsUpdate()
		{
			selectedItems.Clear();
			getSelectedItems(selectedItems, tree.SelectedNodes.List);
			sendButton.Enabled = selectedItems.Count > 0;
			if (mode == DataListManagerMode.Select)
			{
				if (this.MultiSelect)
				{
					selectButton.Enabled = this.selectedItems.Count != 0;
				}
				else
				{
					// In single-select mode, Select needs exactly one item-level node selected,
					// not just any selection that yields items.
					selectButton.Enabled = this.tree.SelectedNodeLevelNodeCount == 1;
				}
			}

			bool singleNodeSelected = tree.SelectedNodes.Count == 1;
			newItemButton.Enabled = singleNodeSelected;
			renameButton.Enabled = singleNodeSelected;
			deleteButton.Enabled = tree.SelectedNodes.Count != 0;
			// Copy is offered only for a single item node, not for a group.
			this.copyButton.Enabled = this.tree.SelectedNodes.Count == 1 &&
				this.tree.SelectedNode.NodeType == NodeType.Child;			
		}

		/// <summary>
		/// Recurses into group nodes, so selecting a group adds all of its items. For types with
		/// values, a null Value is replaced by an empty string in the row itself before it is
		/// added. Nodes without a matching row are skipped.
		/// </summary>
		protected virtual void getSelectedItems(DataList selectedItems, IList nodes)
		{
			foreach (DataboundTreeNode node in nodes)
			{
				if (node.NodeType == NodeType.Child)
				{
					if (dataListType.HasValue)
					{
						DataListsDataSet.DataListItemsRow row = dataSet.DataListItems.FindByDataListItemId(node.Id);
						if (row != null && row.IsValueNull()) row.Value = string.Empty;
						if (row != null) selectedItems.Add(node.Text, row.Value);
					}
					else
					{
						selectedItems.Add(node.Text);
					}
				}
				else
				{
					getSelectedItems(selectedItems, node.Nodes);
				}
			}
		}

		protected void sendButton_Click(object sender, EventArgs e)
		{
			bool addFreeSpaceItemsWithoutNames = true;
			this.selectedItems.Clear();
			getSelectedItems(this.selectedItems, this.tree.SelectedNodes.List);

			OnButtonClicked(new CancelEventArgs());
			// The upload gets the freshly collected selection and the cut-text setting. Instrument
			// choice is locked to the parent of this form's plugin.
			DataListUploadSequence sequence = new DataListUploadSequence(this.selectedItems, addFreeSpaceItemsWithoutNames);
			sequence.CutTextCkeckBoxChecked = Properties.Settings.Default.CutTextMessage;
			CommunicationDialog uploadDialog = new CommunicationDialog(sequence);
			uploadDialog.Text = Res.SendingList;
			uploadDialog.EnableInstrumentSelection = false;
			uploadDialog.InstrumentPlugins = new InstrumentPluginCollection(plugin.GetParentPlugin());
			uploadDialog.ShowDialog();
		}

		[Conditional("RTM")]
		private void setCheckLicense(ref bool check)
		{
			check = false;
		}

		protected virtual void receiveButton_Click(object sender, EventArgs e)
		{
			OnButtonClicked(new CancelEventArgs());
			// Downloads into a new, empty list. On OK, bindData recreates the dataset so the tree
			// shows what was received.
			CommunicationDialog downloadDialog = new CommunicationDialog(new DataListDownloadSequence(new DataList(dataListType)));
			downloadDialog.Text = Res.ReceivingDataList;
			downloadDialog.EnableInstrumentSelection = false;
			downloadDialog.InstrumentPlugins = new InstrumentPluginCollection(plugin.GetParentPlugin());

			if (downloadDialog.ShowDialog() == DialogResult.OK)
			{
				bindData();
			}
		}

		protected void renameButton_Click(object sender, EventArgs e)
		{
			tree.EditNodeLabel();
			dataSet.Update();
		}

		protected virtual void deleteButton_Click(object sender, EventArgs e)
		{
			// Asks only when several nodes, or a group that still has items, are selected. A
			// single item or an empty group is deleted at once. At least one node must be
			// selected; the button is disabled otherwise.
			if (tree.SelectedNodes.Count > 1 || (tree.SelectedNodes[0].NodeType == NodeType.Parent && tree.SelectedNodes[0].Nodes.Count != 0))
			{
				if (!UIHelper.MessageBoxQuestion(Res.WantToDeleteItem)) return;
			}
			tree.DeleteNodes();
			dataSet.Update();
			guiElementsUpdate();
		}

		protected void collapseButton_Click(object sender, EventArgs e)
		{
			tree.CollapseAll();
		}

		protected void expandButton_Click(object sender, EventArgs e)
		{
			tree.ExpandAll();
		}

		protected virtual void reportButton_Click(object sender, EventArgs e) {}

		/// <summary>
		/// Hook run before the send and receive dialogs and before Select closes the form. Cancel
		/// is not checked afterwards.
		/// </summary>
		protected virtual void OnButtonClicked(CancelEventArgs e) {}

		private void copyButton_Click(object sender, EventArgs e)
		{
			this.CopyItem();
		}

		protected virtual void CopyItem()
		{
			// Adds a sibling under the same parent, named from the copy format and shortened to 15
			// characters, the tree's label limit. Only the node and its name are created here.
			tree.AddNode(tree.SelectedNode.Parent, NodeType.Child, Res.CopyOfFormat(this.tree.SelectedNode.Text).ShortenText(15));
			dataSet.Update();
		}

		/// <summary>
		/// The button's DialogResult is OK, so SelectedItems returns the selection after this
		/// close.
		/// </summary>
		private void selectButton_Click(object sender, EventArgs e)
		{
			this.OnButtonClicked(new CancelEventArgs());
			this.Close();
		}

		protected DataListsDataSet.DataListItemsRow CurrentDataBoundRow
		{
			get
			{
				// Returns null unless exactly one item node is selected.
				if (tree.SelectedNodes.Count != 1 || tree.SelectedNode == null || tree.SelectedNode.NodeType != NodeType.Child) return null;
				return dataSet.DataListItems.FindByDataListItemId(tree.SelectedNode.Id);
			}
		}
	}

}
