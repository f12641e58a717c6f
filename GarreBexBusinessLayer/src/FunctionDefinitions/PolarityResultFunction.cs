/*
 * Turns the stored result rows of a polarity-style test into one summary TestResult and a list of
 * detail entries. Each row's Result is a numeric code, shown as the localized name of a
 * ConnectionStatus value. setTestResult reduces all rows to the worst one using resultStatusRule.
 * createTestResultDetailsList makes one entry per row, fetches the function's parameters once and
 * attaches up to four of them to every entry. Both methods read the shared resultRows and
 * applianceRow state, and GetFunction and SetFunction always throw.
 */
using System;
using GarreBex.BusinessLayer.Properties;
using GarreBex.Util;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class PolarityResultFunction : StatusFunction
    {
        public PolarityResultFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
            : base(applianceRow, name)
        {
            // Kept because createTestResultDetailsList reads the parameter table through
            // applianceRow.
            this.applianceRow = applianceRow;
        }

        protected override void setTestResult()
        {
            TestResult data = null;
            TestResult result1Value = null;

            if (testResult == null)
                testResult = new TestResult();

            foreach (TestResultsDataSet.TestResultsRow row in resultRows)
            {
                data = new TestResult();

                if (!row.IsResultIdNull())
                    data.ResultId = row.ResultId;

                if (!row.IsFunctionIdNull())
                    data.FunctionId = row.FunctionId;

                if (!row.IsFunctionNameNull())
                    data.FunctionName = row.FunctionName;

                if (!row.IsResultNull())
                {
                    // short.Parse throws on text that is not a whole number or that lies outside
                    // -32768..32767. A value such as "2" becomes the text for (ConnectionStatus)2.
                    short i = short.Parse(row.Result);
                    data.Result1 = EnumToHumanReadableConverter.StringFor((ConnectionStatus)i, BusinessLayer.Properties.FunctionParameterResources.ResourceManager);
                }

                // ResultStatus takes precedence over FunctionStatus. When both are null, Status
                // keeps whatever value the new TestResult starts with.
                if (!row.IsResultStatusNull())
                    data.Status = row.ResultStatus;
                else if (!row.IsFunctionStatusNull())
                    data.Status = row.FunctionStatus;

                if (!row.IsTestDateNull())
                    data.TestDate = row.TestDate;

                if (!row.IsFunctionCaptionNull())
                    data.Caption = row.FunctionCaption;

                data.FunctionTypeId = row.FunctionTypeId;
                data.ApplianceId = row.ApplianceId;
                data.Function = this;

                if (data != null)
                {
                    if (result1Value == null)
                        result1Value = data;
                    else
                    {
                        // The comparison works on the converted display strings, not on the codes.
                        // With rows A, B, C where B is worse than A and C is not worse than B, B
                        // is kept, and on a tie the earlier row stays.
                        if (resultStatusRule.CompareResults(data.Result1, result1Value.Result1) == ResultStatusRules.ResultComparison.IsWorse)
                            result1Value = data;
                    }
                }
            }
            // Once any row has been read, result1Value is set, so the fallback to data only
            // applies when resultRows is empty. In that case both are null and null is passed.
            this.TestResult.SetValues(result1Value ?? data);
        }

        protected override void createTestResultDetailsList()
        {
            if (resultRows.Count == 0)
                return;

            int count = 0;
            testResultDetailsList = new TestResultDetailsList();
            // The parameter set comes from the first row's FunctionId and is reused for every row.
            TestResultsDataSet.FunctionParametersDataTable table = applianceRow.TestResultCollection.GetParameters(resultRows[0].FunctionId);

            foreach (TestResultsDataSet.TestResultsRow row in resultRows)
            {
                TestResultDetails data = new TestResultDetails(this);

                // count only marks the first row, so only the first entry carries the caption.
                if (count == 0)
                {
                    data.Caption = row.FunctionCaption;
                    count++;
                }

                if (!row.IsResultIdNull())
                    data.ResultId = row.ResultId;


                if (!row.IsLimitNull())
                    data.Limit = row.Limit;

                if (!row.IsResultNull())
                {
                    short i = short.Parse(row.Result);
                    data.Result = EnumToHumanReadableConverter.StringFor((ConnectionStatus)i, BusinessLayer.Properties.FunctionParameterResources.ResourceManager);
                }

                if (!row.IsResultStatusNull())
                    data.Status = row.ResultStatus;
                else if (!row.IsFunctionStatusNull())
                    data.Status = row.FunctionStatus;

                foreach (TestResultsDataSet.FunctionParametersRow p in table)
                {
                    // The row's position decides the slot: positions 0 to 3 fill Parameter1 to
                    // Parameter4, and the loop stops at the fifth.
                    int index = table.Rows.IndexOf(p);

                    if (index == 0)
                        data.Parameter1 = createNameValue(p);
                    else if (index == 1)
                        data.Parameter2 = createNameValue(p);
                    else if (index == 2)
                        data.Parameter3 = createNameValue(p);
                    else if (index == 3)
                        data.Parameter4 = createNameValue(p);
                    else
                        break;
                }

                testResultDetailsList.Add(data);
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
