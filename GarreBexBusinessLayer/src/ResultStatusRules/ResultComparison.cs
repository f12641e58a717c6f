namespace GarreBex.BusinessLayer.ResultStatusRules
{
    /// <summary>
    /// How a result compares with an earlier one of the same function. The business layer says
    /// IsWorse/IsBetter (of the first against the second), the program's grid FirstIsWorse/
    /// SecondIsWorse: the same values under both names. Stored and bound as a short.
    /// </summary>
    public enum ResultComparison : short
    {
        None = 0,
        IsWorse = 1,
        IsEqual = 2,
        IsBetter = 3,

        NoData = None,
        FirstIsWorse = IsWorse,
        Equal = IsEqual,
        SecondIsWorse = IsBetter
    }
}
