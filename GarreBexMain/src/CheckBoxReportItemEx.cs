/*
 * Holds one row of a check report: an integer function index plus name, reference, high and low
 * limits, result, status and group, all stored as text. The property setters only store values and
 * raise no event. PropertyChanged fires only through RaisePropertyChanged, which is protected.
 * CreateShallowCopy duplicates a row field by field.
 */
using System.ComponentModel;

namespace GarreBex.Main 

{
    #region CheckBoxReportItem

    public class CheckBoxReportItemEx : INotifyPropertyChanged
    {
        int functionIndex;
        /// <summary>
        /// Limits and result stay as plain strings, and nothing in this class parses or compares
        /// them.
        /// </summary>
        string functionName, reference, limitHi, limitLo, result, status, group;

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion INotifyPropertyChanged Members

        public CheckBoxReportItemEx()
        {
        }

        /// <summary>
        /// Creates a shallow copy of this object, copying all fields from this object to a new one.
        /// </summary>
        public CheckBoxReportItemEx CreateShallowCopy()
        {
            // MemberwiseClone copies every field, including the PropertyChanged delegate, so the
            // copy notifies the same subscribers as the original. Strings are immutable, so
            // setting a property on the copy leaves the original unchanged.
            return this.MemberwiseClone() as CheckBoxReportItemEx;
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // The event field is null while nobody has subscribed, and this check stops the call
            // from throwing NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region Properties Definitions

        public int FunctionIndex
        {
            get { return this.functionIndex; }
            set { this.functionIndex = value; }
        }

        public string FunctionName
        {
            get { return this.functionName; }
            set { this.functionName = value; }
        }

        public string Reference
        {
            get { return this.reference; }
            set { this.reference = value; }
        }

        public string LimitHi
        {
            get { return this.limitHi; }
            set { this.limitHi = value; }
        }

        public string LimitLo
        {
            get { return this.limitLo; }
            set { this.limitLo = value; }
        }

        public string Result
        {
            get { return this.result; }
            set { this.result = value; }
        }

        public string Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        public string Group
        {
            get { return this.group; }
            set { this.group = value; }
        }
        #endregion Properties Definitions

    }
    #endregion CheckBoxReportItem


}
