using System;

namespace GarreBex.Reports
{
    /// <summary>
    /// One row of a detailed report: one result detail of one function of an appliance, with the
    /// appliance's data repeated on every row. IsFirstResult marks the first detail of a function.
    /// </summary>
    public class PATStiResultReport
    {
        public bool IsFirstResult { get; set; }
        public string ApplianceId { get; set; }
        public string ApplianceTag { get; set; }
        public string ApplianceName { get; set; }
        public string SiteData { get; set; }
        public string Location { get; set; }
        public string Comment { get; set; }
        public string SerialNumber { get; set; }
        public string UserName { get; set; }
        public string AppStatus { get; set; }
        public string FunctionName { get; set; }
        public string FunctionResult1 { get; set; }
        public string FunctionLimit { get; set; }
        public string FunctionStatus { get; set; }
        public string Quantity { get; set; }
        public string Level1 { get; set; }
        public string Level2 { get; set; }
        public string Parameter1 { get; set; }
        public string Parameter2 { get; set; }
        public string Parameter3 { get; set; }
        public string Parameter4 { get; set; }
        public string Parameter5 { get; set; }
        public string Parameter6 { get; set; }
        public string Parameter7 { get; set; }
        public string Parameter8 { get; set; }
        public string Parameter9 { get; set; }
        /// <summary>DateTime.MinValue when the appliance has no retest date.</summary>
        public DateTime RetestDate { get; set; }
        public DateTime TestDate { get; set; }
    }
}
