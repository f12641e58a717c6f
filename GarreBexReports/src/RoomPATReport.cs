namespace GarreBex.Reports
{
    /// <summary>
    /// One room (premises) of a report with its appliances (summary reports) or its result rows
    /// (detailed reports). RoomId 0 marks the empty group a report starts with.
    /// </summary>
    public class RoomPATReport
    {
        private ApplianceReportCollection patReportAppliancesCollection = new ApplianceReportCollection();
        private ApplianceResultReportCollection patResultReportAppliancesCollection = new ApplianceResultReportCollection();

        public int RoomId { get; set; }
        public string Project { get; set; }
        public string Building { get; set; }
        public string RoomName { get; set; }

        public ApplianceReportCollection PatReportAppliancesCollection
        {
            get { return patReportAppliancesCollection; }
            set { patReportAppliancesCollection = value; }
        }

        public ApplianceResultReportCollection PatResultReportAppliancesCollection
        {
            get { return patResultReportAppliancesCollection; }
            set { patResultReportAppliancesCollection = value; }
        }
    }
}
