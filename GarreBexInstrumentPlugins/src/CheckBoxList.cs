using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>The check-box records read from an instrument.</summary>
    public class CheckBoxList : List<CheckBoxListItems>
    {
    }
}
