using System;

namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Provides information about a state change for a step
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The concrete Step, so receivers can read its StepState and find it in StepCollection.
        /// </summary>
        Step step;

        public StateChangedEventArgs(Step step)
        {
            this.Step = step;
        }

        /// <summary>
        /// Gets the step whose state changed
        /// </summary>
        public Step Step
        {
            get { return step; }
            set { step = value; }
        }
    }
}
