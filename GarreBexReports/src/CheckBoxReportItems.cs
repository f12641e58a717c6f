using System;

namespace GarreBex.Reports
{
    /// <summary>
    /// One test instrument record of the check-box report: the instrument, its serial number, the
    /// test date, the overall status and the checked functions.
    /// </summary>
    public class CheckBoxReportItems
    {
        private CheckBoxItemsCollection checkBoxCollection = new CheckBoxItemsCollection();

        public string InstrumentName { get; set; }
        public string Serial { get; set; }
        public DateTime? TestDate { get; set; }
        public string OverallStatus { get; set; }

        public CheckBoxItemsCollection CheckBoxCollection
        {
            get { return checkBoxCollection; }
            set { checkBoxCollection = value; }
        }
    }
}
