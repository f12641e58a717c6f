namespace GarreBex.InstrumentPlugins
{
    /// <summary>Kinds of check-box records; the program lists its members (none are named in the code).</summary>
    public enum CheckBoxTypes
    {
    }
}
