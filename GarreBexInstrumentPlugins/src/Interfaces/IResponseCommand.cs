namespace GarreBex.InstrumentPlugins.Interfaces
{
    /// <summary>A command that carries data (an item to send) after its command text.</summary>
    public interface IResponseCommand : ICommand
    {
        void SetInputData(string data);
    }
}
