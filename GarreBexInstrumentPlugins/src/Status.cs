namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// Status of an appliance, function or result, stored as a short. 1 is pass and 2 is fail;
    /// where statuses are combined the highest one wins, so "not applicable" lies below "no
    /// status" and never outweighs a pass or a fail. The program's parts spell the same values
    /// in several ways (PASS/Pass/Passed...), kept here as aliases of one value.
    /// </summary>
    public enum Status : short
    {
        NA = -1,
        NONE = 0,
        Pass = 1,
        Fail = 2,
        Aborted = 3,
        Duplicate = 4,
        SINGLE_FAIL = 5,

        NotApplicable = NA,
        NOT_SET = NONE,
        Nothing = NONE,
        Default = NONE,
        FNOTTESTED = NONE,
        PASS = Pass,
        Passed = Pass,
        FAIL = Fail
    }
}
