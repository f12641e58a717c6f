using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using GarreBex.Util;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// Field conversions shared by the plug-ins. Status bytes of the binary records use the
    /// codes 0 no status, 1 pass, 2 fail, 3 not applicable; the same codes written as decimal
    /// text are the statuses of the text family.
    /// </summary>
    public static class PluginHelper
    {
        /// <summary>Marker characters of the binary records (codes 0, 1, 2).</summary>
        public static readonly string Zero = "\0";
        public static readonly string One = "\x01";
        public static readonly string Two = "\x02";

        private static readonly string[] dateFormats =
        {
            "HH:mm dd.MM.yyyy", "HH:mm dd/MM/yyyy", "dd.MM.yyyy HH:mm", "dd/MM/yyyy HH:mm",
            "dd.MM.yyyy", "dd/MM/yyyy", "dd-MM-yyyy", "yyyy-MM-dd", "dd;MM;yyyy"
        };

        /// <summary>Culture tags to look for localized files (help), most specific first, ending with English.</summary>
        public static IEnumerable<string> CultureTags
        {
            get
            {
                List<string> tags = new List<string>();
                for (CultureInfo culture = CultureInfo.CurrentUICulture;
                     culture != null && !string.IsNullOrEmpty(culture.Name); culture = culture.Parent)
                {
                    if (!tags.Contains(culture.Name))
                        tags.Add(culture.Name);
                }
                if (!tags.Contains("en"))
                    tags.Add("en");
                return tags;
            }
        }

        /// <summary>Character code of a one-character (binary) group; 0 when the group is empty.</summary>
        public static int GetGroupInt(this Match match, string groupName)
        {
            string text = match.GetGroupText(groupName);
            return text.Length == 0 ? 0 : text[0];
        }

        /// <summary>A group written as decimal text.</summary>
        public static int GetGroupInteger(Match match, string groupName)
        {
            return int.Parse(match.GetGroupText(groupName).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A date (optionally with time) written by an instrument; null when the field is empty or
        /// all zeros ("00-00-0000"). Text that is no date throws FormatException.
        /// </summary>
        public static DateTime? GetGroupDate(this Match match, string groupName)
        {
            string text = match.GetGroupText(groupName).Trim();
            if (text.Trim('0', '-', '.', '/', ':', ';', ' ').Length == 0)
                return null;
            return DateTime.ParseExact(text, dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
        }

        public static Status GetApplianceStatus(this Match match, string groupName)
        {
            return statusFromCode(match.GetGroupInt(groupName));
        }

        public static string GetApplianceStatus(Status status)
        {
            return MString.ToAscii(codeFromStatus(status));
        }

        public static Status GetFunctionStatus(this Match match, string groupName)
        {
            return statusFromCode(match.GetGroupInt(groupName));
        }

        public static string GetFunctionStatus(Status status)
        {
            return MString.ToAscii(codeFromStatus(status));
        }

        /// <summary>Status of the text family, written as its decimal code ("1" pass, "2" fail...).</summary>
        public static Status ConvertSimonsStatusToStatus(string status)
        {
            int code;
            if (int.TryParse((status ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                return statusFromCode(code);
            return Status.NONE;
        }

        /// <summary>Text of the three-phase adapter field: 0 not used, otherwise used.</summary>
        public static string Get3PhaseAdapterUsingString(int used)
        {
            return used == 0 ? "No" : "Yes";
        }

        /// <summary>
        /// Second byte of an upload record: which three-phase adapter the appliance was tested
        /// with (0 none, 1 A1322, 2 A1422Plus, 3 A1422Plus with the second auto-test code set),
        /// the same codes the instrument reports on download.
        /// </summary>
        public static string SetDoubleTestByte(Appliance appliance, int autotestcodeIndex)
        {
            int code = 0;
            if (hasProperty(appliance, "A1422Plus"))
                code = autotestcodeIndex == 1 ? 3 : 2;
            else if (hasProperty(appliance, "A1322"))
                code = 1;
            return MString.ToAscii(code);
        }

        /// <summary>A record string to bytes, one byte per character (codes 0-255).</summary>
        public static byte[] StringToByteArray(string text)
        {
            byte[] data = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
                data[i] = (byte)text[i];
            return data;
        }

        private static bool hasProperty(Appliance appliance, string name)
        {
            string value;
            return appliance.AdditionalProperties.TryGetValue(name, out value) && !string.IsNullOrEmpty(value);
        }

        private static Status statusFromCode(int code)
        {
            switch (code)
            {
                case 1: return Status.Pass;
                case 2: return Status.Fail;
                case 3: return Status.NA;
                default: return Status.NONE;
            }
        }

        private static int codeFromStatus(Status status)
        {
            switch (status)
            {
                case Status.Pass: return 1;
                case Status.Fail:
                case Status.SINGLE_FAIL: return 2;
                case Status.NA: return 3;
                default: return 0;
            }
        }
    }
}
