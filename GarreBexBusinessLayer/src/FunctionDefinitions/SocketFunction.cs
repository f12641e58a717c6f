/*
 * Builds the summary TestResult and the detail entries for a socket test from the stored result
 * rows, decoding numeric codes into localized names of SocketFault, VoltSystem and TestType.
 * setTestResult looks only at the first row of resultRows, so it needs at least one row.
 * createTestResultDetailsList makes one entry per row but fills caption, limit and parameters only
 * on the first entry, converting coded parameter values as it goes. GetFunction and SetFunction
 * always throw.
 */
using System;
using GarreBex.BusinessLayer.Properties;
using GarreBex.Util;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class SocketFunction : SpecialFunction
    {
        public SocketFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
            : base(applianceRow, name)
        {
            // Kept because createTestResultDetailsList reads the parameter table through
            // applianceRow.
            this.applianceRow = applianceRow;
        }

        protected override void setTestResult()
        {
            TestResult data = null;
            int count = -1;

            if (testResult == null)
                testResult = new TestResult();

            // Only the first row feeds the summary; the other rows appear in the details list
            // only.
            TestResultsDataSet.TestResultsRow row = resultRows[0];
            data = new TestResult();

            if (!row.IsResultIdNull())
                data.ResultId = row.ResultId;

            if (!row.IsFunctionIdNull())
                data.FunctionId = row.FunctionId;

            if (!row.IsFunctionNameNull())
                data.FunctionName = row.FunctionName;

            if (!row.IsLimitNameNull())
                data.LimitName = row.LimitName;

            if (!row.IsResultNull())
            {
                short i = short.Parse(row.Result);
                // The code is parsed as a short, so non-numeric text or values outside
                // -32768..32767 throw before the conversion.
                data.Result1 = EnumToHumanReadableConverter.StringFor((SocketFault)i, BusinessLayer.Properties.FunctionParameterResources.ResourceManager);
            }

            if (!row.IsResultStatusNull())
                data.Status = row.ResultStatus;
            else if (!row.IsFunctionStatusNull())
                data.Status = row.FunctionStatus;

            if (!row.IsTestDateNull())
                data.TestDate = row.TestDate;

            if (!row.IsFunctionCaptionNull())
                data.Caption = row.FunctionCaption;

            if (!row.IsLimitIdNull())
                data.LimitId = row.LimitId;

            data.FunctionTypeId = row.FunctionTypeId;
            data.ApplianceId = row.ApplianceId;
            data.Function = this;

            this.TestResult.SetValues(data);
        }

        protected override void createTestResultDetailsList()
        {
            if (resultRows.Count == 0)
                return;

            testResultDetailsList = new TestResultDetailsList();
            TestResultsDataSet.FunctionParametersDataTable table = applianceRow.TestResultCollection.GetParameters(resultRows[0].FunctionId);
            int count = 0;

            foreach (TestResultsDataSet.TestResultsRow row in resultRows)
            {
                TestResultDetails data = new TestResultDetails(this);

                if (!row.IsResultIdNull())
                    data.ResultId = row.ResultId;

                if (!row.IsResultNull())
                {
                    // A quantity starting with "socket", in any letter case, marks the result as a
                    // SocketFault code, and its quantity is then cleared. Any other result keeps
                    // its raw text and quantity. For example, Quantity "Socket L-N" with Result
                    // "3" shows the text for (SocketFault)3 and no quantity.
                    if (!row.IsQuantityNull() && row.Quantity.ToLower().StartsWith("socket"))
                    {
                        short i = short.Parse(row.Result);
                        data.Result = EnumToHumanReadableConverter.StringFor((SocketFault)i, BusinessLayer.Properties.FunctionParameterResources.ResourceManager);
                        data.Quantity = "";
                    }
                    else
                    {
                        data.Result = row.Result;

                        if (!row.IsQuantityNull())
                            data.Quantity = row.Quantity;
                    }
                }

                if (!row.IsResultStatusNull())
                    data.Status = row.ResultStatus;
                else if (!row.IsFunctionStatusNull())
                    data.Status = row.FunctionStatus;


                // count flags the first row only, so the caption, the limit and the parameter
                // slots appear on the first entry alone.
                if (count == 0)
                {
                    data.Caption = row.FunctionCaption;

                    if (!row.IsLimitNull())
                        data.Limit = row.Limit;

                    foreach (TestResultsDataSet.FunctionParametersRow p in table)
                    {
                        // These two names are compared case-sensitively, unlike the names below,
                        // which are lowered first.
                        if (!p.Name.Equals("Multipart") && !p.Name.Equals("Standard"))
                        {
                            if (p.Name.ToLower().Equals("voltsystem"))
                            {
                                short i = short.Parse(p.Value);
                                // The converted text is written back into the parameter row's
                                // Value, replacing the numeric code in that table row.
                                p.Value = EnumToHumanReadableConverter.StringFor((VoltSystem)i, BusinessLayer.Properties.FunctionParameterResources.ResourceManager);
                            }
                            else if (p.Name.ToLower().Equals("testtype"))
                            {
                                short i = short.Parse(p.Value);
                                p.Value = EnumToHumanReadableConverter.StringFor((TestType)i, BusinessLayer.Properties.FunctionParameterResources.ResourceManager);
                            }
                            else if (p.Name.ToLower().Equals("socketfault"))
                            {
                                short i = short.Parse(p.Value);
                                p.Value = EnumToHumanReadableConverter.StringFor((SocketFault)i, BusinessLayer.Properties.FunctionParameterResources.ResourceManager);
                            }

                            // Slots follow the row's position in the whole table, so skipped names
                            // still use up a position. If Standard is at position 0, Parameter1
                            // stays unset and the next parameter fills Parameter2. Positions above
                            // 6 are ignored, but the loop carries on.
                            int index = table.Rows.IndexOf(p);

                            if (index == 0)
                                data.Parameter1 = createNameValue(p);
                            else if (index == 1)
                                data.Parameter2 = createNameValue(p);
                            else if (index == 2)
                                data.Parameter3 = createNameValue(p);
                            else if (index == 3)
                                data.Parameter4 = createNameValue(p);
                            else if (index == 4)
                                data.Parameter5 = createNameValue(p);
                            else if (index == 5)
                                data.Parameter6 = createNameValue(p);
                            else if (index == 6)
                                data.Parameter7 = createNameValue(p);
                        }
                    }
                    count++;
                }

                testResultDetailsList.Add(data);
                // Every entry is wired to details_PropertyChanged, including entries without a
                // caption or parameters.
                data.PropertyChanged += this.details_PropertyChanged;
            }
        }

        #region IFunctionRW Members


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
