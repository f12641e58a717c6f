namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// Status of a check-box (test instrument) record and of each of its checks as the instrument codes it: the
    /// codes CheckBoxManager.getCheckBoxStatusChar marks with a tick (2), X (8) and * (32); no mark is untested.
    /// </summary>
    public enum CheckBoxStatus : short
    {
        UNTESTED = 0,
        PASS = 2,
        FAIL = 8,
        DUP = 32
    }
}
