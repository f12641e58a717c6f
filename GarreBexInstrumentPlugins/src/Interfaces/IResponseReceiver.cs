using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins.Interfaces
{
    /// <summary>Recognises a complete reply in the bytes received so far.</summary>
    public interface IResponseReceiver
    {
        /// <summary>True once the received bytes hold a complete reply.</summary>
        bool IsComplete(List<byte> received);

        /// <summary>The reply kept from the received bytes (called after IsComplete).</summary>
        byte[] GetResponse(List<byte> received);
    }
}
