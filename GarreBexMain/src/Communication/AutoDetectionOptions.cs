/*
 * Three choices for automatic detection, used by IStepSequence.AutoDetectionOptions.
 */
namespace GarreBex.Main.Communication
{
    public enum AutoDetectionOptions
    {
        None,
        Settings,
        Instrument
    }
}
