namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>Fault of a socket check, stored as its number; the names are the keys of its texts.</summary>
    public enum SocketFault : short
    {
        OK = 0,
        NO_LIVE,
        PE_FAULT,
        NE_FAULT,
        MULTIPLE_FAULTS
    }
}
