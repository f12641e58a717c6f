/*
 * Turns the stored result rows of one measured function into a summary TestResult and a lazily
 * built list of detail lines, and carries status edits made on those details back into the rows.
 * AppendTestResultRow rebuilds the summary at once and drops the cached details, and the next read
 * of TestResultDetailsList builds them again from all rows. A detail's Status change reaches
 * details_PropertyChanged, which writes the row, rebuilds the summary and stamps its status into
 * every row's FunctionStatus. Subclasses supply the conversion to and from the plug-ins' Function
 * and the trend, and may override both builders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.InstrumentPlugins;
using GarreBex.Util;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>
    /// Base of the measured functions: collects the function's stored result rows, builds the
    /// summary line (TestResult) as each row arrives and the detail lines on first use. By
    /// default the summary is the first row with the worst status of all rows, and every row
    /// is a detail line, the first one with the function's caption, limit and parameters.
    /// </summary>
    [Serializable]
    public abstract class AFunction : IFunction, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of ApplianceId and of the parameter table; createTestResultDetailsList reads it,
        /// so it has to be set before details are built from any row.
        /// </summary>
        protected internal BrowserDataSet.AppliancesRow applianceRow;
        protected string name;
        protected TestResult testResult;
        /// <summary>
        /// Rows in the order they were appended; the first one supplies the summary's fields, the
        /// parameter table and the only caption among the details.
        /// </summary>
        protected List<TestResultsDataSet.TestResultsRow> resultRows = new List<TestResultsDataSet.TestResultsRow>();
        /// <summary>Rule of the trend; functions that set none compare like BelowLimit.</summary>
        protected IResultStatusRule resultStatusRule = ResultStatusRules.ResultStatusRules.BelowLimit;
        /// <summary>
        /// Null means not built yet; AppendTestResultRow sets it back to null so the next read
        /// builds it from all rows.
        /// </summary>
        protected TestResultDetailsList testResultDetailsList;

        /// <summary>
        /// The attribute targets the event's backing field, so subscribers are left out when the
        /// function is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected AFunction()
        {
        }

        protected AFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
        {
            this.applianceRow = applianceRow;
            this.name = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int ApplianceId
        {
            get
            {
                if (applianceRow != null)
                    return applianceRow.ApplianceId;
                // Without an appliance row the summary's appliance id is used, and 0 when no row
                // has been appended yet.
                return testResult != null ? testResult.ApplianceId : 0;
            }
        }

        public TestResult TestResult
        {
            get { return testResult; }
        }

        public virtual TestResultDetailsList TestResultDetailsList
        {
            get
            {
                if (testResultDetailsList == null)
                    createTestResultDetailsList();
                return testResultDetailsList;
            }
        }

        /// <summary>The ids of the stored functions this function is built from.</summary>
        internal IEnumerable<int> FunctionIds
        {
            get
            {
                List<int> ids = new List<int>();
                foreach (TestResultsDataSet.TestResultsRow row in resultRows)
                {
                    // Rows without a function id are skipped and repeats are kept once, so ids 5,
                    // 5, 7 give 5 and 7.
                    if (!row.IsFunctionIdNull() && !ids.Contains(row.FunctionId))
                        ids.Add(row.FunctionId);
                }
                return ids;
            }
        }

        /// <summary>Adds a stored result row; the summary is built again and the details on next use.</summary>
        public void AppendTestResultRow(TestResultsDataSet.TestResultsRow row)
        {
            resultRows.Add(row);
            testResultDetailsList = null;
            // Runs after the Add so the new row takes part in the worst-status search.
            setTestResult();
        }

        public abstract Function GetFunction();

        public abstract void SetFunction(Function function);

        public abstract void FindTrend(IFunction comparedFunction);

        protected virtual void setTestResult()
        {
            if (resultRows.Count == 0)
                return;
            // The instance is created once and then refilled through SetValues, so code holding
            // the TestResult keeps the same object.
            if (testResult == null)
                testResult = new TestResult();

            // Every field except the status comes from the first row only; later rows count only
            // toward the status.
            TestResultsDataSet.TestResultsRow row = resultRows[0];
            TestResult result = new TestResult();
            if (!row.IsResultIdNull())
                result.ResultId = row.ResultId;
            if (!row.IsFunctionIdNull())
                result.FunctionId = row.FunctionId;
            if (!row.IsFunctionNameNull())
                result.FunctionName = row.FunctionName;
            if (!row.IsFunctionCaptionNull())
                result.Caption = row.FunctionCaption;
            if (!row.IsLimitIdNull())
                result.LimitId = row.LimitId;
            if (!row.IsLimitNameNull())
                result.LimitName = row.LimitName;
            if (!row.IsLimitNull())
                result.Limit = row.Limit;
            if (!row.IsResultNull())
                result.Result1 = row.Result;
            if (!row.IsLevel1Null())
                result.Level1 = row.Level1;
            if (!row.IsLevel2Null())
                result.Level2 = row.Level2;
            if (!row.IsTestDateNull())
                result.TestDate = row.TestDate;
            result.FunctionTypeId = row.FunctionTypeId;
            result.ApplianceId = row.ApplianceId;
            result.Function = this;

            bool first = true;
            foreach (TestResultsDataSet.TestResultsRow resultRow in resultRows)
            {
                // ResultStatus wins over FunctionStatus; a row with neither is left out of the
                // comparison.
                short status;
                if (!resultRow.IsResultStatusNull())
                    status = resultRow.ResultStatus;
                else if (!resultRow.IsFunctionStatusNull())
                    status = resultRow.FunctionStatus;
                else
                    continue;
                // The first usable status is taken whatever it is, then only higher ones, so
                // statuses 1, none, 3, 2 give 3. With no usable status, Status stays as the new
                // TestResult leaves it.
                if (first || status > result.Status)
                    result.Status = status;
                first = false;
            }

            testResult.SetValues(result);
        }

        protected virtual void createTestResultDetailsList()
        {
            if (resultRows.Count == 0)
                return;

            testResultDetailsList = new TestResultDetailsList();
            // Parameters are looked up by the first row's function id only.
            TestResultsDataSet.FunctionParametersDataTable parameterTable =
                applianceRow.TestResultCollection.GetParameters(resultRows[0].FunctionId);

            for (int i = 0; i < resultRows.Count; i++)
            {
                TestResultsDataSet.TestResultsRow row = resultRows[i];
                TestResultDetails details = new TestResultDetails(this);
                if (!row.IsResultIdNull())
                    details.ResultId = row.ResultId;
                if (!row.IsLimitNull())
                    details.Limit = row.Limit;
                if (!row.IsResultNull())
                    details.Result = row.Result;
                if (!row.IsQuantityNull())
                    details.Quantity = row.Quantity;
                if (!row.IsResultStatusNull())
                    details.Status = row.ResultStatus;
                else if (!row.IsFunctionStatusNull())
                    details.Status = row.FunctionStatus;

                // Only the first detail line carries the caption and the parameters; the others
                // show just their own result, limit and status.
                if (i == 0)
                {
                    if (!row.IsFunctionCaptionNull())
                        details.Caption = row.FunctionCaption;
                    int index = 0;
                    foreach (TestResultsDataSet.FunctionParametersRow parameterRow in parameterTable)
                    {
                        // Parameters go into slots by position; with more than nine,
                        // setParameter's switch matches none from the tenth on, so those are
                        // dropped.
                        setParameter(details, index++, createNameValue(parameterRow));
                    }
                }

                testResultDetailsList.Add(details);
                // Subscribing ties later status edits of this line back to its row through
                // details_PropertyChanged.
                details.PropertyChanged += details_PropertyChanged;
            }
        }

        private static void setParameter(TestResultDetails details, int index, NameValuePair value)
        {
            switch (index)
            {
                case 0: details.Parameter1 = value; break;
                case 1: details.Parameter2 = value; break;
                case 2: details.Parameter3 = value; break;
                case 3: details.Parameter4 = value; break;
                case 4: details.Parameter5 = value; break;
                case 5: details.Parameter6 = value; break;
                case 6: details.Parameter7 = value; break;
                case 7: details.Parameter8 = value; break;
                case 8: details.Parameter9 = value; break;
            }
        }

        /// <summary>
        /// A changed detail status is written into its result row (the function's status where the
        /// detail has no result), the summary is built again and becomes the function's status.
        /// </summary>
        protected virtual void details_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TestResultDetails details = sender as TestResultDetails;
            // Only Status changes are carried back; other property changes are ignored.
            if (details == null || !e.PropertyName.Equals("Status"))
                return;
            foreach (TestResultsDataSet.TestResultsRow row in resultRows)
            {
                // A row without a result id is matched by a detail whose ResultId is still 0,
                // which is what createTestResultDetailsList leaves for such rows.
                if (row.IsResultIdNull() ? details.ResultId == 0 : row.ResultId == details.ResultId)
                {
                    // Function-level rows keep their status in FunctionStatus and result rows in
                    // ResultStatus; an unchanged status returns without rebuilding anything.
                    if (row.IsResultIdNull())
                        row.FunctionStatus = details.Status;
                    else if (row.IsResultStatusNull() || row.ResultStatus != details.Status)
                        row.ResultStatus = details.Status;
                    else
                        return;
                    // The summary is rebuilt from the updated rows, then its worst status goes
                    // into every row's FunctionStatus: with results 1 and 2 and one changed to 3,
                    // all rows get FunctionStatus 3.
                    setTestResult();
                    foreach (TestResultsDataSet.TestResultsRow functionRow in resultRows)
                        functionRow.FunctionStatus = testResult.Status;
                    return;
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a handler removed between the check and the call
            // from leaving a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>A parameter for display: its caption (or its name when it has none), its name and its value.</summary>
        protected NameValuePair createNameValue(TestResultsDataSet.FunctionParametersRow row)
        {
            // A null stored value becomes an empty string, so the pair gets text rather than null
            // as its value.
            string value = row.IsValueNull() ? string.Empty : row.Value;
            string caption = string.IsNullOrEmpty(row.Caption) ? row.Name : row.Caption;
            return new NameValuePair(caption, row.Name, value);
        }
    }
}
