namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions
{
    /// <summary>
    /// Members of a measured function. The PAT plug-ins handle the lists under this name, the
    /// rest of the program as <see cref="GarreBex.InstrumentPlugins.Function"/>, the one class
    /// that is made.
    /// </summary>
    public abstract class Function
    {
        private GarreBex.InstrumentPlugins.Parameters parameters = new GarreBex.InstrumentPlugins.Parameters();
        private GarreBex.InstrumentPlugins.LimitResultsCollection limitResultsCollection = new GarreBex.InstrumentPlugins.LimitResultsCollection();

        protected Function(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public GarreBex.InstrumentPlugins.Status Status { get; set; }

        public GarreBex.InstrumentPlugins.Parameters Parameters
        {
            get { return parameters; }
        }

        /// <summary>The function's limits, each with its results; a new function has none.</summary>
        public GarreBex.InstrumentPlugins.LimitResultsCollection LimitResultsCollection
        {
            get { return limitResultsCollection; }
        }
    }
}
