namespace GarreBex.InstrumentPlugins
{
    /// <summary>One entry of an instrument data list: a name and, for lists with values, a value.</summary>
    public class DataListItem
    {
        public DataListItem()
        {
        }

        public DataListItem(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
