using System;
using System.Text;
using GarreBex.InstrumentPlugins.CA6155multi;
using GarreBex.InstrumentPlugins.Level4;

namespace GarreBex.InstrumentPlugins.Tests
{
    /// <summary>Records of the PAT protocol, built as the instrument sends them.</summary>
    public static class PatRecords
    {
        /// <summary>
        /// One character per code table position: visual+polarity on, earth bond 0.01Ohm x 10, single;
        /// insulation single, 1.00MOhm, 500V; power single, 5s; RCD: RCDt, single, 30mA, AC,
        /// EN61008/EN61009, (+), X1, Uc limit &lt;50V; loop: fuse B 16A 0.4s.
        /// </summary>
        public const string TestCode = "01111320101011100000000000000201222121012103313330";

        /// <summary>Record followed by its checksum: 0xFFFF minus the byte sum, in 16 bits, high byte first.</summary>
        public static string WithChecksum(string record)
        {
            int sum = 0;
            foreach (char c in record)
                sum += c;
            int checksum = (0xFFFF - sum) & 0xFFFF;
            return record + (char)(checksum >> 8) + (char)(checksum & 0xFF);
        }

        /// <summary>A record as a reply frame ("SRE", two length bytes, record) in hex, the form of a TLAP line.</summary>
        public static string Frame(string record)
        {
            string frame = "SRE" + (char)(record.Length >> 8) + (char)(record.Length & 0xFF) + record;
            StringBuilder hex = new StringBuilder();
            foreach (char c in frame)
                hex.Append(((int)c).ToString("X2"));
            return hex.ToString();
        }

        public static string Fields(params string[] fields)
        {
            return string.Join("\0", fields);
        }
    }

    /// <summary>Opens the protected record methods of Level4 to the tests.</summary>
    public class UploadingLevel4 : Level4Plugin
    {
        public string Format(Appliance appliance)
        {
            return formatAppliances(appliance);
        }
    }

    /// <summary>Reads a multiservicer result record as readResult does once the record has arrived.</summary>
    public class ReadingCA6155multi : CA6155multiPlugin
    {
        public void ReadResult(string record, Appliance appliance)
        {
            object[] args = { record, appliance, 0 };
            typeof(Level4Plugin).GetMethod("parseAutoTestCode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(this, args);
            int matchIndex = (int)args[2];
            parseFunctions(record.Substring(matchIndex), appliance, appliance.AutoTests.Count - 1);
        }
    }
}
