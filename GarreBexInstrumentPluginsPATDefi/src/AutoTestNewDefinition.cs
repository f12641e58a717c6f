/*
 * Builds the shown function definitions of an instrument from its function properties and
 * translates a one-character-per-entry test code to and from their selections. The constructor
 * keeps the functions whose DisplayIndex is not -1, sorted by that index. It then walks the code
 * table once, collecting every entry's limits, modes and parameter values into the function the
 * entry names and recording each entry's first character as the initial code. Setting AutoTestCode
 * pushes each character's digit into its function and snapshots the digit each entry then matches.
 * Reading AutoTestCode compares the current matches with that snapshot to decide which characters
 * to rebuild.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using GarreBex.InstrumentPlugins.DorbeRia;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions
{
    /// <summary>
    /// Auto-test definition of the DorbeRia instruments: the shown functions of the function
    /// properties and one code character per entry of the code table. A character selects the
    /// digit of its entry; the digit's limit and parameters (TestCount gives the mode) become the
    /// function's selection, and reading AutoTestCode turns the selections back into characters.
    /// </summary>
    [Serializable]
    public class AutoTestNewDefinition : IAutoTestDefinition
    {
        /// <summary>
        /// Maps TestCount parameter values to the mode names used as AvailableModes keys and as
        /// Mode; a value missing here throws KeyNotFoundException in the constructor and the
        /// setter.
        /// </summary>
        private static readonly Dictionary<string, string> modes = new Dictionary<string, string>
        {
            { "skip", "Disabled" }, { "single", "Single" }, { "continuous", "Continuous" }, { "autotest", "Auto" }
        };

        private readonly List<IFunctionDefinition> functions = new List<IFunctionDefinition>();
        /// <summary>
        /// The same list instance as testCodeData.Table; entry i is character position i of the
        /// code.
        /// </summary>
        private readonly List<TestCodeDataTable> tables;
        private readonly string initialTestCode = string.Empty;
        private string autoTestCode = string.Empty;
        /// <summary>
        /// One entry per table after each set, holding the digit that entry matched or null; empty
        /// before the first set, so until then every matching entry counts as changed.
        /// </summary>
        private List<TestCodeDataTableDigit> setDigits = new List<TestCodeDataTableDigit>();

        public AutoTestNewDefinition(FunctionProperties functionProperties, TestCodeDataProperties testCodeData)
        {
            foreach (FunctionType functionType in functionProperties.FunctionTypes)
            {
                if (functionType.DisplayIndex == -1)
                    continue;
                FunctionDefinition function = new FunctionDefinition(functionType.Name, functionType.FunctionId, null);
                function.SubFunctionId = functionType.SubFunctionId;
                function.DisplayIndex = functionType.DisplayIndex;
                foreach (FunctionTypeCaption caption in functionType.Caption)
                    function.Captions[caption.language] = caption.Value;
                functions.Add(function);
            }
            // Functions with equal DisplayIndex may change order, since List.Sort is not stable.
            functions.Sort((f1, f2) => f1.DisplayIndex.CompareTo(f2.DisplayIndex));

            tables = testCodeData.Table;
            foreach (TestCodeDataTable table in tables)
            {
                IFunctionDefinition function = getFunction(table.FunctionName);
                // An entry with no function name or an unknown one, or with no digits, contributes
                // "0" to the initial code.
                if (function == null || table.Digit.Count == 0)
                {
                    initialTestCode += "0";
                    continue;
                }
                initialTestCode += table.Digit[0].@char;
                foreach (TestCodeDataTableDigit digit in table.Digit)
                {
                    // Limits are gathered once each, in the order they first appear across all
                    // entries of the function.
                    if (!string.IsNullOrEmpty(digit.Limit) && !function.Limits.Contains(digit.Limit))
                        function.Limits.Add(digit.Limit);
                    foreach (TestCodeDataTableDigitParameter parameter in digit.Parameter)
                    {
                        if (parameter.Name == "TestCount")
                        {
                            // Only the mode key is added here; its list of editable fields is
                            // filled after all tables are read.
                            if (!function.AvailableModes.ContainsKey(modes[parameter.Value]))
                                function.AvailableModes.Add(modes[parameter.Value], new StringCollection());
                        }
                        else
                        {
                            if (!function.Parameters.ContainsKey(parameter.Name))
                                function.Parameters.Add(parameter.Name, new StringCollection());
                            if (!function.Parameters[parameter.Name].Contains(parameter.Value))
                                function.Parameters[parameter.Name].Add(parameter.Value);
                        }
                    }
                }
            }

            // Every mode but Disabled edits all parameters of the function, and the limit if it has any.
            foreach (IFunctionDefinition function in functions)
            {
                // This runs after every table is read, so parameters collected from several
                // entries of one function all apply; e.g. parameters Voltage and Current plus a
                // limit give Single the fields Voltage, Current, Limit.
                foreach (KeyValuePair<string, StringCollection> mode in function.AvailableModes)
                {
                    if (mode.Key == "Disabled")
                        continue;
                    foreach (string parameterName in function.Parameters.Keys)
                        mode.Value.Add(parameterName);
                    if (function.Limits.Count != 0)
                        mode.Value.Add("Limit");
                }
            }
        }

        public List<IFunctionDefinition> Functions
        {
            get { return functions; }
        }

        public string InitialTestCode
        {
            get { return initialTestCode; }
        }

        /// <summary>
        /// Setting applies each character to its entry's function (a character the entry has no
        /// digit for, or an entry past the code's end, selects the entry's first digit); reading
        /// gives the code as set, with the character of each entry whose selection has changed
        /// since. An entry without a function, or whose selection no digit matches, keeps the
        /// character set (or "0").
        /// </summary>
        public string AutoTestCode
        {
            // Example: code "AB" set with three entries, then entry 1 changed to a digit 'C'; i=0
            // keeps 'A', i=1 gives 'C' and length 2, i=2 adds a character but the result is cut to
            // "AC". A set code longer than the table, such as "ABCD" for three entries, keeps its
            // tail: "ABC" plus "D".
            get
            {
                string code = string.Empty;
                int length = autoTestCode.Length;
                for (int i = 0; i < tables.Count; i++)
                {
                    TestCodeDataTableDigit digit = selectedDigit(tables[i]);
                    // Digits are compared by reference against the snapshot of the last set.
                    bool changed = digit != null && (i >= setDigits.Count || digit != setDigits[i]);
                    if (changed)
                        length = Math.Max(length, i + 1);
                    // An unchanged entry keeps its set character; otherwise the matching digit's
                    // first character, or '0' when none matches.
                    code += !changed && i < autoTestCode.Length ? autoTestCode[i] : (digit != null ? digit.@char[0] : '0');
                }
                return code.Length < length ? code + autoTestCode.Substring(code.Length) : code.Substring(0, length);
            }
            set
            {
                autoTestCode = value ?? string.Empty;
                for (int i = 0; i < tables.Count; i++)
                {
                    IFunctionDefinition function = getFunction(tables[i].FunctionName);
                    // Past the code's end, c is '\0'; when Find returns null, the entry's first
                    // digit is applied.
                    char c = i < autoTestCode.Length ? autoTestCode[i] : '\0';
                    TestCodeDataTableDigit digit = tables[i].Digit.Find(d => d.@char[0] == c);
                    if (function == null || tables[i].Digit.Count == 0)
                        continue;
                    digit = digit ?? tables[i].Digit[0];
                    // An empty limit leaves the function's SelectedLimit as it was.
                    if (!string.IsNullOrEmpty(digit.Limit))
                        function.SelectedLimit = digit.Limit;
                    foreach (TestCodeDataTableDigitParameter parameter in digit.Parameter)
                    {
                        if (parameter.Name == "TestCount")
                            function.Mode = modes[parameter.Value];
                        else
                            function.SetSelectedParameter(parameter.Name, parameter.Value);
                    }
                }
                // The snapshot is taken after all entries are applied, because entries sharing a
                // function can overwrite each other's selections; selectedDigit may then return an
                // earlier matching digit than the one applied.
                setDigits = tables.ConvertAll(selectedDigit);
            }
        }

        private TestCodeDataTableDigit selectedDigit(TestCodeDataTable table)
        {
            IFunctionDefinition function = getFunction(table.FunctionName);
            // The first digit in table order whose limit and every parameter agree with the
            // function's current selection.
            return function == null ? null : table.Digit.Find(d => matches(function, d));
        }

        private bool matches(IFunctionDefinition function, TestCodeDataTableDigit digit)
        {
            // A digit without a limit matches any selected limit.
            if (!string.IsNullOrEmpty(digit.Limit) && digit.Limit != function.SelectedLimit)
                return false;
            foreach (TestCodeDataTableDigitParameter parameter in digit.Parameter)
            {
                // For TestCount the digit matches only when its value maps to the function's
                // current Mode; other parameters compare with the function's selected value.
                string selected = parameter.Name == "TestCount"
                    ? (modes.ContainsKey(parameter.Value) && modes[parameter.Value] == function.Mode ? parameter.Value : null)
                    : function.GetSelectedParameter(parameter.Name);
                if (parameter.Value != selected)
                    return false;
            }
            return true;
        }

        private IFunctionDefinition getFunction(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return functions.Find(f => f.Name == name);
        }
    }
}
