namespace GarreBex.Reports
{
    /// <summary>
    /// An instrument used for the measurements of a report, held by UsedInstrumentCollection. The
    /// first commit's code only names it; the reports list their instruments from the PATS table
    /// (ApplianceRowCollection.FindReferencedPats).
    /// </summary>
    public class UsedInstrument
    {
    }
}
