using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>The data list types a plug-in supports, looked up by kind.</summary>
    public class DataListTypeCollection : List<DataListType>
    {
        /// <summary>The type of the same kind registered last, or null.</summary>
        public DataListType this[DataListType type]
        {
            get { return FindLast(delegate(DataListType t) { return t.IsTypeOf(type); }); }
        }

        /// <summary>True when a type of the same kind is registered.</summary>
        public new bool Contains(DataListType type)
        {
            return this[type] != null;
        }
    }
}
