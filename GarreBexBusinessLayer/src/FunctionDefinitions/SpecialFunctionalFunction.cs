/*
 * Builds the single summary test result for a special function whose results are judged with the
 * BelowLimit status rule. When more than one result row is loaded, the summary is copied field by
 * field from the first row alone. With one row or none, the work is left to the base class's
 * setTestResult. testResult is created first when still null, and the values are then applied
 * through the TestResult property with SetValues.
 */
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.InstrumentPlugins;
using GarreBex.Util;
using GarreBex.BusinessLayer.Properties;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class SpecialFunctionalFunction : SpecialFunction
    {
        public SpecialFunctionalFunction(BrowserDataSet.AppliancesRow applianceRow, string name) : base(applianceRow , name)
        {
            Name = name;
            // Every result of this function is judged with the BelowLimit status rule.
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.BelowLimit;
        }

        protected override void setTestResult()
        {
            // Only results with several rows take the custom path. With 3 rows, for example, rows
            // 1 and 2 are ignored and row 0 alone fills the summary.
            if (this.resultRows.Count > 1)
            {

                TestResult result = null;
                if (this.testResult == null)
                {
                    this.testResult = new TestResult();
                }

                // pridelime pouze jeden vysledek z tech celkovych
                // a to ten prvni
                TestResultsDataSet.TestResultsRow detailRow = this.resultRows[0];
                // Each nullable column is copied only when it is set, so unset fields keep
                // TestResult's defaults and no null column is read, since reading one from a typed
                // DataSet throws.
                result = new TestResult();
                if (!detailRow.IsResultIdNull())
                    result.ResultId = detailRow.ResultId;
                if (!detailRow.IsFunctionIdNull())
                    result.FunctionId = detailRow.FunctionId;
                if (!detailRow.IsFunctionNameNull())
                    result.FunctionName = detailRow.FunctionName;
                if (!detailRow.IsLimitNameNull())
                    result.LimitName = detailRow.LimitName;
                if (!detailRow.IsLimitNull())
                    result.Limit = detailRow.Limit;
                if (!detailRow.IsResultNull())
                    result.Result1 = detailRow.Result;

                // ResultStatus wins, and FunctionStatus is used only when the row has no
                // ResultStatus; with both null, Status stays unset.
                if (!detailRow.IsResultStatusNull())
                    result.Status = detailRow.ResultStatus;
                else if (!detailRow.IsFunctionStatusNull())
                    result.Status = detailRow.FunctionStatus;
                if (!detailRow.IsTestDateNull())
                    result.TestDate = detailRow.TestDate;

                if (!detailRow.IsFunctionCaptionNull())
                    result.Caption = detailRow.FunctionCaption;
                if (!detailRow.IsLimitIdNull())
                    result.LimitId = detailRow.LimitId;
                // FunctionTypeId and ApplianceId are read without a null check, so every first row
                // must carry them.
                result.FunctionTypeId = detailRow.FunctionTypeId;
                result.ApplianceId = detailRow.ApplianceId;
                result.Function = this;



                // The values are applied to the existing object through SetValues rather than by
                // swapping in the new one, so the reference held by testResult does not change.
                this.TestResult.SetValues(result);
            }
            else
            {
                // With one row or none, the base class builds the result.
                base.setTestResult();
            }
        }






        
    }

}
