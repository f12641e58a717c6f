/*
 * Presents a result named RCDt that spans several rows, where each row becomes its own detail with
 * its own parameters. The summary result fails when any row failed. FindTrend does nothing, so no
 * trend is ever set.
 */
using System;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer.Factories;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class RCDtFunction : AFunction
    {
        /// <summary>
        /// Sets the name field directly. The public constructor chains here rather than to the base
        /// constructor, so it assigns the appliance row itself.
        /// </summary>
        protected RCDtFunction()
        {
            this.name = "RCDt";
        }

        public RCDtFunction(BrowserDataSet.AppliancesRow applianceRow)
            :this()
        {
            this.applianceRow = applianceRow;
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.RCDtRule;
        }

        #region IFunction Members

        public override void FindTrend(IFunction function)
        {
        }

        #endregion

        /// <summary>
        /// Unlike the other functions, each row looks up the parameters of its own FunctionId and
        /// takes its caption from FunctionCaption. The counter only advances past rows other than
        /// Multipart, so the first three remaining rows fill Parameter1 to Parameter3 wherever
        /// Multipart sits.
        /// </summary>
        protected override void createTestResultDetailsList()
        {
            if (this.resultRows.Count == 0)
            {
                return;
            }

            this.testResultDetailsList = new TestResultDetailsList();
              foreach (TestResultsDataSet.TestResultsRow resultRow in this.resultRows)
            {

                  TestResultsDataSet.FunctionParametersDataTable paramTable =
                      this.applianceRow.TestResultCollection.GetParameters(resultRow.FunctionId);

                TestResultDetails details = new TestResultDetails(this);
                details.ResultId = resultRow.ResultId;
                details.Caption = resultRow.FunctionCaption;

                if (!resultRow.IsLimitNull())
                {
                    details.Limit = resultRow.Limit;
                }

                if (!resultRow.IsResultNull())
                {
                    details.Result = resultRow.Result;
                }

                if (!resultRow.IsResultStatusNull())
                {
                    details.Status = resultRow.ResultStatus;
                }
                else if (!resultRow.IsFunctionStatusNull())
                {
                    details.Status = resultRow.FunctionStatus;
                }

                int index = -1;
                foreach (TestResultsDataSet.FunctionParametersRow parameterRow in paramTable)
                {
                    if (!parameterRow.Name.Equals("Multipart"))
                    {
                        index++;
                        if (index == 0)
                        {
                            details.Parameter1 = createNameValue(parameterRow);
                        }
                        else if (index == 1)
                        {
                            details.Parameter2 = createNameValue(parameterRow);
                        }
                        else if(index == 2)
                        {
                            details.Parameter3 = createNameValue(parameterRow);
                        }else
                        {
                            break;
                        }
                    }
                }

                this.testResultDetailsList.Add(details);
                details.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(details_PropertyChanged);
            }
        }

        /// <summary>
        /// Header fields come from the first row, so at least one row must exist. The status is
        /// FAIL when any row's ResultStatus is FAIL and PASS otherwise, including when every status
        /// is null.
        /// </summary>
        protected override void setTestResult()
        {
            if (testResult == null)
            {
                testResult = new TestResult();
            }

            testResult.ApplianceId = applianceRow.ApplianceId;
            testResult.FunctionId = resultRows[0].FunctionId;
            testResult.FunctionName = this.Name;
            testResult.TestDate = resultRows[0].TestDate;
            testResult.Function = this;

            Status status = GarreBex.InstrumentPlugins.Status.PASS;
            foreach (TestResultsDataSet.TestResultsRow resultRow in this.resultRows)
            {
                if (!resultRow.IsResultStatusNull() && resultRow.ResultStatus == (short)Status.FAIL)
                {
                    status = GarreBex.InstrumentPlugins.Status.FAIL;
                    break;
                }
            }
            this.TestResult.Status = (short)status;
        }

        /// <summary>
        /// Built on first access. With no rows createTestResultDetailsList leaves the list null, so
        /// each later access tries to build it again.
        /// </summary>
        public override TestResultDetailsList TestResultDetailsList
        {
            get
            {
                if (testResultDetailsList == null)
                {
                    createTestResultDetailsList();
                }

                return testResultDetailsList;
            }
        }

        #region IFunction Members

        public override InstrumentPlugins.Function GetFunction()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void SetFunction(InstrumentPlugins.Function function)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
