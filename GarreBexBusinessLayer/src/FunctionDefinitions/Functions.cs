using System.Collections.Generic;
using GarreBex.Util;

namespace GarreBex.BusinessLayer.FunctionDefinitions
{
    /// <summary>The measured functions of an appliance, and the factory that picks each function's class by its stored name.</summary>
    public class Functions : List<IFunction>
    {
        /// <summary>
        /// The function class for a stored function name (compared without regard to case):
        /// RCDt trip-time series, ZLoop fuse/loop tests with their Z, Isc, R and Xl results, other
        /// loop impedances (ZL...) as fuse checks, insulation tests (names with "Ins" or "Iso"),
        /// polarity with connection codes, status-only checks (visual inspection, polarity test),
        /// socket checks, functional/power tests; anything else is shown as a general measurement.
        /// </summary>
        public static IFunction CreateFunction(BrowserDataSet.AppliancesRow applianceRow, string functionName)
        {
            string name = functionName ?? string.Empty;
            string lower = name.ToLowerInvariant();

            if (MString.Equals(name, "RCDt"))
                return new RCDtFunction(applianceRow);
            if (MString.Equals(name, "ZLoop"))
                return new FuseFunction(applianceRow, name);
            if (lower.StartsWith("zl"))
                return new SpecialFuseFunction(applianceRow, name);
            if (lower.Contains("ins") || lower.Contains("iso"))
                return new SpecialInsualtionFunction(applianceRow, name);
            if (MString.Equals(name, "Polarity"))
                return new PolarityResultFunction(applianceRow, name);
            if (MString.Equals(name, new string[] { "PolarityTest", "VisualInspection", "VisualTest" }))
                return new StatusFunction(applianceRow, name);
            if (lower.Contains("socket"))
                return new SocketFunction(applianceRow, name);
            if (MString.Equals(name, new string[] { "Power", "Functional", "FunctionalTest", "Load" }))
                return new SpecialFunctionalFunction(applianceRow, name);
            return new SpecialFunction(applianceRow, name);
        }

        /// <summary>Deletes the function's stored rows (functions, parameters, limits, results) and drops it and its result from the lists.</summary>
        public void DeleteFunction(IFunction function)
        {
            AFunction aFunction = function as AFunction;
            if (aFunction != null)
            {
                foreach (int functionId in aFunction.FunctionIds)
                    TestResultsDataSet.DeleteFunction(functionId);
                aFunction.applianceRow.TestResultCollection.Remove(aFunction.TestResult);
            }
            Remove(function);
        }
    }
}
