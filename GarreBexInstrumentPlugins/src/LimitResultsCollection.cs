/*
 * List of limits, with an Add that builds a limit from its first value and returns it so the
 * caller can set the rest.
 */
using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    public class LimitResultsCollection : List<LimitResults>
    {
        public LimitResults Add(string limit1)
        {
            LimitResults limitResults = new LimitResults() { Limit1 = limit1 };
            Add(limitResults);
            return limitResults;
        }
    }
}
