using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    public class AutoTests : List<PAT.TestDefinitions.AutoTest>
    {
        /// <summary>Adds an auto test with the given code (null for none).</summary>
        public AutoTest Add(string code)
        {
            AutoTest autoTest = new AutoTest(code);
            Add(autoTest);
            return autoTest;
        }
    }
}
