using System;

namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Type of the action to be executed by event handler
    /// </summary>
    public enum StepActionType
    {
        /// <summary>
        /// Most steps use this type; it reports a single item.
        /// </summary>
        SingleAction,       //default action type - simple action with single item
        /// <summary>
        /// Item progress is reported through ItemCount and progress events.
        /// </summary>
        MultiItemAction,    //action with multiple items (may be information about progress)
        /// <summary>
        /// Runs without being shown to the user; in this file it is added with no description.
        /// </summary>
        BackgroundAction,   //action doesn't need display to the user
        /// <summary>
        /// Name the step control of the program (GarreBex's StepControl) uses for the steps with item
        /// progress: counters, progress bar and elapsed time.
        /// </summary>
        Automatic = MultiItemAction
    }
}
