/*
 * Turns the loaded result rows of a fuse test into one display detail per row. Only the first
 * detail carries the caption, the limit and the test parameters. Parameters are looked up once, by
 * the FunctionId of the first row, and placed into numbered slots by their position in the
 * parameter table. Every detail is wired to details_PropertyChanged so that later edits reach the
 * function. Results are judged with the BelowLimit status rule, and the fuse type is exposed as a
 * property that raises a change notification.
 */
using System;
using System.ComponentModel;
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.BusinessLayer.Properties;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.InstrumentPlugins;
using GarreBex.Util;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class SpecialFuseFunction : SpecialFunction
    {
        /// <summary>
        /// Holds the fuse type read and written through FuzeType.
        /// </summary>
        private FuseType fuseType;

        public SpecialFuseFunction(BrowserDataSet.AppliancesRow applianceRow, string name) : base(applianceRow, name)
        {
            Name = name;
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.BelowLimit;
        }



        /// <summary>
        /// With no rows the method returns at once and leaves testResultDetailsList as it was, so
        /// no empty list is created.
        /// </summary>
        protected override void createTestResultDetailsList()
        {
            if(this.resultRows.Count == 0)
                return;

            this.testResultDetailsList = new TestResultDetailsList();
            // All rows are taken to share one function, so parameters come only from the first
            // row's FunctionId.
            TestResultsDataSet.FunctionParametersDataTable teste_funcionParamTable = this.applianceRow.TestResultCollection.GetParameters(resultRows[0].FunctionId);
            // i marks whether the first row has been handled. It is raised inside the first-row
            // block, so it stays at 1 for every later row.
            int i = 0;
            foreach (TestResultsDataSet.TestResultsRow detailRow in this.resultRows)
            {

TestResultDetails details = new TestResultDetails(this);
                if (!detailRow.IsResultIdNull())
                    details.ResultId = detailRow.ResultId;
                if (!detailRow.IsResultNull())
                    details.Result = detailRow.Result;
                if (!detailRow.IsQuantityNull())
                    details.Quantity = detailRow.Quantity;
                // A detail takes ResultStatus when present and falls back to FunctionStatus; with
                // both null, its status stays unset.
                if (!detailRow.IsResultStatusNull())
                    details.Status = detailRow.ResultStatus;
                else if(!detailRow.IsFunctionStatusNull())
                    details.Status = detailRow.FunctionStatus;

                // Only the first detail gets the caption, the limit and the parameters. Later
                // details show just their own result, quantity and status.
                if (i == 0)
                {
                    // FunctionCaption is read with no null check, so the first row must carry it.
                    details.Caption = detailRow.FunctionCaption;
                    if (!detailRow.IsLimitNull())
                        details.Limit = detailRow.Limit;
                    foreach (TestResultsDataSet.FunctionParametersRow paramRow in teste_funcionParamTable)
                    {

                        // The slot comes from the row's position in the whole table: the first row
                        // fills Parameter1 and the fourth fills Parameter4. Rows from the eighth
                        // on are not shown.
                        int paramIndex = teste_funcionParamTable.Rows.IndexOf(paramRow);
                        if (paramIndex == 0)
                        {
                            details.Parameter1 = createNameValue(paramRow);

                        }
                        else if (paramIndex == 1)
                        {
                            details.Parameter2= createNameValue(paramRow);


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

                    }

                    i++;

                }

                this.testResultDetailsList.Add(details);

                // The handler is attached after the detail is added, so each property change on a
                // detail is passed to the function's details_PropertyChanged.
                details.PropertyChanged += new PropertyChangedEventHandler(this.details_PropertyChanged);
               }
    }

     
        private StoredValue getFuseLimit(TestResultsDataSet.FunctionParametersDataTable parametersTable)
        {
           
            FuseFunction fuseFunction = new FuseFunction();
            foreach (TestResultsDataSet.FunctionParametersRow row in parametersTable)
            {



                    if (row.Name.Equals("FuseType"))
                    {
                        this.fuseType = (FuseType)Enum.Parse(typeof(FuseType), row.Value);
                        fuseFunction.FuzeType = this.fuseType;
                        if (this.fuseType.Equals(FuseType.NO))
                        {
                            return new StoredValue();
                        }
                    }
                    else
                    {
                        if (row.Name.Equals("Current"))
                        {
                            fuseFunction.CurrentIndex = Array.IndexOf(fuseFunction.CurrentOptions, row.Value);
                        }
                        else if (row.Name.Equals("Time"))
                        {
                            fuseFunction.TimeIndex = Array.IndexOf(fuseFunction.TimeOptions, row.Value);
                        }

                    }
                


            }

            return fuseFunction.GetFuseLimit();

                    
        }

        /// <summary>
        /// The setter always calls OnPropertyChanged with "FuzeType", with no check whether the
        /// value actually changed.
        /// </summary>
        public FuseType FuzeType
        {
            get { return this.fuseType; }
            set { this.fuseType = value; this.OnPropertyChanged("FuzeType"); }
        }




    }

}
