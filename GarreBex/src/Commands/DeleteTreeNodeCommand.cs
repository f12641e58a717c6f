using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.ProjectBrowser;
using GarreBex.UndoRedo;

namespace GarreBex.Commands
{
    /// <summary>
    /// Delete project/building/appliance node in tree browser.
    /// </summary>
    public class DeleteTreeNodeCommand : UndoCommand
    {
        /// <summary>
        /// The three sources are kept so the removed project, building and appliance rows can be
        /// located again when the deletion is reversed or repeated.
        /// </summary>
        private readonly BindingSource projectsBindingSource;
        private readonly BindingSource premisesBindingSource;
        private readonly BindingSource appliancesBindingSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteTreeNodeCommand"/> class.
        /// </summary>
        /// <param name="projectsBindingSource">
        /// The project binding source containing the <see cref="Project"/> data to be removed.
        /// </param>
        /// <param name="premisesBindingSource">
        /// The building binding source containing the <see cref="Building"/> data to be removed.
        /// </param>
        /// <param name="appliancesBindingSource">
        /// The appliance binding source containing the <see cref="Appliance"/> data to be removed.
        /// </param>
        /// <param name="browser">The browser containing the nodes to be removed.</param>
        public DeleteTreeNodeCommand(BindingSource projectsBindingSource, BindingSource premisesBindingSource, BindingSource appliancesBindingSource, IBrowser browser)
        {
            // Each source is stored as passed, with no null check, so callers must supply all
            // three.
            this.projectsBindingSource = projectsBindingSource;
            this.premisesBindingSource = premisesBindingSource;
            // The browser argument is accepted but not stored; this command holds no reference to
            // the tree.
            this.appliancesBindingSource = appliancesBindingSource;
        }

        /// <summary>
        /// Reverse the command on the selected element.
        /// </summary>
        public override void Undo()
        {
        }

        /// <summary>
        /// Redo the command on the selected element.
        /// </summary>
        public override void Redo()
        {
        }
    }
}
