namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>Current measured by a leakage test, stored as its number; the names are the keys of its texts.</summary>
    public enum TestType : short
    {
        Idiff = 0,
        Ipe,
        Iload,
        ADAPTER
    }
}
