namespace GarreBex.BusinessLayer.ResultStatusRules
{
    /// <summary>Judges one stored result text against another of the same function.</summary>
    public interface IResultStatusRule
    {
        /// <summary>How the first result compares with the second.</summary>
        ResultComparison CompareResults(string first, string second);
    }
}
