namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Work for one step; the returned state becomes the step's result.
    /// </summary>
    public delegate StepState DoWorkDelegate(IStep step);

    // ProgressEventHandler is declared once, beside IStepSequence (IStepSequence.2.cs).

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);
}
