using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>The translations a plug-in brings for the names it reports.</summary>
    public class Translations : List<Translation>
    {
    }
}
