/*
 * Collects named entries of one data list whose type is fixed at construction; the Add overloads
 * build each entry, append it and return it.
 */
using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>The entries of one instrument data list of a given type.</summary>
    public class DataList : List<DataListItem>
    {
        private readonly DataListType dataListType;

        public DataList(DataListType dataListType)
        {
            this.dataListType = dataListType;
        }

        public DataListType DataListType
        {
            get { return dataListType; }
        }

        /// <summary>
        /// Adds an entry with a null value, for lists without values.
        /// </summary>
        public DataListItem Add(string name)
        {
            return Add(name, null);
        }

        public DataListItem Add(string name, string value)
        {
            DataListItem item = new DataListItem(name, value);
            Add(item);
            return item;
        }
    }
}
