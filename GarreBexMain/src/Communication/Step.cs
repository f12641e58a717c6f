/*
 * Wraps one unit of work as a delegate with a description and runs it, turning its returned value
 * or any exception into a StepState. Every real state change raises StateChanged. Cancel only sets
 * a flag, which the work delegate can read through CancelPending. For multi-item steps, setting
 * ItemCount and then calling AddExecutionTime once per item builds a short timing history, and
 * RemainingTime turns that history into an estimate of the time left.
 */
using System;
using System.Collections.Generic;

namespace GarreBex.Main.Communication
{
    [Serializable]
    public class Step : IStep
    {
        string description;
        StepActionType stepActionType;
        StepState stepState = StepState.Clear;
        bool cancelPending = false;
        DoWorkDelegate doWork;
        int itemCount = 0;
        int currentItemNumber;
        private bool enabled = true;
        List<TimeSpan> itemExecutionTimeList = new List<TimeSpan>();
        /// <summary>
        /// MinValue marks that no start time has been taken yet; the next AddExecutionTime call
        /// then only records the time.
        /// </summary>
        private DateTime previousDateTime = DateTime.MinValue;

        private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        
        public event StateChangedEventHandler StateChanged;

        public Step(DoWorkDelegate doWork, string description)
            : this(doWork, description, StepActionType.SingleAction) { }

        public Step(DoWorkDelegate doWork, string description, StepActionType stepActionType)
        {
            Description = description;
            StepActionType = stepActionType;
            DoWork = doWork;
        }

        public void Execute()
        {
            // A step without a delegate does nothing: it keeps its current state and raises no
            // event.
            if (DoWork != null)
            {
                StepState = StepState.InProgress;
                cancelPending = false;
                try
                {
                    // The delegate may set this step's state itself and return it; the setter then
                    // sees no change and raises no second event.
                    StepState = DoWork(this);
                }
                catch (Exception ex)
                {
                    // Any exception counts as a failed step instead of reaching the caller's loop.
                    logger.ErrorException("Step execution failed.", ex);
                    StepState = StepState.FinishedFailed;
                }
            }
        }

        public void Cancel()
        {
            cancelPending = true;
        }

        public void Clear()
        {
            cancelPending = false;
            StepState = StepState.Clear;
        }

        public DoWorkDelegate DoWork
        {
            get { return doWork; }
            set { doWork = value; }
        }

        public StepActionType StepActionType
        {
            get { return stepActionType; }
            set { stepActionType = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        ExecuteCondition executeCondition = ExecuteCondition.SequenceSuccessful;
        public ExecuteCondition ExecuteCondition
        {
            get { return executeCondition; }
            set { executeCondition = value; }
        }

        public StepState StepState
        {
            get
            {
                return stepState;
            }
            set
            {
                // Events fire only on a real change, so assigning the same state twice notifies
                // once.
                if (stepState != value)
                {
                    stepState = value;
                    OnStateChanged();
                }
            }
        }

        public bool CancelPending
        {
            get { return cancelPending; }
            set { cancelPending = value; }
        }


        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Execution history is used to do guessing.
        /// </summary>
        public TimeSpan RemainingTime
        {
            get
            {
                TimeSpan time = TimeSpan.Zero;
                // Averages the kept durations and multiplies by the items left. With ItemCount 10,
                // currentItemNumber 4 and kept times of 2, 3 and 4 seconds, the average is 3
                // seconds and the result is 6 × 3 = 18 seconds. Other step types, a zero ItemCount
                // or an empty history give zero.
                lock (itemExecutionTimeList)
                {
                    if (StepActionType != StepActionType.MultiItemAction || ItemCount == 0 || itemExecutionTimeList.Count == 0)
                    {
                        return TimeSpan.Zero;
                    }

                    TimeSpan ts = TimeSpan.Zero;
                    foreach (TimeSpan item in itemExecutionTimeList)
                    {
                        ts += item;
                    }
                    long ticks = ts.Ticks / itemExecutionTimeList.Count;
                    time = new TimeSpan(ticks * (itemCount - currentItemNumber));
                }
                return time;
            }
        }

        internal void AddExecutionTime()
        {
            if (previousDateTime == DateTime.MinValue)
            {
                previousDateTime = DateTime.Now;
                currentItemNumber = 0;
                return;
            }

            lock (itemExecutionTimeList)
            {
                DateTime current = DateTime.Now;
                itemExecutionTimeList.Add(current - previousDateTime);
                previousDateTime = current;
                currentItemNumber++;
                // Only the five most recent durations are kept, so the estimate follows the recent
                // speed.
                while (itemExecutionTimeList.Count > 5)
                {
                    itemExecutionTimeList.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Used for calculate remaining time. 
        /// </summary>
        internal int ItemCount
        {
            get { return itemCount; }
            // Setting the count restarts timing: the history is emptied, and the next
            // AddExecutionTime call only takes a start time and resets the item number to zero.
            set
            {
                itemCount = value;
                previousDateTime = DateTime.MinValue;
                itemExecutionTimeList.Clear();
            }
        }

        protected void OnStateChanged()
        {
            if (StateChanged != null)
                StateChanged(this, new StateChangedEventArgs(this));
        }

    }
}
