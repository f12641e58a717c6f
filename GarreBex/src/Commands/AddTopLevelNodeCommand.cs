using GarreBex.DataboundTreeView;
using GarreBex.ProjectBrowser;

namespace GarreBex.Commands
{
    /// <summary>
    /// Add a top level node (new project) in tree browser.
    /// </summary>
    public class AddTopLevelNodeCommand : TreeNodeCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddTopLevelNodeCommand"/> class.
        /// </summary>
        /// <param name="treeBrowser">The tree browser to contain the new node.</param>
        public AddTopLevelNodeCommand(TreeBrowser treeBrowser) : base(treeBrowser, NodeType.TopLocation)
        {
            // Label editing starts right after the node is added so the user can type the project
            // name at once.
            TreeBrowser.EditNodeLabel();
        }

        protected override void DoNodeCommand()
        {
            ActionNode = TreeBrowser.AddTopLevelNode(NodeCaption);
        }

        protected override void UndoNodeCommand()
        {
            // The caption is saved before deletion so a redo restores any name given since the
            // node was added.
            NodeCaption = ActionNode.Text;
            TreeBrowser.DeleteNodes();
        }
    }
}
