/*
 * Models one automatic test sequence as a list of function definitions, and translates between a
 * test code string and the modes, limits and parameters selected on those functions. Construction
 * filters the function types for the chosen autotest index and sorts them by display index. It
 * then walks that index's digit tables to collect each function's limits, parameter values and
 * available modes, and builds the initial code from each entry's first digit. Setting AutoTestCode
 * decodes each character into selections on the functions; reading it encodes the current
 * selections back into a code, so both directions share the same function objects and table order.
 * Earth-bond entries work in pairs: an entry's limit combines with the Multiplier of the entry
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces;
using GarreBex.Util;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions
{
    /// <summary>
    /// The parameterless constructor only fills the two translation tables, leaving functions and
    /// testCodes null; the other constructors build the full definition.
    /// </summary>
    [Serializable]
    public class AutoTestDefinition : IAutoTestDefinition
    {
        /// <summary>
        /// Maps raw VisualTest and PolarityTest parameter values to the modes shown on a function;
        /// getVTOriginalMode reverses it, e.g. "Enabled" back to "true".
        /// </summary>
        private readonly Dictionary<string, string> vtEnabledTranslation = new Dictionary<string, string>();
        /// <summary>
        /// Maps raw TestCount values to mode names, e.g. "skip" to "Disabled"; read forward when
        /// loading and decoding, and in reverse by getOriginalMode. A TestCount value outside these
        /// four keys throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, string> modeTranslation = new Dictionary<string, string>();
        
        /// <summary>
        /// Kept so the AutoTestCode getter and setter walk the same table that construction read.
        /// </summary>
        private TestCodes testCodes;

        /// <summary>
        /// One character per table entry: "0" where the entry has no function name or no matching
        /// function, otherwise the entry's first digit. The getter falls back to it for positions
        /// it can't compute.
        /// </summary>
        private string initialTestCode = string.Empty;
        /// <summary>
        /// Last code set or computed; the getter reads its previous value before overwriting it.
        /// </summary>
        private string autoTestCode = string.Empty;

        #region private members

        private List<IFunctionDefinition> functions;

        /// <summary>
        /// Zero-based table positions whose limit is scaled by the Multiplier of the next position.
        /// </summary>
        private List<int> earthBondIndexes;
        /// <summary>
        /// Only tested for null: when set, PolarityTest gets a TestMode entry under its Enabled
        /// mode.
        /// </summary>
        private List<int> polarityIndexes;

        /// <summary>
        /// Selects the TestCodeData entry to use and also filters which function types are loaded.
        /// </summary>
        private int autotestcodeIndex;
        #endregion

        public AutoTestDefinition()
        {
            vtEnabledTranslation.Add("true", "Enabled");
            vtEnabledTranslation.Add("false", "Disabled");
            modeTranslation.Add("skip", "Disabled");
            modeTranslation.Add("single", "Single");
            modeTranslation.Add("continuous", "Continuous");
            modeTranslation.Add("autotest", "Auto");
        }

        public AutoTestDefinition(FunctionProperties functionProperties, TestCodes testCodeData,
                                  List<int> earthBondIndexes, int autotestIndex)
            : this()
        {
            // Must be set before createAutoTestDefinition, because both the function filter and
            // the table lookup read it.
            autotestcodeIndex = autotestIndex;
            createAutoTestDefinition(functionProperties, testCodeData, earthBondIndexes);
        }

        public AutoTestDefinition(FunctionProperties functionProperties, TestCodes testCodeData,
                                  List<int> earthBondIndexes, List<int> polarityIndexes, int autotestIndex)
            : this()
        {
            autotestcodeIndex = autotestIndex;
            // Assigned before building so addTestCodeData sees it as non-null.
            this.polarityIndexes = polarityIndexes;
            createAutoTestDefinition(functionProperties, testCodeData, earthBondIndexes);
        }

        private void createAutoTestDefinition(FunctionProperties functionProperties, TestCodes testCodes,
                                              List<int> earthBondIndexes)
        {
            this.testCodes = testCodes;

            // Functions must exist first: addTestCodeData looks up each table entry's function by
            // name and treats entries without one as "0".
            addFunctionDefinitions(functionProperties);
            addTestCodeData(testCodes);

            // Only the AutoTestCode accessors read earthBondIndexes, so storing it after the build
            // is enough.
            this.earthBondIndexes = earthBondIndexes;
        }

        public List<IFunctionDefinition> Functions
        {
            get { return functions; }
            internal set { functions = value; }
        }

        public string InitialTestCode
        {
            get { return initialTestCode; }
        }

        public string AutoTestCode
        {
            get
            {
                // Recomputed from the current function selections on every read and cached in the
                // field.
                autoTestCode = updateAutoTestCode();
                return autoTestCode;
            }
            set
            {
                autoTestCode = value;
                // Pushes each character's meaning into the functions' modes, limits and
                // parameters; a null or empty code leaves them unchanged.
                updateFunctionSelections();
            }
        }

        public int AutotestcodeIndex
        {
            get { return autotestcodeIndex; }
            // Changing it later switches the table used by AutoTestCode, but the function list is
            // not reloaded.
            set { autotestcodeIndex = value; }
        }


        private void addFunctionDefinitions(FunctionProperties functionProperties)
        {
            functions = new List<IFunctionDefinition>();
            foreach (FunctionType functionType in functionProperties.FunctionTypes)
            {
                // Types with display index -1 are never loaded.
                if (functionType.DisplayIndex != -1)
                {
                    // A type with index 999 is included for every autotest index; any other must
                    // equal this definition's index.
                    if (functionType.AutotestcodeIndex == 999 || functionType.AutotestcodeIndex == AutotestcodeIndex)
                    {
                        IFunctionDefinition functionDefinition = new FunctionDefinition(functionType.Name, (uint)functionType.FunctionId, this);
                        functionDefinition.DisplayIndex = functionType.DisplayIndex;

                        foreach (FunctionTypeCaption caption in functionType.Caption)
                        {
                            // A later caption for the same language overwrites an earlier one.
                            functionDefinition.Captions[caption.language] = caption.Value;
                        }

                        functions.Add(functionDefinition);
                    }
                }
            }
            // List.Sort is not stable, so types sharing a display index may come out in any order.
            functions.Sort((IFunctionDefinition f1, IFunctionDefinition f2) => Comparer<int>.Default.Compare(f1.DisplayIndex, f2.DisplayIndex));
        }

        private void addTestCodeData(TestCodes testCodeData)
        {
            // Each table entry adds exactly one string to initialTestCode, so its length follows
            // the entry count.
            foreach (TestCodeDataTable digitTable in testCodeData.TestCodeData[autotestcodeIndex].Table)
            {
                if (string.IsNullOrEmpty(digitTable.FunctionName) || getFunction(digitTable.FunctionName) == null)
                {
                    initialTestCode += "0";
                    continue;
                }
                initialTestCode += digitTable.Digit[0].@char;

                foreach (TestCodeDataTableDigit digit in digitTable.Digit)
                {
                    IFunctionDefinition function = getFunction(digitTable.FunctionName);

                    // Limits are collected once per distinct value, in first-seen order; RCDt
                    // collects none here.
                    if ((!string.IsNullOrEmpty(digit.Limit)) &&
                        (!digitTable.FunctionName.Equals("RCDt")) &&
                        (!function.Limits.Contains(digit.Limit)))
                    {
                        function.Limits.Add(digit.Limit);
                    }

                    foreach (TestCodeDataTableDigitParameter par in digit.Parameter)
                    {
                        // Entry 1 carries the visual and polarity switches; its parameters only
                        // create Enabled/Disabled modes and record no values.
                        if (digitTable.DigitIndex == 1)
                        {
                            if (isVisualTestParameter(par))
                            {
                                addEnabledParameters(function);
                            }
                            else if (isPolarityTestParameter(par))
                            {
                                // Swaps the target for the rest of this digit's parameters; the
                                // next digit looks its function up again.
                                function = getFunction("PolarityTest");
                                if (function != null)
                                {
                                    addEnabledParameters(function);
                                }
                            }
                        }
                        else if (par.Name.Equals("TestCount"))
                        {
                            // E.g. TestCount "single" creates an empty Single mode; the pass below
                            // fills it.
                            if (!function.AvailableModes.ContainsKey(modeTranslation[par.Value]))
                            {
                                function.AvailableModes.Add(modeTranslation[par.Value], new StringCollection());
                            }
                        }
                        else
                        {
                            // Other parameters accumulate distinct values, which become the
                            // choices offered for that parameter.
                            addParameterValue(function, par.Name, par.Value);
                        }
                    }
                }
            }

            foreach (IFunctionDefinition function in functions)
            {
                // Parameter names are copied before multiplyLimits runs, so EarthBond modes still
                // list Multiplier after it is removed from Parameters.
                string[] parArray = new string[function.Parameters.Count];
                function.Parameters.Keys.CopyTo(parArray, 0);

                bool supportsLimit = function.Limits != null && function.Limits.Count != 0;

                if (function.AvailableModes.ContainsKey("Single"))
                {
                    function.AvailableModes["Single"].AddRange(parArray);
                    if (supportsLimit)
                    {
                        function.AvailableModes["Single"].Add("Limit");
                    }
                }

                if (function.AvailableModes.ContainsKey("Continuous"))
                {
                    function.AvailableModes["Continuous"].AddRange(parArray);
                    if (supportsLimit)
                    {
                        function.AvailableModes["Continuous"].Add("Limit");
                    }
                }

                if (function.AvailableModes.ContainsKey("Auto"))
                {
                    // Auto mode exposes a fixed set of names instead of the function's parameters.
                    function.AvailableModes["Auto"].Add("Current");
                    function.AvailableModes["Auto"].Add("TestName");
                    function.AvailableModes["Auto"].Add("Phase");
                }

                if (function.Name.Equals("PolarityTest") && polarityIndexes != null) // hack for v1
                {
                    function.AvailableModes["Enabled"].Add("TestMode");
                }
            }

            // Runs last, after every Multiplier value has been gathered.
            multiplyLimits("EarthBond");
            multiplyLimits("EarthBond1");
        }

        /// <summary>
        /// Replaces a function's limits with every product of a Multiplier value and an old limit,
        /// multiplier first: limits 0.1 and 0.2 with multipliers 10 and 100 give 1, 2, 10, 20, each
        /// formatted by StoredValue.ToString(2). A function without a Multiplier parameter ends
        /// with an empty limit list, since Limits is replaced before the check.
        /// </summary>
        private void multiplyLimits(string functionName)
        {
            IFunctionDefinition function = getFunction(functionName);
            if (function == null)
            {
                return;
            }

            StringCollection oldLimits = function.Limits;
            function.Limits = new StringCollection();

            if (function.Parameters.ContainsKey("Multiplier"))
            {
                foreach (string multiplier in function.Parameters["Multiplier"])
                {
                    foreach (string limit in oldLimits)
                    {
                        StoredValue newLimit = new StoredValue(limit);
                        newLimit *= multiplier;
                        function.Limits.Add(newLimit.ToString(2));
                    }
                }

                function.Parameters.Remove("Multiplier"); // no need to keep it once the limits have been calculated
            }
        }

        /// <summary>
        /// Creates the list on first use and ignores repeated values, keeping first-seen order.
        /// </summary>
        private void addParameterValue(IFunctionDefinition function, string name, string value)
        {
            if (!function.Parameters.ContainsKey(name))
            {
                function.Parameters.Add(name, new StringCollection());
            }

            if (!function.Parameters[name].Contains(value))
            {
                function.Parameters[name].Add(value);
            }
        }

        /// <summary>
        /// Encodes current selections into one character per table entry. Entry order matters: the
        /// multiplier found at an earth-bond entry is consumed by the following entry's Multiplier
        /// parameter.
        /// </summary>
        private string updateAutoTestCode()
        {
            string calculatedCode = string.Empty;
            IFunctionDefinition vtFunction;

            // Shared across entries: set at an earth-bond entry, read at the entry after it.
            int multiplier = 0;
            foreach (TestCodeDataTable digitTable in testCodes.TestCodeData[autotestcodeIndex].Table)
            {
                if (string.IsNullOrEmpty(digitTable.FunctionName))
                {
                    calculatedCode += "0";
                    continue;
                }

                string possibleDigits;

                if (digitTable.DigitIndex == 1)
                {
                    // VisualInspection must exist here. Digits are kept whose VisualTest value
                    // matches the untranslated mode, e.g. "Enabled" becomes "true"; a mode outside
                    // the translation gives null and matches nothing.
                    vtFunction = getFunction("VisualInspection");
                    string vtMode = getVTOriginalMode(vtFunction.Mode);
                    string possibleDigits1 = string.Empty;
                    foreach (TestCodeDataTableDigit digit in digitTable.Digit)
                    {
                        if (getParameter(digit, "VisualTest").Value.Equals(vtMode, StringComparison.CurrentCultureIgnoreCase))
                        {
                            possibleDigits1 += digit.@char;
                        }
                    }

                    vtFunction = getFunction("PolarityTest");
                    string possibleDigits2 = string.Empty;
                    if (vtFunction != null)
                    {
                        vtMode = getVTOriginalMode(vtFunction.Mode);
                        foreach (TestCodeDataTableDigit digit in digitTable.Digit)
                        {
                            if (getParameter(digit, "PolarityTest").Value.Equals(vtMode, StringComparison.CurrentCultureIgnoreCase))
                            {
                                possibleDigits2 += digit.@char;
                            }
                        }                        
                    }

                    // The first digit allowed by both lists is used; e.g. "AB" and "BC" give "B".
                    // Without a PolarityTest function the second list is empty and the first list
                    // is used as is. At least one digit must remain, since index 0 is read.
                    calculatedCode += getIntersection(possibleDigits1, possibleDigits2)[0];
                    continue;
                }

                IFunctionDefinition function = getFunction(digitTable.FunctionName);

                if (function == null)
                {
                    // This indexes the previous code at the current position. When the stored code
                    // is shorter than that, the initial code's character is used.
                    calculatedCode += calculatedCode.Length < autoTestCode.Length
                                          ? autoTestCode[calculatedCode.Length]
                                          : initialTestCode[calculatedCode.Length];
                    continue;
                }

                possibleDigits = string.Empty;
                string digit1 = null;

                // polarity has a limit defined as null so the replacement comparer looks strange
                // the digits have no idea that they have a limit.. so if there is no limit defined in the digit assume it must be able to use any limit
                foreach (TestCodeDataTableDigit digit in digitTable.Digit)
                {
                    bool comparisonResult = true;

                    // DigitIndex is one-based, so this tests whether the entry sits at an
                    // earth-bond position.
                    if (earthBondIndexes.Contains(digitTable.DigitIndex - 1))
                    {
                        StoredValue currentLimit = new StoredValue(function.SelectedLimit);
                        StoredValue digitLimit = new StoredValue(digit.Limit);

                        // Divides the selected limit by 10, 100 and 1000 in turn: selected 2
                        // against a digit limit of 0.02 matches on the second pass and sets
                        // multiplier to 100. No match leaves comparisonResult false, so the digit
                        // cannot be chosen.
                        for (int i = 0; i < 3; i++)
                        {
                            currentLimit = currentLimit/10;

                            if (areValuesEqual(digitLimit.FloatValue, currentLimit.FloatValue))
                            {
                                comparisonResult = true;
                                multiplier = (int)Math.Pow(10.0, (i + 1));
                                break;
                            }
                            comparisonResult = false;
                        }
                    }
                    else if (!string.IsNullOrEmpty(digit.Limit) && !function.Name.Equals("RCDt") && !function.Name.Equals("PRCD"))
                    {
                        // Other limited digits must match the selected limit string exactly; RCDt,
                        // PRCD and digits without a limit accept any selected limit.
                        if (digit.Limit.Equals(function.SelectedLimit))
                            comparisonResult = true; 
                        else
                        {
                            comparisonResult = false;
                            continue;
                        }
                    }

                    // Every parameter must equal the current selection; the first digit passing
                    // all checks supplies the character.
                    foreach (TestCodeDataTableDigitParameter par in digit.Parameter)
                    {
                        string requiredValue = null;
                        if (par.Name.Equals("TestCount"))
                        {
                            // TestCount is compared in raw form, e.g. mode Single against
                            // "single".
                            requiredValue = getOriginalMode(function.Mode);
                        }
                        else if (earthBondIndexes.Contains(digitTable.DigitIndex - 2) && par.Name.Equals("Multiplier"))
                        {
                            // Checked against the multiplier found at the preceding earth-bond
                            // entry, e.g. "100".
                            requiredValue = multiplier.ToString();
                        }
                        else
                        {
                            System.Console.WriteLine("calculatedCode = " +
                                                     calculatedCode + "   functionid = " + function.FunctionId);
                            System.Console.WriteLine("digit " + digit.@char);
                            requiredValue = function.GetSelectedParameter(par.Name);
                        }
                        comparisonResult = comparisonResult && par.Value.Equals(requiredValue);

                        if (!comparisonResult)
                        {
                            break;
                        }
                    }

                    if (comparisonResult)
                    {
                        digit1 = digit.@char.ToString();
                        break;
                    }
                }

                // possibleDigits is always empty here, so the result is digit1. When no digit
                // matched, the entry's first digit is used, as updateFunctionSelections does.
                if (digit1 == null)
                {
                    digit1 = digitTable.Digit[0].@char.ToString();
                }
                calculatedCode += getIntersection(possibleDigits, digit1);
            }
            return calculatedCode;
        }

        /// <summary>
        /// Both values must be present; they count as equal when less than 0.00001 apart.
        /// </summary>
        private bool areValuesEqual(float? f1, float? f2)
        {
            return ((f1 != null) && (f2 != null)) && (Math.Abs((float)f1 - (float)f2) < 0.00001);
        }

        /// <summary>
        /// Keeps the characters of s1 that also occur in s2, in s1's order; if either is empty, the
        /// other is returned whole.
        /// </summary>
        private string getIntersection(string s1, string s2)
        {
            if (String.IsNullOrEmpty(s1))
            {
                return s2;
            }

            if (String.IsNullOrEmpty(s2))
            {
                return s1;
            }

            for (int i = 0; i < s1.Length; i++)
            {
                char s = s1[i];

                if (!s2.Contains(s.ToString(CultureInfo.InvariantCulture)))
                {
                    // The i-- keeps the index on the character that shifted into the removed slot.
                    s1 = s1.Remove(i--, 1);
                }
            }

            return s1;
        }

        /// <summary>
        /// Decodes autoTestCode position by position into selections on the function named by the
        /// matching table entry; positions without a function are skipped. The code may not be
        /// longer than the table, and an earth-bond position needs a following character.
        /// </summary>
        private void updateFunctionSelections()
        {
            if (string.IsNullOrEmpty(autoTestCode))
            {
                return;
            }

            for (int i = 0; i < autoTestCode.Length; ++i)
            {
                char digit = autoTestCode[i];
                IFunctionDefinition function = getFunction(testCodes.TestCodeData[autotestcodeIndex].Table[i].FunctionName);

                if (function != null)
                {
                    // The digit whose first character equals the code character is chosen, else
                    // the entry's first digit.
                    TestCodeDataTableDigit testCodeDataTableDigit = testCodes.TestCodeData[autotestcodeIndex].Table[i].Digit.Find((TestCodeDataTableDigit dig) => dig.@char[0] == digit);

                    if (testCodeDataTableDigit == null) // hack for v1
                    {
                        testCodeDataTableDigit = testCodes.TestCodeData[autotestcodeIndex].Table[i].Digit[0];
                    }

                    // Position 0 sets the entry function's mode and PolarityTest's mode from the
                    // raw true/false values of the same digit.
                    if (i == 0) // visual test
                    {
                        TestCodeDataTableDigitParameter par = getParameter(testCodeDataTableDigit, "VisualTest");
                        function.Mode = vtEnabledTranslation[par.Value];

                        function = getFunction("PolarityTest");
                        if (function != null)
                        {
                            par = getParameter(testCodeDataTableDigit, "PolarityTest");
                            function.Mode = vtEnabledTranslation[par.Value];
                        }
                        continue;
                    }

                    // The limit is this digit's limit times the Multiplier of the next position's
                    // matching digit, e.g. 0.2 with Multiplier 10 gives 2; without such a digit or
                    // parameter the limit is taken unscaled.
                    if (earthBondIndexes.Contains(i))
                    {
                        TestCodeDataTableDigit testCodeDataTableDigit2 = testCodes.TestCodeData[autotestcodeIndex].Table[i + 1].Digit.Find((TestCodeDataTableDigit dig) => dig.@char[0] == autoTestCode[i + 1]);

                        TestCodeDataTableDigitParameter multPar = null;

                        if (testCodeDataTableDigit2 != null)
                        {
                            multPar = testCodeDataTableDigit2.Parameter.Find((TestCodeDataTableDigitParameter par) => par.Name.Equals("Multiplier"));
                        }

                        StoredValue limit = new StoredValue(testCodeDataTableDigit.Limit);
                        if (multPar != null)
                        {
                            limit *= multPar.Value;
                        }

                        function.SelectedLimit = limit.ToString(2);
                    }
                    else if (testCodeDataTableDigit != null && !string.IsNullOrEmpty(testCodeDataTableDigit.Limit))
                    {
                        function.SelectedLimit = testCodeDataTableDigit.Limit;
                    }

                    // Parameters are applied after the limit; TestCount becomes the mode through
                    // modeTranslation.
                    foreach (TestCodeDataTableDigitParameter par2 in testCodeDataTableDigit.Parameter)
                    {
                        if (par2.Name.Equals("TestCount"))
                        {
                            function.Mode = modeTranslation[par2.Value];
                        }
                        else
                        {
                            function.SetSelectedParameter(par2.Name, par2.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverse lookup of modeTranslation by value via MString.Equals; null when no key maps to
        /// the mode.
        /// </summary>
        private string getOriginalMode(string mode)
        {
            foreach (string key in modeTranslation.Keys)
            {
                if (MString.Equals(modeTranslation[key], mode))
                {
                    return key;
                }
            }

            return null;
        }

        private string getVTOriginalMode(string mode)
        {
            foreach (string key in vtEnabledTranslation.Keys)
            {
                if (MString.Equals(vtEnabledTranslation[key], mode))
                {
                    return key;
                }
            }

            return null;
        }

        private bool isVisualTestParameter(TestCodeDataTableDigitParameter parameter)
        {
            return MString.Equals(parameter.Name, "VisualTest");
        }

        private bool isPolarityTestParameter(TestCodeDataTableDigitParameter parameter)
        {
            return MString.Equals(parameter.Name, "PolarityTest");
        }

        /// <summary>
        /// Adds Enabled and Disabled only to a function with no modes yet, so repeated calls and
        /// functions with other modes are unchanged.
        /// </summary>
        private void addEnabledParameters(IFunctionDefinition functionDefinition)
        {
            if (functionDefinition.AvailableModes.Count == 0)
            {
                functionDefinition.AvailableModes.Add("Enabled", new StringCollection());
                functionDefinition.AvailableModes.Add("Disabled", new StringCollection());
            }
        }

        /// <summary>
        /// First function with exactly this name; a missing "Polarity" falls back to
        /// "PolarityTest". Returns null otherwise.
        /// </summary>
        private IFunctionDefinition getFunction(string name)
        {
            IFunctionDefinition function = functions.Find((IFunctionDefinition f) => f.Name.Equals(name));

            if ((function == null) && (name.Equals("Polarity"))) // Hack for V1
            {
                function = functions.Find((IFunctionDefinition f) => f.Name.Equals("PolarityTest"));
            }

            return function;
        }

        /// <summary>
        /// First parameter with this exact name, or null.
        /// </summary>
        private TestCodeDataTableDigitParameter getParameter(TestCodeDataTableDigit digit, string name)
        {
            return digit.Parameter.Find((par) => par.Name.Equals(name));
        }

    }
}
