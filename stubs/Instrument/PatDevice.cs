// Stand-in instrument, not part of the product (see Program.cs): the binary PAT family, e.g. Level1-3, CA6155 / CA6155 MULTI.
// Commands are three ASCII letters, without terminator, followed by their data if any. Every reply is framed: "SRE",
// the record's length as two bytes (high byte first), the record; a plain acknowledgement has an empty record, a
// refused item is answered "ERR:" and a code (1: not acknowledged). Fields end with NUL.
//   MWH  identity: 2-char code, Name, MI, Version, [Type,] Serial, Firm, PrintHeader, LastCalibration
//   MRD  ready        MEX  end of command
//   M?C  number of records of list ? (and back to its first record)   M?N\x02<count, 2 bytes>: that many will come
//   M?R  next record of list ?      MRR  the last record again      M?S<length, 2 bytes><record>  store a record
// Lists: A appliances, T auto-test codes (name, code), N appliance names, B building names, L room names.
// Appliances, Type PAT or none: one record each: status, double-test byte, Building, Location, ApplianceId, ApplianceName,
//   UserName, TestDate (HH:mm dd.MM.yyyy), TestCode, RetestDate (dd/MM/yyyy), RepairCode, Comment, Site, UniqueCode,
//   Appliance2Id, Appliance2Name, Make, Model, SerialNumber, ShortcutNumber, the functions, and the checksum
//   (0xFFFF minus the sum of the bytes before it, 16 bits, high byte first).
//   Named Level3, it writes ä ü ö Ü Ä ß Ö as its own codes 0x97-0x9D. Named Level1: status, Building, Location,
//   ApplianceId, UnknownData, UserName, TestDate, TestCode, TestText, RetestDate, Comment, the functions; no checksum.
// Type MULTI (multiservicer): a header per appliance (number of results as 2 bytes, status, ProjectId, ApplianceId,
//   Site, Location, ApplianceName, UserName, TestDate, RetestDate, Comment), then one record per result (TestCode,
//   TestDate (dd.MM.yyyy), the functions); the count covers headers and results.
// A function: 'F', code, status, and per result 'R', quantity, unit, value, NUL, status, optionally 'L', limit, NUL.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Linq;

namespace Instrument
{
    public class PatDevice : Device
    {
        private readonly Dictionary<char, List<string>> lists = new Dictionary<char, List<string>>();
        private readonly Dictionary<char, int> next = new Dictionary<char, int>();
        private string lastRecord = string.Empty;

        public PatDevice(XElement data)
            : base(data)
        {
            List<string> records = new List<string>();
            foreach (XElement appliance in appliances)
            {
                if (Attr(identity, "Type") == "MULTI")
                {
                    List<XElement> results = new List<XElement>(appliance.Elements("Result"));
                    records.Add(Number(results.Count) + Code(appliance, "Status") + Fields(appliance, "ProjectId", "ApplianceId",
                        "Site", "Location", "ApplianceName", "UserName") + Fields(date(appliance, "TestDate", "dd.MM.yyyy"),
                        date(appliance, "RetestDate", "dd.MM.yyyy"), Attr(appliance, "Comment")));
                    foreach (XElement result in results)
                        records.Add(Fields(Attr(result, "TestCode"), date(result, "TestDate", "dd.MM.yyyy")) + functions(result));
                }
                else if (Name == "Level1")
                    records.Add(Code(appliance, "Status") + Fields(appliance, "Building", "Location", "ApplianceId", "UnknownData",
                        "UserName") + Fields(date(appliance, "TestDate", "HH:mm dd.MM.yyyy"), Attr(appliance, "TestCode"),
                        Attr(appliance, "TestText"), date(appliance, "RetestDate", "dd/MM/yyyy"), Attr(appliance, "Comment")) + functions(appliance));
                else
                {
                    string record = Code(appliance, "Status") + Code(appliance, "DoubleTest") + Fields(appliance, "Building", "Location",
                        "ApplianceId", "ApplianceName", "UserName") + Fields(date(appliance, "TestDate", "HH:mm dd.MM.yyyy"),
                        Attr(appliance, "TestCode"), date(appliance, "RetestDate", "dd/MM/yyyy")) + Fields(appliance, "RepairCode",
                        "Comment", "Site", "UniqueCode", "Appliance2Id", "Appliance2Name", "Make", "Model", "SerialNumber",
                        "ShortcutNumber") + functions(appliance);
                    for (int i = 0; Name == "Level3" && i < 7; i++)
                        record = record.Replace("äüöÜÄßÖ"[i], (char)(0x97 + i));
                    records.Add(record + Number(Checksum(record)));
                }
            }
            lists['A'] = records;
            lists['T'] = autoTestCodes.ConvertAll(c => Fields(Attr(c, "Name"), Attr(c, "Value")));
            foreach (char list in "NBL")
                lists[list] = new List<string>();
            foreach (XElement name in data.Elements("ListItem"))
                lists[Attr(name, "List")[0]].Add(Fields(Attr(name, "Name")));
        }

        public override int Handle(List<byte> data, out byte[] reply)
        {
            reply = null;
            int start = 0;
            while (start < data.Count && data[start] < 'A')
                start++;
            if (data.Count - start < 3)
                return start;
            string command = Text(data, start, 3);
            int used = start + 3;
            char list = command[1];
            string answer = null;
            if (command == "MWH")
                answer = Frame(identityRecord());
            else if (command == "MRD" || command == "MEX")
                answer = Frame(string.Empty);
            else if (command == "MRR")
                answer = Frame(lastRecord);
            else if (command[0] == 'M' && lists.ContainsKey(list) && command[2] == 'C')
            {
                next[list] = 0;
                answer = Frame(Number(lists[list].Count));
            }
            else if (command[0] == 'M' && lists.ContainsKey(list) && command[2] == 'N')
            {
                // \x02 and the number of records that will be sent
                if (data.Count < used + 3)
                    return 0;
                Console.WriteLine("<- {0}: {1} records will come", command, data[used + 1] * 256 + data[used + 2]);
                lists[list].Clear();
                used += 3;
                answer = Frame(string.Empty);
            }
            else if (command[0] == 'M' && lists.ContainsKey(list) && command[2] == 'R')
            {
                int index = next.ContainsKey(list) ? next[list] : 0;
                lastRecord = index < lists[list].Count ? lists[list][index] : string.Empty;
                next[list] = index + 1;
                answer = Frame(lastRecord);
            }
            else if (command[0] == 'M' && lists.ContainsKey(list) && command[2] == 'S')
            {
                if (data.Count < used + 2 || data.Count < used + 2 + data[used] * 256 + data[used + 1])
                    return 0;
                int length = data[used] * 256 + data[used + 1];
                string record = Text(data, used + 2, length);
                used += 2 + length;
                bool whole = list != 'A' || (length >= 2 && Checksum(record.Substring(0, length - 2)) == record[length - 2] * 256 + record[length - 1]);
                if (whole)
                    lists[list].Add(record);
                Console.WriteLine("<- {0}: {1}", command, whole ? "stored " + Show(Bytes(record)) : "checksum wrong");
                answer = whole ? Frame(string.Empty) : "ERR:\x01";
            }
            else
                used = start + 1;
            if (answer == null)
                Console.WriteLine("<- {0}", Show(data.GetRange(0, used).ToArray()));
            else
            {
                Console.WriteLine("<- {0}", command);
                reply = Bytes(answer);
            }
            return used;
        }

        private string identityRecord()
        {
            StringBuilder record = new StringBuilder(Attr(identity, "Code").PadRight(2).Substring(0, 2));
            record.Append(Fields(identity, "Name", "MI", "Version"));
            if (Has(identity, "Type"))
                record.Append(Fields(identity, "Type"));
            record.Append(Fields(identity, "Serial", "Firm", "PrintHeader"));
            return record.Append(Attr(identity, "LastCalibration")).ToString();
        }

        private static string functions(XElement owner)
        {
            StringBuilder text = new StringBuilder();
            foreach (XElement function in owner.Elements("Function"))
            {
                text.Append('F').Append(Code(function, "Code")).Append(Code(function, "Status"));
                foreach (XElement result in function.Elements("Result"))
                {
                    text.Append('R').Append(Code(result, "Quantity")).Append(Code(result, "Unit")).Append(Fields(result, "Value")).Append(Code(result, "Status"));
                    if (Has(result, "Limit"))
                        text.Append('L').Append(Fields(result, "Limit"));
                }
            }
            return text.ToString();
        }

        private static string date(XElement element, string name, string format)
        {
            DateTime? value = Date(element, name);
            return value.HasValue ? value.Value.ToString(format, CultureInfo.InvariantCulture) : "00-00-0000";
        }

        /// <summary>A byte given as a number in the attribute (0 when absent).</summary>
        public static string Code(XElement element, string name)
        {
            return ((char)(Has(element, name) ? int.Parse(Attr(element, name)) : 0)).ToString();
        }

        public static string Fields(XElement element, params string[] names)
        {
            return Fields(Array.ConvertAll(names, n => Attr(element, n)));
        }

        public static string Fields(params string[] values)
        {
            StringBuilder text = new StringBuilder();
            foreach (string value in values)
                text.Append(value).Append('\0');
            return text.ToString();
        }

        /// <summary>A number as two bytes, high byte first.</summary>
        public static string Number(int value)
        {
            return new string(new[] { (char)((value >> 8) & 0xFF), (char)(value & 0xFF) });
        }

        public static string Frame(string record)
        {
            return "SRE" + Number(record.Length) + record;
        }

        /// <summary>0xFFFF minus the sum of the bytes, kept to 16 bits.</summary>
        public static int Checksum(string record)
        {
            int sum = 0;
            foreach (char c in record)
                sum += c & 0xFF;
            return (0xFFFF - sum) & 0xFFFF;
        }
    }
}
