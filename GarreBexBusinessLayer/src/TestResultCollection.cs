/*
 * Builds a bindable list of test results for one appliance. The constructor loads that appliance's
 * result rows for the current culture, then walks them in order, grouping consecutive rows into
 * function objects and adding each function's TestResult to the list. RCDt, RCD and PRCD rows are
 * grouped by their Multipart marker, where "1" starts a new group, rather than by function id
 * alone. Parameter and result updates and the table accessors all go through the data set loaded
 * by the constructor.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Resources;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.Util;


namespace GarreBex.BusinessLayer
{
    public class TestResultCollection : BindingList<TestResult>
    {
        private BrowserDataSet.AppliancesRow applianceRow;

        private TestResultsDataSet testResultsDataSet;

        private bool hasSecondResult;
        /// <summary>
        /// Holds the function objects in creation order; createCollection copies their TestResults
        /// into this list after every row is grouped.
        /// </summary>
        private Functions functions = new Functions();
        #region Constructors

        private TestResultCollection()
        {

        }

        public TestResultCollection(BrowserDataSet.AppliancesRow applianceRow)
        {
            this.applianceRow = applianceRow;
            // Results are fetched for the thread's current culture name, and the whole collection
            // is built immediately from them.
            testResultsDataSet = TestResultsDataSet.GetResults(applianceRow, CultureInfo.CurrentCulture.Name);


            createCollection();
        }

        #endregion
        #region Public Methods

        public TestResultsDataSet.FunctionParametersDataTable GetParameters(int functionId)
        {

            // Fills the parameters for functionId first, so the returned table reflects that
            // function.
            testResultsDataSet.FillParameters(functionId);

            return testResultsDataSet.FunctionParameters;
        }
        #endregion

        #region Internal Methods
        internal void UpdateParameters()
        {
            testResultsDataSet.UpdateParameters();
        }
        internal void UpdateResults()
        {
            testResultsDataSet.UpdateResults();
        }
        #endregion
        internal void DeleteFunction(IFunction function)
        {
            this.functions.DeleteFunction(function);
        }
        #region Properties

        internal TestResultsDataSet.MeasurementsDataTable PastAppliances
        {
            get { return testResultsDataSet.Measurements; }
        }

        public BrowserDataSet.AppliancesRow ApplianceRow
        {
            get { return applianceRow; }
        }

        public bool HasSecondResult
        {
            get { return hasSecondResult; }
        }

        internal TestResultsDataSet.TestResultsDataTable TestResults
        {
            get { return testResultsDataSet.TestResults; }
        }

        #endregion
        #region Private Methods

        private void createCollection()
        {
            TestResultsDataSet.TestResultsDataTable testResults =  testResultsDataSet.TestResults;

            this.Clear();
            // Starts at -1 so that the first non-RCDt row, assuming non-negative ids, differs from
            // it and creates a function.
            int functionId = -1;
            IFunction function= null;
            RCDtFunction rcdTFunction = null;
           
            
            foreach (TestResultsDataSet.TestResultsRow row in testResults)
            {
                // Placeholder rows are skipped entirely and do not change functionId, so the rows
                // on either side of them can still group together.
                if (!row.FunctionName.Equals(Utility.Constants.PlaceholderFunction))
                {
                    if (MString.Equals(row.FunctionName, "RCDt"))
                    {
                        // Creates an RCDt function for the first RCDt row and again whenever
                        // Multipart is "1". Rows with Multipart values 1, 2, 3, 1 therefore yield
                        // two functions of two rows each.
                        if (rcdTFunction== null  || row.Multipart.Equals("1"))
                        {
                            rcdTFunction = new RCDtFunction(applianceRow);
                            function = rcdTFunction;
                            functions.Add(function);
                        }
                    }
                    else if ((MString.Equals(row.FunctionName, "RCD") && functionId != row.FunctionId) ||
                        MString.Equals(row.FunctionName, "PRCD"))
                    {
                        // An RCD or PRCD row with no Multipart value and a new id gets a standard
                        // function. Multipart "1" starts a SpecialRCDFunction. Any other value
                        // appends the row to the current function.
                        if (row.IsMultipartNull() && functionId != row.FunctionId)
                        {
                            function = Functions.CreateFunction(applianceRow, row.FunctionName);
                            functions.Add(function);
                        }
                        else if (!row.IsMultipartNull() && row.Multipart.Equals("1"))
                        {
                            function = new SpecialRCDFunction(applianceRow, row.FunctionName);
                            functions.Add(function);
                        }
                    }
                    else if (functionId != row.FunctionId)
                    {

                        function = Functions.CreateFunction(applianceRow, row.FunctionName);
                        functions.Add(function);

                    }
                    // Each kept row joins whichever function is current, so the order of the
                    // result rows decides the grouping.
                    function.AppendTestResultRow(row);
                    functionId = row.FunctionId;
                }

            }


            foreach (var item in this.functions)
            {
                this.Add(item.TestResult);
            }
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
        }

        private void calculateStatus()
        {
            short status = 0;

            foreach (TestResult result in this)
            {
                
                // Takes the highest status across all results.
                status = Math.Max(status, result.Status);
            }
            // The status is written back when it is 2 or when the appliance's status is not 4. For
            // example, a maximum of 1 leaves an appliance with status 4 unchanged.
            if (status == 2 || applianceRow.Status != 4)
            {
                applianceRow.Status = status;
                if (applianceRow.RowState != DataRowState.Unchanged)
                    applianceRow.AcceptChanges();
            }
        }


        #endregion
    }
}
