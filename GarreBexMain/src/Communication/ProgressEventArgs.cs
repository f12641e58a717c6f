/*
 * Carries one progress report for a step, raised through a sequence's Progress event: the number
 * of items done, the total and a three-state status, all stored as given.
 */
using System;

namespace GarreBex.Main.Communication
{
    public class ProgressEventArgs : EventArgs
    {
        int progressCounter;
        int total;
        ThreeStateStatus status;
        IStep step;

        /// <summary>
        /// Nothing ties Counter to Total, so a counter above the total is stored unchanged.
        /// </summary>
        public ProgressEventArgs(IStep step, int progressCounter, int total, ThreeStateStatus status)
        {
            Counter = progressCounter;
            Total = total;
            Status = status;
            Step = step;
        }

        public int Total
        {
            get { return total; }
            set { total = value; }
        }

        public int Counter
        {
            get { return progressCounter; }
            set { progressCounter = value; }
        }

        public ThreeStateStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public IStep Step
        {
            get { return step; }
            set { step = value; }
        }
    }
}
