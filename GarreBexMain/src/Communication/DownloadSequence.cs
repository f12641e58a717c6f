namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Base of the sequences that read a list from the instrument into the database (the program
    /// holds a check-box download by this type).
    /// </summary>
    public abstract class DownloadSequence : StepSequence
    {
    }
}
