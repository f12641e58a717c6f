using GarreBex.ProjectBrowser;

namespace GarreBex.Commands
{
    /// <summary>
    /// Rename project/building/appliance node in tree browser.
    /// </summary>
    public class RenameNodeCommand : TreeNodeCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameNodeCommand"/> class.
        /// </summary>
        /// <param name="treeBrowser">The tree browser containing the node.</param>
        public RenameNodeCommand(TreeBrowser treeBrowser) : base(treeBrowser, treeBrowser.SelectedNode.NodeType)
        {
        }

        /// <summary>
        /// Whether the edited text has already been taken from the selection.
        /// </summary>
        private bool bEditedTextTaken;

        /// <summary>
        /// Prepares the node.
        /// </summary>
        protected override void Prepare()
        {
            // The node is recorded before label editing starts, so its original caption is held in
            // NodeCaption.
            ActionNode = TreeBrowser.SelectedNode;
            TreeBrowser.EditNodeLabel();
        }

        /// <summary>
        /// Performs the command and manipulates tree node.
        /// </summary>
        protected override void DoNodeCommand()
        {
            // The edited text read from the selection becomes the value to apply; on redo the
            // caption stored by the previous swap is applied instead.
            if (!bEditedTextTaken)
            {
                NodeCaption = treeBrowser.SelectedNode.Text;
                bEditedTextTaken = true;
            }
            RenameNode();
        }

        /// <summary>
        /// Undoes the node command.
        /// </summary>
        protected override void UndoNodeCommand()
        {
            RenameNode();
        }

        /// <summary>
        /// Performs the node rename task.
        /// </summary>
        private void RenameNode()
        {
            // The current and stored captions are swapped, so the same call serves undo and redo;
            // for example "A" renamed to "B" stores "A", and undo stores "B".
            string csTmpString = ActionNode.Text;
            TreeBrowser.RenameNode(ActionNode, NodeCaption);
            NodeCaption = csTmpString;
        }
    }
}
