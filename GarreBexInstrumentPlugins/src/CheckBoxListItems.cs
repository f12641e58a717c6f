using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>One check-box record: its name (date) and value (status) with its checked functions.</summary>
    public class CheckBoxListItems : List<CheckBoxItem>
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
