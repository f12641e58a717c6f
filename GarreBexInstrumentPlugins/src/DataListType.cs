using GarreBex.InstrumentPlugins.Interfaces;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// A kind of instrument data list (appliances, auto-test codes, name lists...) with the
    /// commands that count, read and send its items. The static members are the prototypes of
    /// the binary (PAT) instrument family; a plug-in copies a prototype and adjusts the copy
    /// (capacity, commands) before it registers it as supported.
    /// Commands of the prototypes: count "M?C", read next item "M?R", send an item "M?S", where ?
    /// is A appliances, T auto-test codes, G welding auto-test codes, N appliance names,
    /// B building names, L room (location) names. Replies come framed as "SRE", a two-byte
    /// big-endian length and that many bytes (see <see cref="ResponseReceiver(int, string, int)"/>).
    /// </summary>
    public class DataListType
    {
        public static readonly DataListType Appliances = createPAT("Appliances", 'A', false);
        public static readonly DataListType AutoTestCodes = createPAT("AutoTestCodes", 'T', true);
        public static readonly DataListType Welding = createPAT("Welding", 'G', true);
        public static readonly DataListType ApplianceNames = createPAT("ApplianceNames", 'N', false);
        public static readonly DataListType BuildingNames = createPAT("BuildingNames", 'B', false);
        public static readonly DataListType RoomNames = createPAT("RoomNames", 'L', false);

        private readonly string name;
        private readonly bool hasValue;

        protected DataListType(string name, bool hasValue)
        {
            this.name = name;
            this.hasValue = hasValue;
        }

        /// <summary>A copy of the prototype with its capacity and commands.</summary>
        public DataListType(DataListType prototype)
        {
            name = prototype.name;
            hasValue = prototype.hasValue;
            Capacity = prototype.Capacity;
            AutoTestCodeCount = prototype.AutoTestCodeCount;
            ReadDataListCountCmd = prototype.ReadDataListCountCmd;
            ReadDataListItemCmd = prototype.ReadDataListItemCmd;
            ReadDataListItemRepeatCmd = prototype.ReadDataListItemRepeatCmd;
            SendDataListItemCmd = prototype.SendDataListItemCmd;
        }

        private static DataListType createPAT(string name, char code, bool hasValue)
        {
            DataListType type = new DataListType(name, hasValue);
            type.ReadDataListCountCmd = new RequestCommand("M" + code + "C", new ResponseReceiver(5, "SRE", 3));
            type.ReadDataListItemCmd = new RequestCommand("M" + code + "R", new ResponseReceiver(5, "SRE", 3));
            type.SendDataListItemCmd = new RequestCommand("M" + code + "S", new ResponseReceiver(5, "SRE", 3));
            return type;
        }

        /// <summary>Name of the kind, the same for every copy (e.g. "Appliances").</summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>Text shown for the kind (translated by the program through its resources).</summary>
        public string Text
        {
            get { return name; }
        }

        /// <summary>True for lists whose items carry a value besides the name (auto-test codes).</summary>
        public bool HasValue
        {
            get { return hasValue; }
        }

        /// <summary>Number of items the instrument can hold; 0 for no limit.</summary>
        public int Capacity { get; set; }

        /// <summary>Fixed number of auto-test code slots, read without asking the count (0: ask).</summary>
        public int AutoTestCodeCount { get; set; }

        public ICommand ReadDataListCountCmd { get; set; }
        public ICommand ReadDataListItemCmd { get; set; }
        public ICommand ReadDataListItemRepeatCmd { get; set; }
        public IResponseCommand SendDataListItemCmd { get; protected set; }

        /// <summary>True when both are of the same kind, whichever family's prototype they were copied from.</summary>
        public bool IsTypeOf(DataListType type)
        {
            return type != null && type.name == name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
