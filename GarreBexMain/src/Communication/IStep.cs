using System;

namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Interface to support a step in a ListStepSequence
    /// </summary>
    public interface IStep
    {
        /// <summary>
        /// Event raised when the step is executed
        /// Event can be used for progress indication
        /// </summary>
        event StateChangedEventHandler StateChanged;

        /// <summary>
        /// Text describing the step
        /// </summary>
        string Description
        { get; set; }

        /// <summary>
        /// Condition under which this step is executed with respect to the sequence state.
        /// </summary>
        ExecuteCondition ExecuteCondition
        { get; set; }

        /// <summary>
        /// Delegate which will do the work - just assign the proper method to this delegate
        /// </summary>
        DoWorkDelegate DoWork
        { get; set; }

        /// <summary>
        /// The step action type, if it is a background or foreground action
        /// </summary>
        StepActionType StepActionType
        { get; set; }

        /// <summary>
        /// State of the step, may be skipped, finished, in progress etc.
        /// </summary>
        StepState StepState
        { get; set; }

        /// <summary>
        /// True if step canceling was requested. 
        /// </summary>
        bool CancelPending
        { get; set; }
        
        /// <summary>
        /// True if step will be performed.
        /// </summary>
        bool Enabled
        { get; set; }

        /// <summary>
        /// Returns the amount of time expected to elapse before the step is complete.
        /// Property is used for progress bar based on elapsed time.
        /// </summary>
        TimeSpan RemainingTime
        {
            // Estimated time left for the step, used by progress bars that advance with elapsed
            // time rather than item count.
            get;
        }

        /// <summary>
        /// Executes the step
        /// </summary>
        void Execute();

        /// <summary>
        /// Cancels the step
        /// </summary>
        void Cancel();

        /// <summary>
        /// Sets the state to Clear
        /// </summary>
        void Clear();
    }
}
