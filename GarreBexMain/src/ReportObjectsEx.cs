using System;
using System.Collections;

namespace GarreBex.Main
{
    /// <summary>
    /// Rooms of an export (ExportDataTableCreator, ExportDataTableMESMCreator), each with the
    /// result rows of its appliances.
    /// </summary>
    public class RoomPATReportCollection : CollectionBase
    {
        public void Add(RoomPATReportEx room)
        {
            this.List.Add(room);
        }
    }

    /// <summary>
    /// One room (premises) of an export with its ids. RoomId 0 marks the empty group an export
    /// starts with; BuildingId is -1 for a premises without a parent.
    /// </summary>
    public class RoomPATReportEx
    {
        private PATStiResultReportExCollection patResultReportAppliancesCollection = new PATStiResultReportExCollection();

        public int RoomId { get; set; }
        public string RoomName { get; set; }
        public string Project { get; set; }
        public int ProjectId { get; set; }
        public string Building { get; set; }
        public int BuildingId { get; set; }

        public PATStiResultReportExCollection PatResultReportAppliancesCollection
        {
            get { return patResultReportAppliancesCollection; }
        }
    }

    public class PATStiResultReportExCollection : CollectionBase
    {
        public void Add(PATStiResultReportEx appliance)
        {
            this.List.Add(appliance);
        }
    }

    /// <summary>
    /// One export row: one result detail of one function of an appliance, with the appliance's
    /// data repeated. Status is the detail's status number, FunctionStatus its text (or number).
    /// </summary>
    public class PATStiResultReportEx
    {
        public bool IsFirstResult { get; set; }
        public string ApplianceId { get; set; }
        public string ApplianceTag { get; set; }
        public string ApplianceName { get; set; }
        public string Comment { get; set; }
        public string UserName { get; set; }
        public string SiteData { get; set; }
        public string ActivityCode { get; set; }
        public string AppStatus { get; set; }
        public string ApplianceResult { get; set; }
        public int FunctionId { get; set; }
        public string FunctionName { get; set; }
        public string FunctionResult1 { get; set; }
        public string FunctionResult2 { get; set; }
        public string FunctionLimit { get; set; }
        public string FunctionStatus { get; set; }
        public short Status { get; set; }
        public string Quantity { get; set; }
        public string Level1 { get; set; }
        public string Level2 { get; set; }
        public string InstrumentId { get; set; }
        public string InstrumentId2 { get; set; }
        public string Parameter1 { get; set; }
        public string Parameter2 { get; set; }
        public string Parameter3 { get; set; }
        public string Parameter4 { get; set; }
        public string Parameter5 { get; set; }
        public string Parameter6 { get; set; }
        public string Parameter7 { get; set; }
        public string Parameter1Name { get; set; }
        public string Parameter2Name { get; set; }
        public string Parameter3Name { get; set; }
        public string Parameter4Name { get; set; }
        public string Parameter5Name { get; set; }
        public string Parameter6Name { get; set; }
        public string Parameter7Name { get; set; }
        /// <summary>DateTime.MinValue when the appliance has no retest date.</summary>
        public DateTime RetestDate { get; set; }
        public DateTime TestDate { get; set; }
    }

    /// <summary>
    /// First-page values of an export: the first test date, whether any appliance did not pass
    /// and the number of result rows.
    /// </summary>
    public class ReportDataEx
    {
        public DateTime StartTesting { get; set; }
        public bool FaultsFound { get; set; }
        public int ResultsNumber { get; set; }
    }
}
