namespace GarreBex.Main
{
    /// <summary>
    /// Result of storing one item; Skip marks a duplicate that was not stored.
    /// </summary>
    public enum ThreeStateStatus
    {
        Success,
        Failure,
        Skip,
        // Names the step control of the program (GarreBex's StepControl) counts the items by.
        Passed = Success,
        Failed = Failure,
        Skipped = Skip
    }
}
