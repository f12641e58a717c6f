/*
 * Base for functions that judge one result string against a limit, using the BelowLimit rule
 * unless a subclass sets another. FindTrend compares this function's result with another
 * function's result through that rule.
 */
using System;
using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer.ResultStatusRules;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    public class GeneralFunction : AFunction
    {
        /// <summary>
        /// For subclasses that set up their own state; no rule is set here.
        /// </summary>
        protected GeneralFunction()
        {
        }

        public GeneralFunction(BrowserDataSet.AppliancesRow applianceRow, string name)
            : base(applianceRow, name)
        {
            this.Name = name;
            this.resultStatusRule = ResultStatusRules.ResultStatusRules.BelowLimit;
        }

        #region IFunction Members

        public override Function GetFunction()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void SetFunction(Function function)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns without touching Trend when the other function or its result is missing. Sets
        /// None when either Result1 is empty; otherwise the status rule compares the two result
        /// strings.
        /// </summary>
        public override void FindTrend(IFunction comparedFunction)
        {
            if (comparedFunction == null || comparedFunction.TestResult == null)
            {
                return;
            }

            ResultComparison comparison = ResultComparison.None;

            if (string.IsNullOrEmpty(this.TestResult.Result1) || string.IsNullOrEmpty(comparedFunction.TestResult.Result1))
            {
                comparison = ResultComparison.None;
            }else
            {
                comparison = this.resultStatusRule.CompareResults(
                        this.TestResult.Result1,
                        comparedFunction.TestResult.Result1);

            }

            this.TestResult.Trend = comparison;
        }

        #endregion
    }
}
