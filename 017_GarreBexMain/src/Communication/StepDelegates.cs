namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Work for one step; the returned state becomes the step's result.
    /// </summary>
    public delegate StepState DoWorkDelegate(IStep step);

    public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);
}
