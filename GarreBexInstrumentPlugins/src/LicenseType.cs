namespace GarreBex.InstrumentPlugins
{
    /// <summary>Level of an instrument licence, lowest first.</summary>
    public enum LicenseType
    {
        Demo = 0,
        Lite = 1,
        Full = 2,

        lite = Lite
    }
}
