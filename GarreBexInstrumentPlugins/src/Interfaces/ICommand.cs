namespace GarreBex.InstrumentPlugins.Interfaces
{
    /// <summary>A command sent to an instrument and the reply it got.</summary>
    public interface ICommand
    {
        /// <summary>How long to wait for the complete reply, in ms; 0 takes the plug-in's ResponseTimeout.</summary>
        int ResponseTimeout { get; set; }

        /// <summary>Receiver that decides when the reply is complete and what of it is kept.</summary>
        IResponseReceiver Receiver { get; }

        /// <summary>The bytes to write: the command text, then the input data or, for an indexed read, the index and CR.</summary>
        byte[] GetRequestData(int itemIndex);

        /// <summary>Stores the reply of the last execution.</summary>
        void SetOutputData(byte[] data);

        /// <summary>The reply of the last execution (empty before any).</summary>
        byte[] GetOutputData();

        /// <summary>The reply as text, one character per byte.</summary>
        string GetOutputStringData();
    }
}
