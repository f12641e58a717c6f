using System.Globalization;
using GarreBex.Util;

namespace GarreBex.BusinessLayer.ResultStatusRules
{
    /// <summary>
    /// The rules by which a function's results are compared (for the trend): results are
    /// measured values ("0.05Ohm", "&gt;19.99MOhm", "25ms") compared as numbers in their base
    /// unit, a "&gt;" or "&lt;" reading taken just beyond its number. Texts that are no numbers are
    /// equal when they are the same text and are not compared otherwise.
    /// </summary>
    public static class ResultStatusRules
    {
        /// <summary>Lower readings are better (resistances, leakage currents).</summary>
        public static readonly IResultStatusRule BelowLimit = new ValueRule(true);

        /// <summary>Higher readings are better (insulation resistance, fault currents).</summary>
        public static readonly IResultStatusRule AboveLimit = new ValueRule(false);

        /// <summary>RCD trip times: a shorter trip is better, a device that did not trip ("&gt;" the test time) worst.</summary>
        public static readonly IResultStatusRule RCDtRule = new ValueRule(true);

        private class ValueRule : IResultStatusRule
        {
            private readonly bool lowerIsBetter;

            public ValueRule(bool lowerIsBetter)
            {
                this.lowerIsBetter = lowerIsBetter;
            }

            public ResultComparison CompareResults(string first, string second)
            {
                double a, b;
                if (!tryValue(first, out a) || !tryValue(second, out b))
                {
                    if (first != null && second != null && first.Trim() == second.Trim())
                        return ResultComparison.IsEqual;
                    return ResultComparison.None;
                }
                if (a == b)
                    return ResultComparison.IsEqual;
                return (a < b) == lowerIsBetter ? ResultComparison.IsBetter : ResultComparison.IsWorse;
            }

            private static bool tryValue(string text, out double value)
            {
                value = 0;
                if (string.IsNullOrEmpty(text))
                    return false;
                StoredValue storedValue = new StoredValue(text);
                string number = storedValue.StringValue.Replace(',', '.');
                float parsed;
                if (!float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
                    return false;
                value = parsed * storedValue.Unit.Factor;
                if (storedValue.Symbol != null && storedValue.Symbol.Contains(">"))
                    value += System.Math.Abs(value) * 1e-6 + 1e-12;
                else if (storedValue.Symbol != null && storedValue.Symbol.Contains("<"))
                    value -= System.Math.Abs(value) * 1e-6 + 1e-12;
                return true;
            }
        }
    }
}
