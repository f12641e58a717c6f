using System.Text.RegularExpressions;
using GarreBex.Util;

namespace Manager.InstrumentPlugins
{
    /// <summary>Matching of instrument replies, given as text or as the raw bytes of a binary record.</summary>
    public static class MCommunication
    {
        /// <summary>Matches the reply (a string, or bytes taken one character per byte) against the pattern.</summary>
        public static Match GetMatch(object data, Regex regex)
        {
            byte[] bytes = data as byte[];
            string text = bytes != null ? MString.BytesToString(bytes) : (data as string ?? string.Empty);
            return regex.Match(text);
        }
    }
}
