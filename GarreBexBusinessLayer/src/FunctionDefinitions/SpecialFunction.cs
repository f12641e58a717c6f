/*
 * Presents a function whose first result row carries the caption, limit and up to seven
 * parameters, while later rows add only their own result, quantity and status. Coded parameter
 * values are replaced by display text while the details are built. The summary result is copied
 * from the first row, Level1 and Level2 included, and trend comparison comes from GeneralFunction.
 */
using System;
using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins;
using GarreBex.Util;
using GarreBex.BusinessLayer.Properties;
using GarreBex.BusinessLayer.ResultStatusRules;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class SpecialFunction : GeneralFunction
    {
        /// <summary>
        /// Names the instance after its runtime type, so each subclass gets its own class name as
        /// Name.
        /// </summary>
        protected SpecialFunction()
        {
            this.Name = this.GetType().Name;
        }
        
        public SpecialFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
            : base(applianceRow, name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Parameters come from the function of the first row. The counter i only marks the first
        /// pass, so only the first detail receives the caption, limit and parameters, while every
        /// row still gets a detail.
        /// </summary>
        protected override void createTestResultDetailsList()
        {
            if (this.resultRows.Count == 0)
            {
                return;
            }

            this.testResultDetailsList = new TestResultDetailsList();

            TestResultsDataSet.FunctionParametersDataTable parameterTable = this.applianceRow.TestResultCollection.GetParameters(this.resultRows[0].FunctionId);

            int i = 0;

            foreach (TestResultsDataSet.TestResultsRow resultRow in this.resultRows)
            {
                TestResultDetails details = new TestResultDetails(this);


                if (!resultRow.IsResultIdNull())
                {
                    details.ResultId = resultRow.ResultId;
                }

                if (!resultRow.IsResultNull())
                {
                    details.Result = resultRow.Result;
                }

                if (!resultRow.IsQuantityNull())
                {
                    details.Quantity = resultRow.Quantity;
                }

                if (!resultRow.IsResultStatusNull())
                {
                    details.Status = resultRow.ResultStatus;
                }
                else if (!resultRow.IsFunctionStatusNull())
                {
                    details.Status = resultRow.FunctionStatus;
                }

                if (i == 0)
                {
                    details.Caption = resultRow.FunctionCaption;

                    if (!resultRow.IsLimitNull())
                    {
                        details.Limit = resultRow.Limit;
                    }

                    foreach (TestResultsDataSet.FunctionParametersRow parameterRow in parameterTable)
                    {
                        // Multipart and Standard rows are skipped but still occupy a position in
                        // the table. The three coded names below are matched regardless of case.
                        if (!parameterRow.Name.Equals("Multipart") && !parameterRow.Name.Equals("Standard"))
                        {
                            //handle voltage, testType, socket fault
                            if (parameterRow.Name.ToLower().Equals("voltsystem"))
                            {
                                // The stored value must be a numeric code: it is parsed as a
                                // short, cast to the enum, and the parameter row itself is
                                // overwritten with the text from FunctionParameterResources. The
                                // row holds display text afterwards, and Int16.Parse throws
                                // FormatException on text.
                                short value = Int16.Parse(parameterRow.Value);
                                parameterRow.Value = EnumToHumanReadableConverter.StringFor(((VoltSystem)value), FunctionParameterResources.ResourceManager);
                            }
                            else if (parameterRow.Name.ToLower().Equals("testtype"))
                            {
                                short value = Int16.Parse(parameterRow.Value);
                                parameterRow.Value = EnumToHumanReadableConverter.StringFor(((TestType)value), FunctionParameterResources.ResourceManager);
                            }
                            else if (parameterRow.Name.ToLower().Equals("socketfault"))
                            {
                                short value = Int16.Parse(parameterRow.Value);
                                parameterRow.Value = EnumToHumanReadableConverter.StringFor(((SocketFault)value), FunctionParameterResources.ResourceManager);
                            }
                    
                            // The slot is the row's position in the whole table, counting skipped
                            // rows. With rows Multipart, Standard and VoltSystem, the VoltSystem
                            // value lands in Parameter3 while Parameter1 and Parameter2 are not
                            // set. Rows past position 6 are dropped.
                            int index = parameterTable.Rows.IndexOf(parameterRow);
                            if (index == 0)
                            {
                                details.Parameter1 = createNameValue(parameterRow);
                            }
                            else if (index == 1)
                            {
                                details.Parameter2 = createNameValue(parameterRow);
                            }
                            else if (index == 2)
                            {
                                details.Parameter3 = createNameValue(parameterRow);
                            }
                            else if (index == 3)
                            {
                                details.Parameter4 = createNameValue(parameterRow);
                            }
                            else if (index == 4)
                            {
                                details.Parameter5 = createNameValue(parameterRow);
                            }else if (index == 5)
                            {
                                details.Parameter6 = createNameValue(parameterRow);
                            }
                            else if (index == 6)
                            {
                                details.Parameter7 = createNameValue(parameterRow);
                            }

                        }
                    }

                    i++;
                }

                this.testResultDetailsList.Add(details);
                details.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(details_PropertyChanged);

            }
        }

        /// <summary>
        /// Copies only the first row, so at least one row must exist. Nullable columns are copied
        /// into a fresh TestResult only when set, and the result is applied through SetValues.
        /// </summary>
        protected override void setTestResult()
        {

            TestResult result = null;

            if (testResult == null)
            {
                testResult = new TestResult();
            }

            TestResultsDataSet.TestResultsRow resultRow = this.resultRows[0];
            result = new TestResult();
            if (!resultRow.IsResultIdNull())
            {
                result.ResultId = resultRow.ResultId;
            }

            if (!resultRow.IsFunctionIdNull())
            {
                result.FunctionId = resultRow.FunctionId;
            }

            if (!resultRow.IsFunctionNameNull())
            {
                result.FunctionName = resultRow.FunctionName;
            }

            if (!resultRow.IsLimitNameNull())
            {
                result.LimitName = resultRow.LimitName;
            }
            
            if (!resultRow.IsLimitNull())
            {
                result.Limit = resultRow.Limit;
            }
            
            if (!resultRow.IsResultNull())
            {
                result.Result1 = resultRow.Result;
            }

            if (!resultRow.IsResultStatusNull())
            {
                result.Status = resultRow.ResultStatus;
            }
            else if (!resultRow.IsFunctionStatusNull())
            {
                result.Status = resultRow.FunctionStatus;
            }

            if (!resultRow.IsTestDateNull())
            {
                result.TestDate = resultRow.TestDate;
            }

            if (!resultRow.IsFunctionCaptionNull())
            {
                result.Caption = resultRow.FunctionCaption;
            }

            if (!resultRow.IsLimitIdNull())
            {
                result.LimitId = resultRow.LimitId;
            }

            if (!resultRow.IsLevel1Null())
            {
                result.Level1 = resultRow.Level1;
            }

            if (!resultRow.IsLevel2Null())
            {
                result.Level2 = resultRow.Level2;
            }

            result.FunctionTypeId = resultRow.FunctionTypeId;
            result.ApplianceId = resultRow.ApplianceId;
            result.Function = this;

            this.TestResult.SetValues(result);
        }
    }
}
