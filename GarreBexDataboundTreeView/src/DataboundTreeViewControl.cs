using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.DataboundTreeView
{
    /// <summary>
    /// A tree view built from up to three bound levels: top-level rows, node rows (which nest
    /// under each other through ParentIdMember, or sit under their top-level row) and leaf rows
    /// (under the node row named by ParentIdMember). The deepest bound level gives the leaves, so
    /// a tree bound at two levels has top-level nodes and leaves. Rows are added, renamed and
    /// deleted through the tree, and the tree is rebuilt whenever the bound lists change.
    /// </summary>
    public class DataboundTreeView : TreeView, ISupportInitialize
    {
        public delegate void DataboundTreeViewEventHandler(object sender, DataboundTreeViewEventArgs args);

        public event DataboundTreeViewEventHandler NodeAdded;
        /// <summary>
        /// Raised before the selected nodes are deleted; setting Cancel keeps them and their rows.
        /// </summary>
        public event DataboundTreeViewEventHandler NodeDeleting;
        public event DataboundTreeViewEventHandler NodeDeleted;

        private readonly BindingMember topLevel = new BindingMember();
        private readonly BindingMember nodeLevel = new BindingMember();
        private readonly BindingMember leafLevel = new BindingMember();
        private readonly NodeCollection selectedNodes = new NodeCollection();
        private readonly NodeCollection highlightedNodes = new NodeCollection();
        private readonly List<BindingSource> boundSources = new List<BindingSource>();
        private readonly Dictionary<BindingMember, BindingSource> boundLists = new Dictionary<BindingMember, BindingSource>();
        private DataboundTreeNode dropNode;
        private DataboundTreeNode selectionAnchor;
        private int allowedNodeLevelDepth = -1;
        private int maxNodeLabelLength;
        private Color highlightedNodeBackColor = SystemColors.HighlightText;
        private Color highlightedNodeForeColor = SystemColors.Highlight;
        /// <summary>
        /// True until the first UpdateDataBinding and after SuspendDataBinding: list changes are
        /// not followed.
        /// </summary>
        private bool dataBindingSuspended = true;
        private int dataChangeCount;
        private bool building;
        private bool selectingByCode;
        private bool rebuildPending;
        private string foundText;

        public DataboundTreeView()
        {
            this.highlightedNodes.ListChanged += delegate { this.paintNodes(this.Nodes); };
        }

        [Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingMember TopLevel
        {
            get { return this.topLevel; }
        }

        [Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingMember NodeLevel
        {
            get { return this.nodeLevel; }
        }

        [Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingMember LeafLevel
        {
            get { return this.leafLevel; }
        }

        /// <summary>
        /// The node with the focus; with several nodes selected it is the one clicked last.
        /// </summary>
        public new DataboundTreeNode SelectedNode
        {
            get { return base.SelectedNode as DataboundTreeNode; }
            set
            {
                base.SelectedNode = value;

                if (value == null)
                {
                    this.selectedNodes.Clear();
                    this.paintNodes(this.Nodes);
                }
            }
        }

        /// <summary>
        /// All selected nodes (Ctrl+click adds or removes a node, Shift+click selects a range).
        /// Setting it selects the nodes of this tree with the same type and id as the given ones,
        /// so a selection taken before the tree was rebuilt can be put back.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NodeCollection SelectedNodes
        {
            get { return this.selectedNodes; }
            set
            {
                this.setNodes(this.selectedNodes, value);
                this.paintNodes(this.Nodes);
            }
        }

        /// <summary>
        /// Nodes drawn in the highlight colours until they are removed or UnhighlightNodes is called.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NodeCollection HighlightedNodes
        {
            get { return this.highlightedNodes; }
        }

        public Color HighlightedNodeBackColor
        {
            get { return this.highlightedNodeBackColor; }
            set
            {
                this.highlightedNodeBackColor = value;
                this.paintNodes(this.Nodes);
            }
        }

        public Color HighlightedNodeForeColor
        {
            get { return this.highlightedNodeForeColor; }
            set
            {
                this.highlightedNodeForeColor = value;
                this.paintNodes(this.Nodes);
            }
        }

        /// <summary>
        /// The node the dragged nodes are being dropped on, or null where a drop is not allowed.
        /// </summary>
        [Browsable(false)]
        public DataboundTreeNode DropNode
        {
            get { return this.dropNode; }
            set { this.dropNode = value; }
        }

        /// <summary>
        /// The deepest node level (0 for top-level nodes) that takes dropped nodes; leaves take
        /// none, and -1 allows no drop at all.
        /// </summary>
        [DefaultValue(-1)]
        public int AllowedNodeLevelDepth
        {
            get { return this.allowedNodeLevelDepth; }
            set { this.allowedNodeLevelDepth = value; }
        }

        /// <summary>
        /// Edited and renamed labels are cut to this length; 0 sets no limit.
        /// </summary>
        [DefaultValue(0)]
        public int MaxNodeLabelLength
        {
            get { return this.maxNodeLabelLength; }
            set { this.maxNodeLabelLength = value; }
        }

        [Browsable(false)]
        public int SelectedNodeLevelNodeCount
        {
            get { return this.countSelectedNodes(this.nodeLevel); }
        }

        [Browsable(false)]
        public int SelectedLeafLevelNodeCount
        {
            get { return this.countSelectedNodes(this.leafLevel); }
        }

        #region Binding

        /// <summary>
        /// Binds the three levels in the current binding context, follows their list changes from
        /// now on and rebuilds the nodes, keeping expanded and selected nodes.
        /// </summary>
        public void UpdateDataBinding()
        {
            foreach (BindingSource source in this.boundSources)
            {
                source.ListChanged -= this.dataSource_ListChanged;
            }

            this.boundSources.Clear();

            foreach (BindingMember level in new BindingMember[] { this.topLevel, this.nodeLevel, this.leafLevel })
            {
                level.CreatePropertyDescriptors(this.BindingContext);

                this.boundLists[level] = level.DataSource;

                if (level.DataSource != null)
                {
                    level.DataSource.ListChanged += this.dataSource_ListChanged;
                    this.boundSources.Add(level.DataSource);
                }
            }

            this.dataBindingSuspended = false;
            this.buildNodes();
        }

        /// <summary>
        /// Stops following the bound lists until the next UpdateDataBinding; the nodes stay as they are.
        /// </summary>
        public void SuspendDataBinding()
        {
            this.dataBindingSuspended = true;
        }

        /// <summary>
        /// Holds the nodes as they are while rows change; the last EndDataChange rebuilds them once.
        /// </summary>
        public void BeginDataChange()
        {
            this.dataChangeCount++;
        }

        public void EndDataChange()
        {
            this.dataChangeCount--;

            if ((this.dataChangeCount == 0) && !this.dataBindingSuspended)
            {
                this.buildNodes();
            }
        }

        public void BeginInit()
        {
            this.BeginDataChange();
        }

        public void EndInit()
        {
            this.EndDataChange();
        }

        private BindingMember getBindingMember(NodeType nodeType)
        {
            switch (nodeType)
            {
                case NodeType.TopLevel:
                    return this.topLevel;
                case NodeType.Node:
                    return this.nodeLevel;
                default:
                    return (this.boundList(this.leafLevel) != null) ? this.leafLevel : this.nodeLevel;
            }
        }

        private NodeType getNodeType(BindingMember level)
        {
            if (level == this.topLevel)
            {
                return NodeType.TopLevel;
            }

            return ((level == this.leafLevel) || (this.boundList(this.leafLevel) == null)) ? NodeType.Leaf : NodeType.Node;
        }

        /// <summary>
        /// The list a level was bound to by UpdateDataBinding, null when it never was. The tree keeps
        /// working on it when the level's DataSource is set to null afterwards, as the designer code
        /// of a derived form does.
        /// </summary>
        private BindingSource boundList(BindingMember level)
        {
            BindingSource list;
            return this.boundLists.TryGetValue(level, out list) ? list : null;
        }

        /// <summary>
        /// A changed row whose node keeps its id and parent only renames that node; any other
        /// change rebuilds the tree once the current message is handled, so that many changes in
        /// a row (a fill, or rows added by another thread) give one rebuild.
        /// </summary>
        private void dataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (this.dataBindingSuspended || (this.dataChangeCount > 0) || this.building)
            {
                return;
            }

            BindingMember level = (sender == this.boundList(this.topLevel)) ? this.topLevel :
                                  (sender == this.boundList(this.nodeLevel)) ? this.nodeLevel :
                                  (sender == this.boundList(this.leafLevel)) ? this.leafLevel : null;
            // A list no longer bound to a level changes no node.
            PropertyDescriptors descriptors = (level == null) ? null : level.PropertyDescriptors;

            if ((descriptors == null) || descriptors.IsBindingSuspended)
            {
                return;
            }

            if ((e.ListChangedType == ListChangedType.ItemChanged) && !this.InvokeRequired)
            {
                DataboundTreeNode node = this.findNodeAt(this.Nodes, level, e.NewIndex);

                if ((node != null) && (node.Id == descriptors.GetId(e.NewIndex)) && this.isPlaced(node, descriptors, e.NewIndex))
                {
                    node.Text = descriptors.GetName(e.NewIndex);
                    return;
                }
            }

            if (!this.IsHandleCreated)
            {
                this.buildNodes();
            }
            else if (!this.rebuildPending)
            {
                this.rebuildPending = true;
                this.BeginInvoke(new MethodInvoker(this.pendingRebuild));
            }
        }

        private void pendingRebuild()
        {
            this.rebuildPending = false;

            if (!this.dataBindingSuspended && (this.dataChangeCount == 0))
            {
                this.buildNodes();
            }
        }

        /// <summary>
        /// Builds every node from the bound rows, then puts back the expanded, selected and
        /// highlighted nodes by type and id.
        /// </summary>
        private void buildNodes()
        {
            NodeStateCollection states = this.GetNodeStates();
            DataboundTreeNode focusedNode = this.SelectedNode;
            Dictionary<int, DataboundTreeNode> topNodes = new Dictionary<int, DataboundTreeNode>();
            Dictionary<int, DataboundTreeNode> innerNodes = new Dictionary<int, DataboundTreeNode>();

            this.building = true;
            this.BeginUpdate();
            try
            {
                this.Nodes.Clear();

                if (this.boundList(this.topLevel) != null)
                {
                    PropertyDescriptors descriptors = this.topLevel.PropertyDescriptors;

                    for (int position = 0; position < descriptors.CurrencyManager.Count; position++)
                    {
                        int? id = descriptors.GetId(position);

                        if (id.HasValue)
                        {
                            DataboundTreeNode node = new DataboundTreeNode(descriptors.GetName(position), id.Value,
                                                                           position, null, NodeType.TopLevel);
                            topNodes[id.Value] = node;
                            this.Nodes.Add(node);
                        }
                    }
                }

                // Node rows are all made before any is placed, so a row can name a parent row
                // further down the list.
                this.addNodes(this.nodeLevel, topNodes, innerNodes, innerNodes);
                this.addNodes(this.leafLevel, topNodes, innerNodes, null);

                this.SetNodeStates(states);
                this.setNodes(this.selectedNodes, this.selectedNodes);
                this.setNodes(this.highlightedNodes, this.highlightedNodes);

                focusedNode = (focusedNode == null) ? null : this.FindNode(focusedNode.Id, focusedNode.NodeType);
                base.SelectedNode = focusedNode ?? ((this.selectedNodes.Count > 0) ? this.selectedNodes[0] : null);
            }
            finally
            {
                this.EndUpdate();
                this.building = false;
            }

            this.paintNodes(this.Nodes);

            if (this.SelectedNode != null)
            {
                this.setCurrentRows(this.SelectedNode);
            }
        }

        private void addNodes(BindingMember level, Dictionary<int, DataboundTreeNode> topNodes,
                              Dictionary<int, DataboundTreeNode> innerNodes, Dictionary<int, DataboundTreeNode> madeNodes)
        {
            if (this.boundList(level) == null)
            {
                return;
            }

            PropertyDescriptors descriptors = level.PropertyDescriptors;
            NodeType nodeType = this.getNodeType(level);
            List<DataboundTreeNode> nodes = new List<DataboundTreeNode>();

            for (int position = 0; position < descriptors.CurrencyManager.Count; position++)
            {
                int? id = descriptors.GetId(position);

                if (id.HasValue)
                {
                    DataboundTreeNode topNode = this.findParent(null, descriptors.GetTopLevelId(position), topNodes, innerNodes);
                    DataboundTreeNode node = new DataboundTreeNode(descriptors.GetName(position), id.Value,
                                                                   position, topNode, nodeType);
                    nodes.Add(node);

                    if (madeNodes != null)
                    {
                        madeNodes[id.Value] = node;
                    }
                }
            }

            // A row whose parent is not shown (filtered out, or not bound) gets no node.
            foreach (DataboundTreeNode node in nodes)
            {
                DataboundTreeNode parent = this.findParent(descriptors.GetParentId(node.Position),
                                                           descriptors.GetTopLevelId(node.Position), topNodes, innerNodes);

                if (parent != null)
                {
                    parent.Nodes.Add(node);

                    // Leaf rows name no top-level row; they share their parent's.
                    if (node.TopLevelNode == node)
                    {
                        node.TopLevelNode = parent.TopLevelNode;
                    }
                }
            }
        }

        private DataboundTreeNode findParent(int? parentId, int? topLevelId, Dictionary<int, DataboundTreeNode> topNodes,
                                             Dictionary<int, DataboundTreeNode> innerNodes)
        {
            DataboundTreeNode parent = null;

            if (parentId.HasValue)
            {
                innerNodes.TryGetValue(parentId.Value, out parent);
            }
            else if (topLevelId.HasValue)
            {
                topNodes.TryGetValue(topLevelId.Value, out parent);
            }

            return parent;
        }

        /// <summary>
        /// True when the node sits under the parent its row names now.
        /// </summary>
        private bool isPlaced(DataboundTreeNode node, PropertyDescriptors descriptors, int position)
        {
            int? parentId = descriptors.GetParentId(position);
            int? topLevelId = descriptors.GetTopLevelId(position);
            DataboundTreeNode parent = node.Parent;

            if (parentId.HasValue)
            {
                return (parent != null) && (parent.NodeType != NodeType.TopLevel) && (parent.Id == parentId.Value);
            }

            if (topLevelId.HasValue)
            {
                return (parent != null) && (parent.NodeType == NodeType.TopLevel) && (parent.Id == topLevelId.Value);
            }

            return parent == null;
        }

        private DataboundTreeNode findNodeAt(TreeNodeCollection nodes, BindingMember level, int position)
        {
            foreach (DataboundTreeNode node in nodes)
            {
                if ((node.Position == position) && (this.getBindingMember(node.NodeType) == level))
                {
                    return node;
                }

                DataboundTreeNode found = this.findNodeAt(node.Nodes, level, position);

                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        #endregion

        #region Nodes and rows

        public DataboundTreeNode FindNode(int id, NodeType nodeType)
        {
            return this.findNode(this.Nodes, id, nodeType);
        }

        private DataboundTreeNode findNode(TreeNodeCollection nodes, int id, NodeType nodeType)
        {
            foreach (DataboundTreeNode node in nodes)
            {
                if ((node.Id == id) && (node.NodeType == nodeType))
                {
                    return node;
                }

                DataboundTreeNode found = this.findNode(node.Nodes, id, nodeType);

                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Selects the next node, round to the first, whose text holds the given text in any case:
        /// after the selected one when the text is the one searched last, else from it on.
        /// </summary>
        public void FindAndSelectNode(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            List<DataboundTreeNode> nodes = new List<DataboundTreeNode>();
            this.addAllNodes(nodes, this.Nodes);
            int start = Math.Max(0, nodes.IndexOf(this.SelectedNode) + ((text == this.foundText) ? 1 : 0));
            this.foundText = text;

            for (int i = 0; i < nodes.Count; i++)
            {
                DataboundTreeNode node = nodes[(start + i) % nodes.Count];

                if (node.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    this.selectNode(node);
                    return;
                }
            }
        }

        public DataboundTreeNode AddTopLevelNode(string text)
        {
            return this.AddNode(null, NodeType.TopLevel, text);
        }

        /// <summary>
        /// Adds a row for the node type under the parent node (its top-level id, and its id as
        /// parent id unless the parent is a top-level node), selects the new node and raises
        /// NodeAdded.
        /// </summary>
        public DataboundTreeNode AddNode(DataboundTreeNode parent, NodeType nodeType, string text)
        {
            BindingMember level = this.getBindingMember(nodeType);
            PropertyDescriptors descriptors = level.PropertyDescriptors;
            int id;

            nodeType = this.getNodeType(level);
            this.BeginDataChange();
            try
            {
                object row = this.boundList(level).AddNew();
                int position = descriptors.CurrencyManager.List.IndexOf(row);
                descriptors.SetName(position, text);

                if (parent != null)
                {
                    descriptors.SetTopLevelId(position, parent.TopLevelNode.Id);

                    if (parent.NodeType != NodeType.TopLevel)
                    {
                        descriptors.SetParentId(position, parent.Id);
                    }
                }

                id = descriptors.GetId(position).Value;
                ((IEditableObject)row).EndEdit();
            }
            finally
            {
                this.EndDataChange();
            }

            DataboundTreeNode node = this.FindNode(id, nodeType);
            this.selectNode(node);
            this.OnNodeAdded(new DataboundTreeViewEventArgs(node));

            return this.FindNode(id, nodeType);
        }

        /// <summary>
        /// Deletes the rows of the selected nodes unless a NodeDeleting handler cancels; rows
        /// under them go as the data's relations delete them.
        /// </summary>
        public void DeleteNodes()
        {
            NodeCollection nodes = new NodeCollection();

            foreach (DataboundTreeNode node in this.selectedNodes)
            {
                nodes.Add(node);
            }

            DataboundTreeViewEventArgs args = new DataboundTreeViewEventArgs(nodes);
            this.OnNodeDeleting(args);

            if (args.Cancel)
            {
                return;
            }

            this.BeginDataChange();
            try
            {
                // The rows are taken first, since each delete moves the positions after it. A row
                // already deleted with its parent row is no longer in its list.
                List<KeyValuePair<System.Collections.IList, object>> rows = new List<KeyValuePair<System.Collections.IList, object>>();

                foreach (DataboundTreeNode node in nodes)
                {
                    System.Collections.IList list = this.getBindingMember(node.NodeType).PropertyDescriptors.CurrencyManager.List;
                    rows.Add(new KeyValuePair<System.Collections.IList, object>(list, list[node.Position]));
                }

                foreach (KeyValuePair<System.Collections.IList, object> row in rows)
                {
                    int index = row.Key.IndexOf(row.Value);

                    if (index >= 0)
                    {
                        row.Key.RemoveAt(index);
                    }
                }
            }
            finally
            {
                this.EndDataChange();
            }

            this.OnNodeDeleted(args);
        }

        /// <summary>
        /// Starts editing the label of the selected node; the edited text goes to its row.
        /// </summary>
        public void EditNodeLabel()
        {
            if (this.SelectedNode != null)
            {
                this.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Gives the node and its row the text, cut to MaxNodeLabelLength.
        /// </summary>
        public void RenameNode(DataboundTreeNode node, string text)
        {
            PropertyDescriptors descriptors = this.getBindingMember(node.NodeType).PropertyDescriptors;

            if ((this.maxNodeLabelLength > 0) && (text.Length > this.maxNodeLabelLength))
            {
                text = text.Substring(0, this.maxNodeLabelLength);
            }

            node.Text = text;
            descriptors.SetName(node.Position, text);
            descriptors.CurrencyManager.EndCurrentEdit();
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            DataboundTreeNode node = e.Node as DataboundTreeNode;

            // A null label is an edit left without a change.
            if (e.CancelEdit || (e.Label == null) || (node == null))
            {
                return;
            }

            this.RenameNode(node, e.Label);
            // The tree keeps the text RenameNode gave, not a longer label.
            e.CancelEdit = (node.Text != e.Label);
        }

        protected virtual void OnNodeAdded(DataboundTreeViewEventArgs args)
        {
            if (this.NodeAdded != null)
            {
                this.NodeAdded(this, args);
            }
        }

        protected virtual void OnNodeDeleting(DataboundTreeViewEventArgs args)
        {
            if (this.NodeDeleting != null)
            {
                this.NodeDeleting(this, args);
            }
        }

        protected virtual void OnNodeDeleted(DataboundTreeViewEventArgs args)
        {
            if (this.NodeDeleted != null)
            {
                this.NodeDeleted(this, args);
            }
        }

        #endregion

        #region Node states

        public NodeStateCollection GetNodeStates()
        {
            NodeStateCollection states = new NodeStateCollection();
            List<DataboundTreeNode> nodes = new List<DataboundTreeNode>();
            this.addAllNodes(nodes, this.Nodes);

            foreach (DataboundTreeNode node in nodes)
            {
                states.Add(new NodeState(node));
            }

            return states;
        }

        /// <summary>
        /// Expands or collapses each node that has a state of its type and id; null changes nothing.
        /// </summary>
        public void SetNodeStates(NodeStateCollection states)
        {
            if (states == null)
            {
                return;
            }

            // The first state of a type and id counts, as in NodeStateCollection.Merge.
            Dictionary<KeyValuePair<NodeType, int>, bool> expanded = new Dictionary<KeyValuePair<NodeType, int>, bool>();
            List<DataboundTreeNode> nodes = new List<DataboundTreeNode>();
            this.addAllNodes(nodes, this.Nodes);

            foreach (NodeState state in states)
            {
                KeyValuePair<NodeType, int> key = new KeyValuePair<NodeType, int>(state.NodeType, state.NodeId);

                if (!expanded.ContainsKey(key))
                {
                    expanded.Add(key, state.IsExpanded);
                }
            }

            foreach (DataboundTreeNode node in nodes)
            {
                bool isExpanded;

                if (expanded.TryGetValue(new KeyValuePair<NodeType, int>(node.NodeType, node.Id), out isExpanded) &&
                    (isExpanded != node.IsExpanded))
                {
                    if (isExpanded)
                    {
                        node.Expand();
                    }
                    else
                    {
                        node.Collapse();
                    }
                }
            }
        }

        private void addAllNodes(List<DataboundTreeNode> list, TreeNodeCollection nodes)
        {
            foreach (DataboundTreeNode node in nodes)
            {
                list.Add(node);
                this.addAllNodes(list, node.Nodes);
            }
        }

        #endregion

        #region Selection

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // A rebuild selects the same row again; it is no selection by the user. Mono selects
            // on mouse up the node that the mouse down already selected: not again (Ctrl+click
            // would take it out of the selection).
            if (!this.building)
            {
                e.Cancel |= e.Node == base.SelectedNode;
                base.OnBeforeSelect(e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Mono raises no select events for a click on the tree's own selected node (it begins
            // the label edit): for a Ctrl+click the tree lets go of that node first, so the click
            // selects it as any other and takes it out of the selection.
            if (((Control.ModifierKeys & Keys.Control) == Keys.Control) && (e.Button == MouseButtons.Left) &&
                (base.SelectedNode != null) && base.SelectedNode.Bounds.Contains(e.Location))
            {
                base.SelectedNode = null;
            }

            base.OnMouseDown(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            if (this.building)
            {
                return;
            }

            DataboundTreeNode node = e.Node as DataboundTreeNode;
            Keys keys = this.selectingByCode ? Keys.None : Control.ModifierKeys;

            if ((node != null) && ((keys & Keys.Control) == Keys.Control))
            {
                if (!this.selectedNodes.Remove(node))
                {
                    this.selectedNodes.Add(node);
                }
                else
                {
                    // The tree's own selected node and the current rows go to the node selected
                    // last of those left, set as a rebuild sets it (no selection by the user).
                    node = (this.selectedNodes.Count > 0) ? this.selectedNodes[this.selectedNodes.Count - 1] : null;
                    this.building = true;
                    base.SelectedNode = node;
                    this.building = false;
                    e = new TreeViewEventArgs(node, e.Action);
                }

                this.selectionAnchor = node;
                this.paintNodes(this.Nodes);
                this.setCurrentRows(node);
            }
            else if ((node != null) && ((keys & Keys.Shift) == Keys.Shift) &&
                     (this.selectionAnchor != null) && (this.selectionAnchor.TreeView == this))
            {
                this.selectRange(this.selectionAnchor, node);
                this.setCurrentRows(node);
            }
            else
            {
                this.setSelection(node);
            }

            base.OnAfterSelect(e);
        }

        public void UnhighlightNodes()
        {
            this.highlightedNodes.Clear();
        }

        /// <summary>
        /// Selects only this node, by code: keys held down do not add it to the selection.
        /// </summary>
        private void selectNode(DataboundTreeNode node)
        {
            this.selectingByCode = true;
            try
            {
                // The tree raises no select events for the node it already has.
                if (base.SelectedNode == node)
                {
                    this.setSelection(node);
                }
                else
                {
                    base.SelectedNode = node;
                }
            }
            finally
            {
                this.selectingByCode = false;
            }

            if (node != null)
            {
                node.EnsureVisible();
            }
        }

        private void setSelection(DataboundTreeNode node)
        {
            this.selectedNodes.Clear();

            if (node != null)
            {
                this.selectedNodes.Add(node);
                this.setCurrentRows(node);
            }

            this.selectionAnchor = node;
            this.paintNodes(this.Nodes);
        }

        private void selectRange(DataboundTreeNode from, DataboundTreeNode to)
        {
            List<DataboundTreeNode> range = this.visibleRange(from, to) ?? this.visibleRange(to, from);

            this.selectedNodes.Clear();

            foreach (DataboundTreeNode node in range ?? new List<DataboundTreeNode> { to })
            {
                this.selectedNodes.Add(node);
            }

            this.paintNodes(this.Nodes);
        }

        private List<DataboundTreeNode> visibleRange(DataboundTreeNode from, DataboundTreeNode to)
        {
            List<DataboundTreeNode> range = new List<DataboundTreeNode>();

            for (DataboundTreeNode node = from; node != null; node = node.NextVisibleNode)
            {
                range.Add(node);

                if (node == to)
                {
                    return range;
                }
            }

            return null;
        }

        /// <summary>
        /// Makes the node's row, and the rows of the nodes above it, the current rows of their
        /// levels; going from the top down, a level ends at the lowest such node.
        /// </summary>
        private void setCurrentRows(DataboundTreeNode node)
        {
            List<DataboundTreeNode> path = new List<DataboundTreeNode>();

            for (DataboundTreeNode item = node; item != null; item = item.Parent)
            {
                path.Insert(0, item);
            }

            foreach (DataboundTreeNode item in path)
            {
                this.getBindingMember(item.NodeType).PropertyDescriptors.SetCurrencyManagerPosition(item.Position);
            }
        }

        /// <summary>
        /// Fills the destination with this tree's nodes of the same type and id as the source nodes.
        /// </summary>
        private void setNodes(NodeCollection destination, NodeCollection source)
        {
            List<DataboundTreeNode> nodes = new List<DataboundTreeNode>();

            foreach (DataboundTreeNode node in source)
            {
                DataboundTreeNode found = this.FindNode(node.Id, node.NodeType);

                if ((found != null) && !nodes.Contains(found))
                {
                    nodes.Add(found);
                }
            }

            destination.Clear();

            foreach (DataboundTreeNode node in nodes)
            {
                destination.Add(node);
            }
        }

        private int countSelectedNodes(BindingMember level)
        {
            int count = 0;

            foreach (DataboundTreeNode node in this.selectedNodes)
            {
                if (this.getBindingMember(node.NodeType) == level)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Selected nodes get the system highlight colours, highlighted ones the highlight colours
        /// set here, all others the tree's own.
        /// </summary>
        private void paintNodes(TreeNodeCollection nodes)
        {
            foreach (DataboundTreeNode node in nodes)
            {
                bool selected = this.selectedNodes.Contains(node);
                bool highlighted = !selected && this.highlightedNodes.Contains(node);
                Color backColor = selected ? SystemColors.Highlight : (highlighted ? this.highlightedNodeBackColor : Color.Empty);
                Color foreColor = selected ? SystemColors.HighlightText : (highlighted ? this.highlightedNodeForeColor : Color.Empty);

                if (node.BackColor != backColor)
                {
                    node.BackColor = backColor;
                }

                if (node.ForeColor != foreColor)
                {
                    node.ForeColor = foreColor;
                }

                this.paintNodes(node.Nodes);
            }
        }

        #endregion

        #region Drag and drop

        /// <summary>
        /// Dragging carries the dragged node; the drop handlers move the rows of all selected
        /// nodes, so a node dragged from outside the selection is selected first.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);

            if (this.AllowDrop)
            {
                if (!this.selectedNodes.Contains(e.Item as DataboundTreeNode))
                {
                    this.SelectedNode = e.Item as DataboundTreeNode;
                }

                this.DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            this.setDropNode(e);
            base.OnDragEnter(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            this.setDropNode(e);
            base.OnDragOver(e);
        }

        /// <summary>
        /// DropNode is the node under the drop point while DragDrop handlers move the rows; the
        /// tree is rebuilt once they are done.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            this.setDropNode(e);
            this.BeginDataChange();
            try
            {
                base.OnDragDrop(e);
            }
            finally
            {
                this.EndDataChange();
            }
        }

        /// <summary>
        /// A node takes the drop if it is no leaf, not selected itself and no deeper than
        /// AllowedNodeLevelDepth.
        /// </summary>
        private void setDropNode(DragEventArgs e)
        {
            DataboundTreeNode node = this.GetNodeAt(this.PointToClient(new Point(e.X, e.Y))) as DataboundTreeNode;
            bool allowed = (node != null) && e.Data.GetDataPresent(typeof(DataboundTreeNode)) &&
                           (node.NodeType != NodeType.Leaf) && (node.Level <= this.allowedNodeLevelDepth) &&
                           !this.selectedNodes.Contains(node);

            this.DropNode = allowed ? node : null;
            e.Effect = allowed ? DragDropEffects.Move : DragDropEffects.None;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (BindingSource source in this.boundSources)
                {
                    source.ListChanged -= this.dataSource_ListChanged;
                }

                this.boundSources.Clear();
            }

            base.Dispose(disposing);
        }
    }
}
