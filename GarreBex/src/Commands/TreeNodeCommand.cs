/*
 * Base for undoable tree-node commands. The constructor sets the browser, node type and a default
 * caption, then calls Prepare and DoNodeCommand, so the action runs when the command is created.
 * ActionNode keeps only the node's id and type and looks the node up on each read. Undo selects
 * that node, runs the subclass undo, then restores the earlier selection; Redo just reruns
 * DoNodeCommand.
 */
using System.Windows.Forms;
using GarreBex.DataboundTreeView;
using GarreBex.ProjectBrowser;
using GarreBex.UndoRedo;
using GarreBex.Main.Properties;

namespace GarreBex.Commands
{
    /// <summary>
    /// Abstract class for tree node manipulation commands.
    /// </summary>
    public abstract class TreeNodeCommand : UndoCommand
    {
        protected TreeBrowser treeBrowser;
        protected NodeType nodeType;
        protected int nodeId;
        protected string nodeCaption;

        /// <summary>
        /// Performs the command and manipulates tree node.
        /// </summary>
        protected abstract void DoNodeCommand();

        protected abstract void UndoNodeCommand();

        protected TreeNodeCommand(TreeBrowser treeBrowser, NodeType nodeType)
        {
            TreeBrowser = treeBrowser;
            this.nodeType = nodeType;
            // Asset, Location and TopLocation get a resource caption; any other type gets null.
            NodeCaption = getCaption(nodeType);

            // Prepare runs first so a subclass can set ActionNode before the first DoNodeCommand;
            // both run before the subclass constructor body.
            Prepare();
            DoNodeCommand();
        }

        public override void Undo()
        {
            NodeCollection currentSelection = GetCurrentSelection();
            // Subclass undo steps act on the selection, so the action node is selected first.
            TreeBrowser.SelectedNode = ActionNode;
            UndoNodeCommand();
            TreeBrowser.SelectedNodes = currentSelection;
        }

        public override void Redo()
        {
            DoNodeCommand();
        }

        /// <summary>
        /// Prepares the node.
        /// </summary>
        protected virtual void Prepare()
        {
        }

        #region Properties

        protected DataboundTreeNode ActionNode
        {
            get { return TreeBrowser.FindNode(this.nodeId, this.nodeType); }
            set
            {
                // Assigning a node also overwrites NodeCaption with that node's current text.
                nodeId = value.Id;
                nodeType = value.NodeType;
                NodeCaption = value.Text;
            }
        }

        protected TreeBrowser TreeBrowser
        {
            get { return this.treeBrowser; }
            set { this.treeBrowser = value; }
        }

        protected string NodeCaption
        {
            get { return nodeCaption; }
            set { nodeCaption = value; }
        }

        #endregion

        private NodeCollection GetCurrentSelection()
        {
            // The selection is copied so the snapshot stays unchanged when Undo changes the
            // selection.
            NodeCollection newCollection = new NodeCollection();

            foreach (DataboundTreeNode node in TreeBrowser.SelectedNodes)
                newCollection.Add(node);

            return newCollection;
        }

        private static string getCaption(NodeType nodeType)
        {
            switch (nodeType)
            {
                case NodeType.Asset:
                    return Res.NewAppliance;
                case NodeType.Location:
                    return Res.NewBuilding;
                case NodeType.TopLocation:
                    return Res.NewProject;
                default:
                    return null;
            }
        }
    }
}
