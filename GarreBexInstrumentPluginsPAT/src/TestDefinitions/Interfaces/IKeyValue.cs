/*
 * Pairs a single character key with a string value, both read-only.
 */
using System;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces
{
    public interface IKeyValue
    {
        String Value { get; }
        Char Key { get; }
    }
}
