namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Current state of the step or the whole sequence
    /// </summary>
    public enum StepState
    {
        Clear,
        Skipped,
        InProgress,
        Cancelled,
        FinishedOK,
        FinishedFailed,
        /// <summary>
        /// A finish state kept separate from failure, for when the instrument is not licensed.
        /// </summary>
        FinishedNotLicensed
    }
}
