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
        FinishedNotLicensed,

        // Names the step control of the program (GarreBex's StepControl) shows the states by.
        Ready = Clear,
        Progress = InProgress,
        /// <summary>A step that was not run (disabled, or skipped after a failure).</summary>
        Pending = Skipped,
        Finished = FinishedOK,
        /// <summary>A step left out because the user cancelled the sequence.</summary>
        UserSkipped = Cancelled,
        Failed = FinishedFailed
    }
}
