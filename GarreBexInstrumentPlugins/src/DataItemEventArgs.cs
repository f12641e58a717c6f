using System;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>Progress of a list transfer: item number of count, the item read, and whether it went well.</summary>
    public class DataItemEventArgs : EventArgs
    {
        public DataItemEventArgs(int number, int count, bool success)
        {
            DataItemNumber = number;
            DataItemCount = count;
            Success = success;
        }

        public int DataItemNumber { get; private set; }
        public int DataItemCount { get; private set; }
        public bool Success { get; private set; }
        /// <summary>The item read (Appliance, DataListItem, CheckBoxListItems), or null.</summary>
        public object DataItem { get; set; }
        /// <summary>True when the item is to be stored; false for a record that only counts.</summary>
        public bool PrepareForStore { get; set; }
    }
}
