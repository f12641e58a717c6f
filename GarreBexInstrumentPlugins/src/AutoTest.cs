/*
 * An auto test built with its code set, as AutoTests.Add does.
 */
namespace GarreBex.InstrumentPlugins
{
    public class AutoTest : PAT.TestDefinitions.AutoTest
    {
        public AutoTest()
        {
        }

        public AutoTest(string code)
        {
            Code = code;
        }
    }
}
