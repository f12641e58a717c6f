using System;

namespace GarreBex.Reports
{
    /// <summary>
    /// Values of a report's first page: the testing period, the next inspection, whether faults
    /// were found and how many results the report holds.
    /// </summary>
    public class ReportData
    {
        public DateTime StartTesting { get; set; }
        public DateTime EndTesting { get; set; }
        public DateTime NextInspection { get; set; }
        public DateTime Retest { get; set; }
        public bool FaultsFound { get; set; }
        public bool IsPassConditional { get; set; }
        public int ResultsNumber { get; set; }
    }
}
