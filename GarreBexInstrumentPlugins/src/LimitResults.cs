namespace GarreBex.InstrumentPlugins
{
    /// <summary>A limit (one or two values) of a function with the results measured against it.</summary>
    public class LimitResults
    {
        private Results results = new Results();

        public string Name { get; set; }
        public string Limit1 { get; set; }
        public string Limit2 { get; set; }

        public Results Results
        {
            get { return results; }
        }
    }
}
