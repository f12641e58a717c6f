using GarreBex.BusinessLayer;

namespace GarreBex.Reports
{
    /// <summary>
    /// A multiservicer (XA) appliance of a summary report, held in ApplianceReportCollection beside
    /// PAT appliances and read back as one of them. The first commit's code only names it; no
    /// report creates one.
    /// </summary>
    public class XAStiReportAppliance : PATStiReportAppliance
    {
        public XAStiReportAppliance(BrowserDataSet.AppliancesRow applianceRow) : base(applianceRow)
        {
        }
    }
}
