namespace GarreBex.Reports
{
    /// <summary>
    /// A multiservicer (XA) appliance of a summary report, held in ApplianceReportCollection beside
    /// PAT appliances. The first commit's code only names it; no report creates one.
    /// </summary>
    public class XAStiReportAppliance
    {
    }
}
