using System;
using System.ComponentModel;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.BusinessLayer.ResultStatusRules;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The summary line of one measured function of an appliance, as the results grid shows it,
    /// with the trend against the same function of an earlier test.
    /// </summary>
    public class TestResult : INotifyPropertyChanged
    {
        private string result1;
        private string result2;
        private short status;
        private ResultComparison trend;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ApplianceId { get; set; }
        public int FunctionId { get; set; }
        public int FunctionTypeId { get; set; }
        public string FunctionName { get; set; }
        public string Caption { get; set; }
        public int ResultId { get; set; }
        public int LimitId { get; set; }
        public string LimitName { get; set; }
        public string Limit { get; set; }
        public string Level1 { get; set; }
        public string Level2 { get; set; }
        public DateTime TestDate { get; set; }
        /// <summary>The function the line belongs to (null for a placeholder).</summary>
        public IFunction Function { get; set; }
        /// <summary>True for an empty line that stands for a function the shown appliance lacks.</summary>
        public bool IsPlaceholder { get; private set; }

        public string Result1
        {
            get { return result1; }
            set
            {
                result1 = value;
                OnPropertyChanged("Result1");
            }
        }

        public string Result2
        {
            get { return result2; }
            set
            {
                result2 = value;
                OnPropertyChanged("Result2");
            }
        }

        /// <summary>A <see cref="GarreBex.InstrumentPlugins.Status"/> value.</summary>
        public short Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        public ResultComparison Trend
        {
            get { return trend; }
            set
            {
                trend = value;
                OnPropertyChanged("Trend");
            }
        }

        /// <summary>
        /// An empty line of the same function (type, name, caption) that stands in the list where
        /// the shown appliance has no result of it.
        /// </summary>
        public static TestResult CreatePlaceholder(TestResult testResult)
        {
            TestResult placeholder = new TestResult();
            placeholder.FunctionTypeId = testResult.FunctionTypeId;
            placeholder.FunctionName = testResult.FunctionName;
            placeholder.Caption = testResult.Caption;
            placeholder.ApplianceId = testResult.ApplianceId;
            placeholder.IsPlaceholder = true;
            return placeholder;
        }

        /// <summary>Takes over every value of the given line (nothing when it is null).</summary>
        public void SetValues(TestResult testResult)
        {
            if (testResult == null)
                return;
            ApplianceId = testResult.ApplianceId;
            FunctionId = testResult.FunctionId;
            FunctionTypeId = testResult.FunctionTypeId;
            FunctionName = testResult.FunctionName;
            Caption = testResult.Caption;
            ResultId = testResult.ResultId;
            LimitId = testResult.LimitId;
            LimitName = testResult.LimitName;
            Limit = testResult.Limit;
            Level1 = testResult.Level1;
            Level2 = testResult.Level2;
            TestDate = testResult.TestDate;
            Function = testResult.Function;
            IsPlaceholder = testResult.IsPlaceholder;
            Result1 = testResult.Result1;
            Result2 = testResult.Result2;
            Status = testResult.Status;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
