/*
 * Handles a test function whose outcome is a status rather than a measured value. When a detail's
 * Status is edited, the new value is written into the first result row's FunctionStatus and the
 * summary result is rebuilt. FindTrend compares this function's summary status with another
 * function's and sets the trend.
 */
using System;
using System.ComponentModel;
using GarreBex.BusinessLayer.DataLayerControl;



namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class StatusFunction : AFunction
    {


        public StatusFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
        {
            this.applianceRow = applianceRow;
        }

        protected override void details_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {




            TestResultDetails details = sender as TestResultDetails;

            // Nothing happens when no rows are loaded, and only changes to the Status property are
            // acted on.
            if (this.resultRows != null)
            {
                if (this.resultRows.Count == 0)
                    return;

                if (e.PropertyName.Equals("Status"))
                {
                    // The value is written back and the result rebuilt only when the status
                    // actually differs, so setting the same status twice triggers no recompute.
                    if (this.resultRows[0].FunctionStatus != details.Status)
                    {
                        this.resultRows[0].FunctionStatus = details.Status;
                        this.setTestResult();

                    }


                }

            }
        }

        public override InstrumentPlugins.Function GetFunction()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void SetFunction(InstrumentPlugins.Function function)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void FindTrend(IFunction comparedFunction)
        {
            // Without a compared function or its test result, Trend is left as it was.
            if (comparedFunction == null || comparedFunction.TestResult == null)
                return;

            // A lower status than the compared one counts as better, a higher one as worse. The
            // sign of the CompareTo result selects the case.
            switch (Math.Sign((this.TestResult.Status).CompareTo(comparedFunction.TestResult.Status)))
            {
                // For example, status 0 against 2 gives Sign(-2) = -1, so the trend is IsBetter.
                case -1:
                    {
                        this.TestResult.Trend = ResultStatusRules.ResultComparison.IsBetter;
                        break;
                    }
                case 0:
                    {
                        this.TestResult.Trend = ResultStatusRules.ResultComparison.IsEqual;
                        break;
                    }
                case 1:
                    {
                        this.TestResult.Trend = ResultStatusRules.ResultComparison.IsWorse;
                        break;
                    }
                default:
                    {
                        this.TestResult.Trend = ResultStatusRules.ResultComparison.IsEqual;
                        break;
                    }


            }
        }
    }

}
