using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace GarreBex.Util
{
    /// <summary>
    /// String helpers of the instrument protocols and the user interface. Binary records are
    /// carried in strings one byte per character (code 0-255), so every conversion here between
    /// bytes and strings maps a byte to the character of the same code and back.
    /// </summary>
    public static class MString
    {
        /// <summary>Text of a named group of a match; "" when the group did not take part.</summary>
        public static string GetGroupText(this Match match, string groupName)
        {
            if (match == null)
                return string.Empty;
            return match.Groups[groupName].Value;
        }

        /// <summary>Compares two texts without regard to case; two nulls are equal.</summary>
        public static bool Equals(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when the text equals (case-insensitive) one of the given texts.</summary>
        public static bool Equals(string text, string[] candidates)
        {
            foreach (string candidate in candidates)
            {
                if (Equals(text, candidate))
                    return true;
            }
            return false;
        }

        /// <summary>Bytes to a string, one character per byte.</summary>
        public static string BytesToString(byte[] data)
        {
            if (data == null)
                return string.Empty;
            char[] chars = new char[data.Length];
            for (int i = 0; i < data.Length; i++)
                chars[i] = (char)data[i];
            return new string(chars);
        }

        /// <summary>A string of hexadecimal digit pairs ("0A1F...") to bytes; a trailing odd digit is ignored.</summary>
        public static byte[] HexString2Byte(string hex)
        {
            hex = hex ?? string.Empty;
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return data;
        }

        /// <summary>Removes the line-end characters (CR, LF) at the end of the text.</summary>
        public static string RemoveEndOfLine(string text)
        {
            return text == null ? null : text.TrimEnd('\r', '\n');
        }

        /// <summary>
        /// Reads the bytes from start to the end of the data as a big-endian base-256 number
        /// (two bytes: high * 256 + low); null when start lies outside the data.
        /// </summary>
        public static int? Convert256ToDecimal(byte[] data, int start)
        {
            if (data == null || start < 0 || start >= data.Length)
                return null;
            int value = 0;
            for (int i = start; i < data.Length; i++)
                value = value * 256 + data[i];
            return value;
        }

        /// <summary>
        /// A number as two base-256 characters, high byte first (the length prefixes and
        /// checksums of the PAT records); only the low 16 bits are written.
        /// </summary>
        public static string ConvertDecimalTo256(int value)
        {
            return new string(new char[] { (char)((value >> 8) & 0xFF), (char)(value & 0xFF) });
        }

        /// <summary>Ends a record field with NUL; null gives an empty field.</summary>
        public static string Terminate(string text)
        {
            return (text ?? string.Empty) + "\0";
        }

        /// <summary>The character of a code 0-255 as a one-character string.</summary>
        public static string ToAscii(int code)
        {
            return ((char)(code & 0xFF)).ToString();
        }

        /// <summary>Cuts the text to at most maxLength characters.</summary>
        public static string ShortenText(this string text, int maxLength)
        {
            if (text == null || text.Length <= maxLength)
                return text;
            return text.Substring(0, maxLength);
        }
    }
}
