namespace GarreBex.Main
{
    /// <summary>
    /// Result of storing one item; Skip marks a duplicate that was not stored.
    /// </summary>
    public enum ThreeStateStatus
    {
        Success,
        Failure,
        Skip
    }
}
