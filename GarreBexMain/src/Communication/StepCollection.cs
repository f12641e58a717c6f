/*
 * Keeps an ordered list of steps and re-raises each added step's StateChanged event as the
 * collection's own event, with the collection as sender. The convenience Add overloads build a
 * Step from a work delegate and pass it to the single Add that subscribes to it. The indexer also
 * accepts negative indexes, counted back from the end.
 */
using System.Collections.Generic;
using System;
namespace GarreBex.Main.Communication
{
    [Serializable()]
    public class StepCollection : List<IStep>
    {
        // Public, Single Event
        public event StateChangedEventHandler StateChanged;

        public new void Add(IStep step)
        {
            base.Add(step);

            // Listen for the StateChanged message coming from this step
            this[-1].StateChanged += StepCollection_StateChanged;
        }

        public void Add(DoWorkDelegate doWork, string description)
        {
            Add(new Step(doWork, description));
        }

        public void Add(DoWorkDelegate doWork, StepActionType stepActionType)
        {
            // This overload passes no description, so the step gets null.
            Add(new Step(doWork, null, stepActionType));
        }

        public void Add(DoWorkDelegate doWork, string description, StepActionType stepActionType)
        {
            Add(new Step(doWork, description, stepActionType));
        }

        public new IStep this[int index]
        {
            get
            {
                if (index >= 0)
                {
                    return base[index];
                }
                else
                {
                    // Count 4 with index -1 reads base[3]; an index below -Count stays negative
                    // and the base indexer throws.
                    return base[Count + index];
                }
            }

            set
            {
                if (index >= 0)
                {
                    base[index] = value;
                }
                else
                {
                    base[Count + index] = value;
                }
            }
        }

        private void StepCollection_StateChanged(object sender, StateChangedEventArgs args)
        {
            // The event is null while nothing has subscribed, so raising it unchecked would throw.
            if (StateChanged != null)
            {
                StateChanged(this, args);
            }
        }
    }
}
