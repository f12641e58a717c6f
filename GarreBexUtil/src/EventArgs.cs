/*
 * Wraps one value of any type in event arguments; the value is fixed when the arguments are
 * constructed.
 */
using System;

namespace GarreBex.Util
{
    /// <summary>Event arguments carrying one value.</summary>
    public class EventArgs<T> : EventArgs
    {
        private readonly T value;

        public EventArgs(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get { return value; }
        }
    }
}
