/*
 * Function type of the plug-ins; it adds nothing to its PAT.TestDefinitions base.
 */
namespace GarreBex.InstrumentPlugins
{
    public class Function : PAT.TestDefinitions.Function
    {
        public Function(string name)
            : base(name)
        {
        }
    }
}
