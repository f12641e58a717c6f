namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>A measured function of an appliance, built from its stored result rows.</summary>
    public interface IFunction
    {
        string Name { get; set; }
        int ApplianceId { get; }
        TestResult TestResult { get; }
        TestResultDetailsList TestResultDetailsList { get; }

        void AppendTestResultRow(TestResultsDataSet.TestResultsRow row);

        /// <summary>Sets the trend of this function's result against the compared (earlier) function.</summary>
        void FindTrend(IFunction comparedFunction);

        /// <summary>The function in the plug-ins' form (for uploads and manual entries).</summary>
        GarreBex.InstrumentPlugins.Function GetFunction();

        void SetFunction(GarreBex.InstrumentPlugins.Function function);
    }
}
