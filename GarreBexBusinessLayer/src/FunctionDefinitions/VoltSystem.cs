namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>Supply system of a test, stored as its number; the names are the keys of its texts.</summary>
    public enum VoltSystem : short
    {
        TNTT = 0,
        IT
    }
}
