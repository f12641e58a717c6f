using GarreBex.BusinessLayer;
using GarreBex.DataboundTreeView;
using GarreBex.ProjectBrowser;
using GarreBex.UndoRedo;
using GarreBex.Util;

namespace GarreBex.Commands
{
    /// <summary>
    /// Add a new building/appliance node in tree browser.
    /// </summary>
    public class AddNodeCommand : TreeNodeCommand
    {
        private NodeType parentType;
        private int parentId = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddNodeCommand"/> class.
        /// </summary>
        /// <param name="treeBrowser">The tree browser to contain the new node.</param>
        /// <param name="nodeType">Type of the node to add.</param>
        public AddNodeCommand(TreeBrowser treeBrowser, NodeType nodeType) : base(treeBrowser, nodeType)
        {
            TreeBrowser.EditNodeLabel();
        }

        protected override void DoNodeCommand()
        {
            // The first run adds under the selected node; later redos find the parent by id and
            // type, because the selection may have changed.
            DataboundTreeNode parent = parentId == -1 ? TreeBrowser.SelectedNode : TreeBrowser.FindNode(parentId, parentType);
            ActionNode = TreeBrowser.AddNode(parent, nodeType, NodeCaption);

            // The parent is remembered after the first add so redo attaches to the same parent
            // whatever is selected then.
            parentId = ActionNode.Parent.Id;
            parentType = ActionNode.Parent.NodeType;
        }

        protected override void UndoNodeCommand()
        {
            // The current text is saved so a redo recreates the node with its latest name, not the
            // default caption.
            NodeCaption = ActionNode.Text;
            TreeBrowser.DeleteNodes();
        }
    }
}
