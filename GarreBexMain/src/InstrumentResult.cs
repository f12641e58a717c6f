namespace GarreBex.Main
{
    /// <summary>
    /// Result of an instrument record. The first commit's code only names it, through an alias in
    /// the program's CheckBoxManager, and uses no member of it.
    /// </summary>
    public class InstrumentResult
    {
    }
}
