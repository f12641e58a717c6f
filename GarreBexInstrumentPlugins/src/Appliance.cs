using System;
using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>An appliance record read from or sent to an instrument, with its tests.</summary>
    public class Appliance
    {
        private AutoTests autoTests = new AutoTests();
        private Functions functions = new Functions();
        private Dictionary<string, string> additionalProperties = new Dictionary<string, string>();

        public Appliance()
        {
            ShowLocation = true;
            PrepareForStore = true;
        }

        /// <summary>The appliance's tag.</summary>
        public string ApplianceId { get; set; }
        public string ApplianceName { get; set; }
        public string Appliance2Id { get; set; }
        public string Appliance2Name { get; set; }
        public string Building { get; set; }
        public string Location { get; set; }
        public string Site { get; set; }
        public string UserName { get; set; }
        public string Comment { get; set; }
        public string RepairCode { get; set; }
        public string Attachments { get; set; }
        public Status Status { get; set; }
        public DateTime? TestDate { get; set; }
        public DateTime? RetestDate { get; set; }
        /// <summary>Number of result records that follow the appliance record (multiservicer instruments).</summary>
        public int ResultNo { get; set; }
        public bool ShowLocation { get; set; }
        /// <summary>False for a placeholder that only keeps the progress count.</summary>
        public bool PrepareForStore { get; set; }

        public AutoTests AutoTests
        {
            get { return autoTests; }
            set { autoTests = value; }
        }

        public Functions Functions
        {
            get { return functions; }
        }

        public Dictionary<string, string> AdditionalProperties
        {
            get { return additionalProperties; }
        }
    }
}
