namespace GarreBex.Reports
{
    /// <summary>
    /// One checked function of a test instrument record (check-box report). Limits, result and
    /// status are kept as the stored texts.
    /// </summary>
    public class CheckBoxReportItem
    {
        public int FunctionIndex { get; set; }
        public string FunctionName { get; set; }
        public string Reference { get; set; }
        public string LimitLo { get; set; }
        public string LimitHi { get; set; }
        public string Result { get; set; }
        public string Status { get; set; }
        public string Group { get; set; }
    }
}
