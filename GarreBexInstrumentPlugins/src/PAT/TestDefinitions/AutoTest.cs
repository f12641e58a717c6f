namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions
{
    /// <summary>
    /// Members of an auto test (a test code with the functions it ran). The PAT plug-ins handle
    /// the lists under this name, the rest of the program as <see cref="GarreBex.InstrumentPlugins.AutoTest"/>,
    /// the one class that is made.
    /// </summary>
    public abstract class AutoTest
    {
        private GarreBex.InstrumentPlugins.Functions functions = new GarreBex.InstrumentPlugins.Functions();

        public string Code { get; set; }

        public GarreBex.InstrumentPlugins.Functions Functions
        {
            get { return functions; }
        }
    }
}
