/*
 * Holds one detail line of a measured function: the owning function fixed at construction, the
 * result's caption, limit, value and quantity, up to nine name/value parameters, and a status
 * whose setter raises PropertyChanged so bound views refresh.
 */
using System.ComponentModel;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.Util;

namespace GarreBex.BusinessLayer
{
    /// <summary>A detail line of a function; a change of its status is reported to the owning function.</summary>
    public class TestResultDetails : ITestResultDetails, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the constructor and read through Owner; the constructor does not check it,
        /// so it is null when the caller passes null.
        /// </summary>
        private readonly IFunction owner;
        private short status;

        public event PropertyChangedEventHandler PropertyChanged;

        public TestResultDetails(IFunction owner)
        {
            this.owner = owner;
        }

        public IFunction Owner
        {
            get { return owner; }
        }

        public int ResultId { get; set; }
        public string Caption { get; set; }
        public string Limit { get; set; }
        public string Result { get; set; }
        public string Quantity { get; set; }
        public NameValuePair Parameter1 { get; set; }
        public NameValuePair Parameter2 { get; set; }
        public NameValuePair Parameter3 { get; set; }
        public NameValuePair Parameter4 { get; set; }
        public NameValuePair Parameter5 { get; set; }
        public NameValuePair Parameter6 { get; set; }
        public NameValuePair Parameter7 { get; set; }
        public NameValuePair Parameter8 { get; set; }
        public NameValuePair Parameter9 { get; set; }

        /// <summary>A <see cref="GarreBex.InstrumentPlugins.Status"/> value.</summary>
        public short Status
        {
            get { return status; }
            set
            {
                status = value;
                // Raised on every assignment, even when the value is unchanged; copying the
                // handler to a local first keeps a subscriber removed between the check and the
                // call from leaving it null.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("Status"));
            }
        }
    }
}
