// Stand-in instrument, not part of the product: a serial tester cannot be had here, so this console program plays
// one instrument on the device end of a socat pseudo-terminal pair, answering the commands the project's plug-ins
// send with records built from a data file (an XML file, see README and the sample data of the tests).
//   Family="Text": the text (DorbeRia) family, e.g. TESTBOY TV 465 / Nlevel1: CR-ended commands, replies ended
//                  by "SER", records of ';'-separated fields closed by ";!" and a CRC-16 in hex.
//   Family="PAT":  the binary PAT family, e.g. Level1-3, CA6155 / CA6155 MULTI: three-letter commands, replies framed as
//                  "SRE", a two-byte length and the record; appliance records end with a two-byte checksum.
// It references none of the project's code: the record formats and checksums are the instrument's own.
// Usage: mono Instrument.exe <device end of the pty pair> <data file>. It logs each command and reply to stdout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace Instrument
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: Instrument <device end of the pty pair> <data file>");
                return 2;
            }
            XElement data = XDocument.Load(args[1]).Root;
            Device device = (string)data.Attribute("Family") == "PAT" ? (Device)new PatDevice(data) : new TextDevice(data);
            using (FileStream port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
                new Link(port, device).Run();
            return 0;
        }
    }

    /// <summary>
    /// Bytes from the port are gathered until the device finds a whole command at their start; a command
    /// part that stays incomplete for half a second (e.g. another family's command) is dropped.
    /// </summary>
    public class Link
    {
        private readonly Stream port;
        private readonly Device device;
        private readonly List<byte> pending = new List<byte>();
        private DateTime lastByte = DateTime.Now;
        private bool closed;

        public Link(Stream port, Device device)
        {
            this.port = port;
            this.device = device;
        }

        public void Run()
        {
            Thread reader = new Thread(read) { IsBackground = true };
            reader.Start();
            Console.WriteLine("Instrument {0} ready.", device.Name);
            while (true)
            {
                byte[] reply = null;
                lock (pending)
                {
                    if (closed)
                        return;
                    int used = pending.Count == 0 ? 0 : device.Handle(pending, out reply);
                    if (used > 0)
                        pending.RemoveRange(0, used);
                    else
                    {
                        if (pending.Count > 0 && (DateTime.Now - lastByte).TotalMilliseconds > 500)
                        {
                            Console.WriteLine("<- dropped {0}", Device.Show(pending.ToArray()));
                            pending.Clear();
                        }
                        Monitor.Wait(pending, 100);
                        continue;
                    }
                }
                if (reply != null && reply.Length > 0)
                {
                    Console.WriteLine("-> {0}", Device.Show(reply));
                    port.Write(reply, 0, reply.Length);
                    port.Flush();
                }
            }
        }

        private void read()
        {
            byte[] buffer = new byte[4096];
            int count;
            try
            {
                while ((count = port.Read(buffer, 0, buffer.Length)) > 0)
                {
                    lock (pending)
                    {
                        pending.AddRange(new ArraySegment<byte>(buffer, 0, count));
                        lastByte = DateTime.Now;
                        Monitor.Pulse(pending);
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (pending)
            {
                closed = true;
                Monitor.Pulse(pending);
            }
        }
    }

    /// <summary>What the instrument holds (from the data file) and how it answers a command.</summary>
    public abstract class Device
    {
        protected readonly XElement identity;
        protected readonly List<XElement> appliances;
        protected readonly List<XElement> autoTestCodes;
        protected readonly List<XElement> checkBoxes;

        protected Device(XElement data)
        {
            identity = data.Element("Identity");
            appliances = new List<XElement>(data.Elements("Appliance"));
            autoTestCodes = new List<XElement>(data.Elements("AutoTestCode"));
            checkBoxes = new List<XElement>(data.Elements("CheckBox"));
        }

        public string Name
        {
            get { return Attr(identity, "Name"); }
        }

        /// <summary>Bytes of a whole command at the start of data (0: none yet) and the reply to it (null: none).</summary>
        public abstract int Handle(List<byte> data, out byte[] reply);

        public static string Attr(XElement element, string name)
        {
            XAttribute attribute = element == null ? null : element.Attribute(name);
            return attribute == null ? string.Empty : attribute.Value;
        }

        public static bool Has(XElement element, string name)
        {
            return element.Attribute(name) != null;
        }

        public static DateTime? Date(XElement element, string name)
        {
            return Has(element, name) ? DateTime.Parse(Attr(element, name), System.Globalization.CultureInfo.InvariantCulture) : (DateTime?)null;
        }

        /// <summary>Text to bytes and back one byte per character, as the instruments send them.</summary>
        public static byte[] Bytes(string text)
        {
            byte[] data = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
                data[i] = (byte)text[i];
            return data;
        }

        public static string Text(IList<byte> data, int start, int count)
        {
            char[] chars = new char[count];
            for (int i = 0; i < count; i++)
                chars[i] = (char)data[start + i];
            return new string(chars);
        }

        /// <summary>Printable form for the log: control bytes as \xNN.</summary>
        public static string Show(byte[] data)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (byte b in data)
                text.Append(b >= 32 && b < 127 && b != '\\' ? ((char)b).ToString() : string.Format("\\x{0:X2}", b));
            return text.ToString();
        }

        protected static int Index(string text, int start)
        {
            int index;
            return int.TryParse(text.Substring(start), out index) ? index : 0;
        }

        protected static T At<T>(List<T> list, int number) where T : class
        {
            return number >= 1 && number <= list.Count ? list[number - 1] : null;
        }
    }
}
