/*
 * Plain list of PAT.TestDefinitions functions, with no members of its own.
 */
using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    public class Functions : List<PAT.TestDefinitions.Function>
    {
    }
}
