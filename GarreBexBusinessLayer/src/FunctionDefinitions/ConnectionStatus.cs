namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>Wiring fault found by a polarity test, stored as its number; the names are the keys of its texts.</summary>
    public enum ConnectionStatus : short
    {
        OK = 0,
        L_OPEN,
        N_OPEN,
        PE_OPEN,
        LN_CROSS,
        LPE_CROSS,
        NPE_CROSS,
        LN_SHORT,
        LPE_SHORT,
        NPE_SHORT,
        MULTIPLE_FAULTS,
        NOT_TESTED,
        ACTIVE_EARTH_REVERSAL,
        ACTIVE_NEUTRAL_REVERSAL
    }
}
