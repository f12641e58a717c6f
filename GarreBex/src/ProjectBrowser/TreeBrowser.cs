/*
 * Adapts the databound tree to IBrowser, where a selected node may be a project, a premises or an
 * appliance. Project and premises nodes are expanded into their appliances through the
 * BrowserDataSet behind the leaf level's BindingSource, using that source's current Filter. The
 * two "any appliance selected" answers are cached and recomputed only after the SelectedNodes list
 * changes. Nodes are owner-drawn: selected nodes get a sky-blue background over bounds widened for
 * tagged nodes, and appliance nodes whose row has attachments get state image 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using GarreBex.Util;
using GarreBex.BusinessLayer.License;
using GarreBex.DataboundTreeView;
using GarreBex.BusinessLayer;

namespace GarreBex.ProjectBrowser
{
	public class TreeBrowser : DataboundTreeView.DataboundTreeView, IBrowser
	{
		/// <summary>
		/// Cached results from checkAppliances. They are valid only while hasSelectionChanged is
		/// false.
		/// </summary>
		bool isAnyApplianceSelected = false;
		bool isAnyLicensedApplianceSelected = false;
		/// <summary>
		/// Starts true, so the first query computes the cached values instead of returning the
		/// initial falses.
		/// </summary>
		bool hasSelectionChanged = true;

		Font tagFont = new Font("Helvetica", 8f, FontStyle.Bold);

		public TreeBrowser()
		{
			// Any change to the selection list marks the cached answers stale.
			SelectedNodes.ListChanged += new MCollectionEventHandler(SelectedNodes_ListChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TreeBrowser_MouseDown);

			DrawMode = TreeViewDrawMode.OwnerDrawText;
			this.DrawNode += new DrawTreeNodeEventHandler(TreeBrowser_DrawNode);
		}

		private void TreeBrowser_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DataboundTreeNode node = this.GetNodeAt(e.X, e.Y) as DataboundTreeNode;
			if (node != null)
			{
				// A node is selected only if the click falls inside NodeBounds. For tagged nodes
				// that area is wider than the node's own bounds.
				if (NodeBounds(node).Contains(e.X, e.Y))
				{
					this.SelectedNode = node;
				}
			}
		}

		void TreeBrowser_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			if (e.Bounds.Height == 0 || e.Node == null)
				return;
			if (appliancesTable == null)
				return;

			// The lookup uses the node's Id for every node type, but the row is used only when the
			// node is an appliance.
			BrowserDataSet.AppliancesRow row = appliancesTable.FindByApplianceId((e.Node as DataboundTreeNode).Id);
			if ((e.Node as DataboundTreeNode).NodeType == NodeType.Appliance && row != null && !string.IsNullOrEmpty(row.Attachments))
			{
				e.Node.StateImageIndex = 1;
				(e.Node as DataboundTreeNode).HasAttachments = !string.IsNullOrEmpty(row.Attachments);
			}
			// Selected nodes are painted by hand: a sky-blue fill over NodeBounds, then the text
			// in black at the node's bounds. All other nodes use default drawing.
			if (SelectedNodes.Contains(e.Node as DataboundTreeNode))
			{
				e.Graphics.FillRectangle(Brushes.SkyBlue, NodeBounds(e.Node));
				e.Graphics.DrawString(e.Node.Text, (sender as TreeView).Font, Brushes.Black, e.Bounds.Location);
			}
			else
				e.DrawDefault = true;
		}

		/// <summary>
		/// Only nodes with a non-null Tag are widened, by the node text's width in the bold 8pt tag
		/// font plus 6. For example, a width of 40 gives 46: the bounds move 23 to the right, then
		/// grow 46 on each side, so the left edge ends 23 further left and the right edge 69
		/// further right.
		/// </summary>
		private Rectangle NodeBounds(TreeNode node)
		{
			Rectangle bounds = node.Bounds;
			if (node.Tag != null)
			{
				Graphics g = this.CreateGraphics();
				int tagStringLength = (int)g.MeasureString(node.Text, tagFont).Width + 6;
				bounds.Offset(tagStringLength / 2, 0);
				bounds = Rectangle.Inflate(bounds, +tagStringLength, 0);
				g.Dispose();
			}
			return bounds;
		}

		#region IBrowser Members
		public void FindAndSelectNextResult(string textToSearch)
		{
			this.FindAndSelectNode(textToSearch);
		}

		/// <summary>
		/// Appliance nodes add their own row. Premises and project nodes add the dataset's
		/// appliances for that id under the leaf source's current Filter. License filtering is done
		/// only afterwards, over the whole collection, by LicenseValidator.
		/// </summary>
		public ApplianceRowCollection GetSelectedAppliances(bool onlyLicensed)
		{
			ApplianceRowCollection selectedAppliances = new ApplianceRowCollection();
			foreach (DataboundTreeNode node in SelectedNodes)
			{
				switch (node.NodeType)
				{
					case NodeType.Appliance:
						selectedAppliances.Add(appliancesTable.FindByApplianceId(node.Id));
						break;
					case NodeType.Premises:
						selectedAppliances.AddRange(browserDataSet.GetAppliancesInPremises(node.Id, appliancesBindingSource.Filter));
						break;
					case NodeType.Project:
						selectedAppliances.AddRange(browserDataSet.GetAppliancesInProject(node.Id, appliancesBindingSource.Filter));
						break;
				}
			}
			return onlyLicensed ? LicenseValidator.GetLicensedAppliances(selectedAppliances) : selectedAppliances;
		}

		/// <summary>
		/// Walks only the top-level Nodes collection, so children are reached through their project
		/// or premises expansion, not one by one.
		/// </summary>
		public ApplianceRowCollection GetAllAppliances(bool onlyLicensed)
		{
			ApplianceRowCollection appliances = new ApplianceRowCollection();
			foreach (DataboundTreeNode node in Nodes)
			{
				switch (node.NodeType)
				{
					case NodeType.Appliance:
						appliances.Add(appliancesTable.FindByApplianceId(node.Id));
						break;
					case NodeType.Premises:
						appliances.AddRange(browserDataSet.GetAppliancesInPremises(node.Id, appliancesBindingSource.Filter));
						break;
					case NodeType.Project:
						appliances.AddRange(browserDataSet.GetAppliancesInProject(node.Id, appliancesBindingSource.Filter));
						break;
				}
			}
			return onlyLicensed ? LicenseValidator.GetLicensedAppliances(appliances) : appliances;
		}

		public bool IsAnyApplianceSelected()
		{
			if (hasSelectionChanged)
				checkAppliances();
			return isAnyApplianceSelected;
		}

		public bool IsAnyLicensedApplianceSelected()
		{
			if (hasSelectionChanged)
				checkAppliances();
			return isAnyLicensedApplianceSelected;
		}

		public bool IsAnyElementSelected()
		{
			return this.SelectedNodes.Count > 0;
		}

		public void DeleteSelected()
		{
			this.DeleteNodes();
		}

		public override string ToString()
		{
			return "TreeBrowser";
		}


		public BrowserContextMenuStrip ContextMenuStrip
		{
			get { return base.ContextMenuStrip as BrowserContextMenuStrip; }
			set { base.ContextMenuStrip = value; }
		}

		public bool SelectionInSingleProject
		{
			get
			{
				// The reference project is the top-level node of SelectedNode. Every node in
				// SelectedNodes must share that top-level Id.
				if (this.SelectedNode == null)
					return false;
				int projectId = this.SelectedNode.TopLevelNode.Id;
				foreach (DataboundTreeNode node in SelectedNodes)
				{
					if (node.TopLevelNode.Id != projectId)
						return false;
				}
				return true;
			}
		}

		public bool SingleApplianceSelected
		{
			get { return SelectedLeafLevelNodeCount == 1; }
		}
		#endregion

		#region Private methods
		/// <summary>
		/// An appliance node counts as selected even when its row is not found. It counts as
		/// licensed only if the row exists and IsLicensed is set. Premises and project nodes count
		/// only if they contain at least one appliance that passes the filter. The loop stops early
		/// once both flags are true.
		/// </summary>
		private void checkAppliances()
		{
			isAnyApplianceSelected = false;
			isAnyLicensedApplianceSelected = false;
			ApplianceRowCollection appliances;

			foreach (DataboundTreeNode node in SelectedNodes)
			{
				switch (node.NodeType)
				{
					case NodeType.Appliance:
						BrowserDataSet.AppliancesRow appliance = GetAppliance(node.Id);
						isAnyApplianceSelected = true;
						isAnyLicensedApplianceSelected |= appliance != null && appliance.IsLicensed;
						break;
					case NodeType.Premises:
						appliances = browserDataSet.GetAppliancesInPremises(node.Id, appliancesBindingSource.Filter);
						isAnyApplianceSelected |= appliances.Count > 0;
						isAnyLicensedApplianceSelected |= LicenseValidator.ContainsLicensedAppliance(appliances);
						break;
					case NodeType.Project:
						appliances = browserDataSet.GetAppliancesInProject(node.Id, appliancesBindingSource.Filter);
						isAnyApplianceSelected |= appliances.Count > 0;
						isAnyLicensedApplianceSelected |= LicenseValidator.ContainsLicensedAppliance(appliances);
						break;
				}
				if (isAnyApplianceSelected && isAnyLicensedApplianceSelected)
					break;
			}
			// The flag is cleared only after a full or early-stopped pass, so the cached values
			// match the selection as it was when this ran.
			hasSelectionChanged = false;
		}

		private void SelectedNodes_ListChanged(object sender, MCollectionEventArgs e)
		{
			hasSelectionChanged = true;
		}

		private BrowserDataSet.AppliancesRow GetAppliance(int applianceId)
		{
			return appliancesTable.FindByApplianceId(applianceId);
		}

		/// <summary>
		/// These are null when the leaf level's DataSource is not a BindingSource over a
		/// BrowserDataSet. appliancesTable then returns null, which DrawNode checks before any
		/// lookup.
		/// </summary>
		BrowserDataSet browserDataSet { get { return appliancesBindingSource.DataSource as BrowserDataSet; } }
		BrowserDataSet.AppliancesDataTable appliancesTable { get { if (browserDataSet == null) return null; return browserDataSet.Appliances; } }
		BindingSource appliancesBindingSource { get { return LeafLevel.DataSource as BindingSource; } }
		#endregion
	}
}
