using System.Collections.Generic;
using GarreBex.InstrumentPlugins.Interfaces;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// Recognises the two reply forms of the instruments:
    /// text replies that end with a terminator (kept whole, terminator included), and framed
    /// binary replies: a header of headerLength bytes that starts with a marker and holds, at
    /// lengthOffset, the two-byte big-endian length of the record that follows (only the record
    /// is kept). A reply that begins with "ERR" instead of the marker is an error reply of
    /// four bytes ("ERR", a separator, the error code) and is kept whole.
    /// </summary>
    public class ResponseReceiver : IResponseReceiver
    {
        private const string errorReply = "ERR";
        private readonly string terminator;
        private readonly int headerLength;
        private readonly string marker;
        private readonly int lengthOffset;

        /// <summary>Text replies ending with the terminator.</summary>
        public ResponseReceiver(string terminator)
        {
            this.terminator = terminator;
        }

        /// <summary>Framed binary replies (e.g. 5, "SRE", 3: "SRE", length high, length low, record).</summary>
        public ResponseReceiver(int headerLength, string marker, int lengthOffset)
        {
            this.headerLength = headerLength;
            this.marker = marker;
            this.lengthOffset = lengthOffset;
        }

        public bool IsComplete(List<byte> received)
        {
            if (terminator != null)
                return indexOf(received, terminator, 0) >= 0;
            if (startsWith(received, errorReply))
                return received.Count >= errorReply.Length + 2;
            int start = indexOf(received, marker, 0);
            if (start < 0 || received.Count < start + headerLength)
                return false;
            return received.Count >= start + headerLength + recordLength(received, start);
        }

        public byte[] GetResponse(List<byte> received)
        {
            if (terminator != null)
                return received.ToArray();
            if (startsWith(received, errorReply))
                return received.GetRange(0, errorReply.Length + 2).ToArray();
            int start = indexOf(received, marker, 0);
            return received.GetRange(start + headerLength, recordLength(received, start)).ToArray();
        }

        private int recordLength(List<byte> received, int start)
        {
            return received[start + lengthOffset] * 256 + received[start + lengthOffset + 1];
        }

        private static bool startsWith(List<byte> data, string text)
        {
            return data.Count >= text.Length && indexOf(data.GetRange(0, text.Length), text, 0) == 0;
        }

        private static int indexOf(List<byte> data, string text, int from)
        {
            for (int i = from; i <= data.Count - text.Length; i++)
            {
                int j = 0;
                while (j < text.Length && data[i + j] == (byte)text[j])
                    j++;
                if (j == text.Length)
                    return i;
            }
            return -1;
        }
    }
}
