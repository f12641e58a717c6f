/*
 * Builds the request bytes for one instrument command and keeps the reply bytes stored with
 * SetOutputData. The receiver given at construction decides when a reply is complete.
 * GetRequestData appends the data set by SetInputData. When no data is set and itemIndex is
 * positive, it appends the index as decimal text and a carriage return instead.
 */
using System.Globalization;
using System.Text;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Util;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// A command text sent to the instrument, optionally followed by input data, and its reply.
    /// Text and data go on the wire one byte per character (binary records included).
    /// </summary>
    public class RequestCommand : IResponseCommand
    {
        private readonly string command;
        private readonly IResponseReceiver receiver;
        private string inputData;
        private byte[] outputData = new byte[0];

        public RequestCommand(string command, IResponseReceiver receiver)
            : this(command, receiver, 0)
        {
        }

        public RequestCommand(string command, IResponseReceiver receiver, int timeout)
        {
            this.command = command;
            this.receiver = receiver;
            ResponseTimeout = timeout;
        }

        public int ResponseTimeout { get; set; }

        public IResponseReceiver Receiver
        {
            get { return receiver; }
        }

        public string Command
        {
            get { return command; }
        }

        public void SetInputData(string data)
        {
            inputData = data;
        }

        public byte[] GetRequestData(int itemIndex)
        {
            // Example: command "M?R", no input data, itemIndex 3 gives "M?R3\r"; an itemIndex of 0
            // or less sends the command alone.
            StringBuilder text = new StringBuilder(command);
            if (inputData != null)
                text.Append(inputData);
            else if (itemIndex > 0)
                text.Append(itemIndex.ToString(CultureInfo.InvariantCulture)).Append('\r');
            byte[] data = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
                data[i] = (byte)text[i];
            return data;
        }

        public void SetOutputData(byte[] data)
        {
            // A null reply is stored as an empty array, so GetOutputData never returns null.
            outputData = data ?? new byte[0];
        }

        public byte[] GetOutputData()
        {
            return outputData;
        }

        public string GetOutputStringData()
        {
            return MString.BytesToString(outputData);
        }

        public override string ToString()
        {
            return command;
        }
    }
}
