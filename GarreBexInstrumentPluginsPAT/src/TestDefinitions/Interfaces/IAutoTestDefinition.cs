/*
 * Groups function definitions with an initial test code and a settable automatic test code.
 */
using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces
{
    public interface IAutoTestDefinition
    {
        List<IFunctionDefinition> Functions { get; }
        string InitialTestCode { get; }
        string AutoTestCode { get; set; }
    }
}
