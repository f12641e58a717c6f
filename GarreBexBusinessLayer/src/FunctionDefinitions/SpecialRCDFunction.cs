/*
 * Represents an RCD test that spans several result rows. It builds one detail per row and one
 * summary result whose status is raised by failing rows. The details list is built lazily on the
 * first read of TestResultDetailsList. Each row's parameters are looked up by that row's own
 * FunctionId. The first detail shows all of them, while later details show only Phase and
 * Multiplicator, and those only when the row's quantity is not "Uc".
 */
using System;
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.InstrumentPlugins;
using GarreBex.Util;
using System.ComponentModel;
using GarreBex.BusinessLayer.Properties;
using NLog;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class SpecialRCDFunction : AFunction
    {
                private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This constructor only sets the default name "RCD", and the public constructors chain
        /// through it. So new SpecialRCDFunction(row) is named "RCD", and the two-argument form
        /// then overwrites that name with fName.
        /// </summary>
        protected SpecialRCDFunction()
        {
            this.name = "RCD";
        }

        public SpecialRCDFunction(BrowserDataSet.AppliancesRow applianceRow) :this()
        {
            this.applianceRow = applianceRow;
            // RCD results are judged with the RCDtRule status rule.
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.RCDtRule;
        }
        public SpecialRCDFunction(BrowserDataSet.AppliancesRow applianceRow, string fName)
            : this(applianceRow)
        {
            this.name = fName;
        }

       
        public override void FindTrend(IFunction function)
        {
        }




        protected override void createTestResultDetailsList()
        {
            // With no rows the list is not created, so the TestResultDetailsList getter still sees
            // null and tries again on its next read.
            if (this.resultRows.Count == 0)
                return;

            this.testResultDetailsList = new TestResultDetailsList();
            int i = 0;
            foreach (TestResultsDataSet.TestResultsRow detailRow in this.resultRows)
            {
                // Parameters are fetched inside the loop for each row's own FunctionId.
                TestResultsDataSet.FunctionParametersDataTable teste_funcionParamTable = this.applianceRow.TestResultCollection.GetParameters(detailRow.FunctionId);

                TestResultDetails details = new TestResultDetails(this);


                // Every detail gets its own limit, not only the first one.
                if (!detailRow.IsLimitNull())
                    details.Limit = detailRow.Limit;

                if (!detailRow.IsResultIdNull())
                    details.ResultId = detailRow.ResultId;
                if (!detailRow.IsResultNull())
                    details.Result = detailRow.Result;
                if (!detailRow.IsQuantityNull())
                    details.Quantity = detailRow.Quantity;
                if (!detailRow.IsResultStatusNull())
                    details.Status = detailRow.ResultStatus;
                else if (!detailRow.IsFunctionStatusNull())
                    details.Status = detailRow.FunctionStatus;


                if (i == 0)
                {
                    details.Caption = detailRow.FunctionCaption;

                }

                foreach (TestResultsDataSet.FunctionParametersRow paramRow in teste_funcionParamTable)
                {
                    if (paramRow.Name.Equals("Multipart") || paramRow.Name.Equals("Standard"))
                    {
                        continue; // u RCD se preskakuje
                    }
                    // Because && binds tighter than ||, the first row takes every remaining
                    // parameter. A later row takes only Phase or Multiplicator, and only when
                    // QuantityDependence allows it.
                    if (i == 0 || (paramRow.Name.Equals("Phase") || paramRow.Name.Equals("Multiplicator")) &&
                        QuantityDependence(detailRow))
                    {

                        // The slot follows the position in the full table, skipped rows included,
                        // so gaps remain. With rows Multipart, Phase, Multiplicator, Phase fills
                        // Parameter2 and Multiplicator fills Parameter3, while Parameter1 stays
                        // empty. Positions past the ninth are dropped.
                        int paramIndex = teste_funcionParamTable.Rows.IndexOf(paramRow);
                        if (paramIndex == 0)
                        {
                            details.Parameter1 = createNameValue(paramRow);

                        }
                        else if (paramIndex == 1)
                        {
                            details.Parameter2 = createNameValue(paramRow);


                        }
                        else if (paramIndex == 2)
                        {
                            details.Parameter3 = createNameValue(paramRow);


                        }
                        else if (paramIndex == 3)
                        {
                            details.Parameter4 = createNameValue(paramRow);
                        }
                        else if (paramIndex == 4)
                        {
                            details.Parameter5 = createNameValue(paramRow);
                        }
                        else if (paramIndex == 5)
                        {
                            details.Parameter6 = createNameValue(paramRow);
                        }
                        else if (paramIndex == 6)
                        {
                            details.Parameter7 = createNameValue(paramRow);
                        }
                        else if (paramIndex == 7)
                        {
                            details.Parameter8 = createNameValue(paramRow);
                        }
                        else if (paramIndex == 8)
                        {
                            details.Parameter9 = createNameValue(paramRow);
                        }
                    }



                }
                // i is raised for every row, so only the first row counts as first.
                ++i;


                this.testResultDetailsList.Add(details);

                details.PropertyChanged += new PropertyChangedEventHandler(this.details_PropertyChanged);

            }
        }

        /// <summary>
        /// Returns false only when Quantity is exactly "Uc". A null quantity or any other value
        /// returns true, which lets a later row show Phase and Multiplicator.
        /// </summary>
        private bool QuantityDependence(TestResultsDataSet.TestResultsRow row)
        {
            if(row.IsQuantityNull())
            {
                return true;
            }

            if(row.Quantity.Equals("Uc"))
            {
                return false;
            }
            
            
            return true;
        }


        protected override void setTestResult()
        {
            if (this.testResult == null)
            {
                this.testResult = new TestResult();
            }

            // pridelime pouze jeden vysledek z tech celkovych
            // a to ten prvni
            this.testResult.ApplianceId = this.applianceRow.ApplianceId;
            // The summary fields come from the first row. Result and TestDate are read without
            // null checks, so the first row must carry them, while Limit is copied only when it is
            // set.
            this.testResult.FunctionId = this.resultRows[0].FunctionId;
            if (!this.resultRows[0].IsLimitNull()) this.testResult.Limit = this.resultRows[0].Limit;
            this.testResult.Result1 = this.resultRows[0].Result;


            // FunctionName comes from the function's own Name, not from a column of the row.
            this.testResult.FunctionName = Name;
            this.testResult.TestDate = this.resultRows[0].TestDate;
            this.testResult.Function = this;
            
            // The starting status is the first row's FunctionStatus, read without a null check.
            Status funcStatus = (Status) this.resultRows[0].FunctionStatus;
            
            // A ResultStatus of 1 sets SINGLE_FAIL and the scan continues, while a 2 sets FAIL and
            // ends the scan. Null or other values leave the status unchanged. For example,
            // statuses null, 1, 0, 2 give SINGLE_FAIL at the second row and FAIL at the fourth.
            foreach (TestResultsDataSet.TestResultsRow detailRow in this.resultRows)
            {
                if (!detailRow.IsResultStatusNull())
                {
                    if (detailRow.ResultStatus == 1)
                    {
                        funcStatus = Status.SINGLE_FAIL;
                    }
                    else if (detailRow.ResultStatus == 2)
                    {
                        funcStatus = Status.FAIL;
                        break;
                    }
                    
                }
            }

            this.TestResult.Status = (short)funcStatus;
        }





        public override TestResultDetailsList TestResultDetailsList
        {
            get
            {
                // The list is built on the first read, and later reads return the stored list.
                if (this.testResultDetailsList == null)
                    this.createTestResultDetailsList();

                return this.testResultDetailsList;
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
    }

}
