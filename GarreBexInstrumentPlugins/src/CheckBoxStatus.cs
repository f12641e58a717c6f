namespace GarreBex.InstrumentPlugins
{
    /// <summary>Status of a check-box (test instrument) record as the instrument codes it.</summary>
    public enum CheckBoxStatus : short
    {
        UNTESTED = 0,
        PASS = 1,
        FAIL = 2,
        DUP = 3
    }
}
