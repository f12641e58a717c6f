/*
 * Turns a hex-encoded appliance test record into an Appliance object for this PAT plugin. The
 * public string overload splits the input into lines, skips the first 10 characters of line one,
 * hex-decodes the rest, and passes the bytes to the byte overload. That overload reads
 * NUL-separated appliance fields, then feeds the remaining text to parseFunctions, which adds each
 * function and its results to the first AutoTest. Every line after the first is checked for
 * attachment text. The format overrides and parseCheckBoxResults only throw, so the class is used
 * for parsing alone.
 */
using GarreBex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions;

namespace GarreBex.InstrumentPlugins.Level1
{
    public class Level1Plugin : PATPlugin
    {
        /// <summary>
        /// A function code of 11 is recorded as code 1 and later renamed "Polarity"; see
        /// parseFunctions.
        /// </summary>
        private const int PolarityFunctionCode = 11;
        private const int ClassIContFunctionCode = 1;

        public Level1Plugin()
        {
            Name = "Level1";
            Version = new Version("1.0.0.0");
            setApplianceProperties();
        }

        public override Guid Guid
        {
            get
            {
                // A new Guid object is built on each get, but it always carries the same value.
                return new Guid("{374aee10-eb76-11df-98cf-0800200c9a66}");
            }
        }

        protected virtual Appliance parseApplianceInfo(String str, out int matchIndex)
        {
            matchIndex = 0;
            Appliance appliance = null;

            // One status character comes first, then NUL-terminated fields in a fixed order;
            // Comment is last and ends at the next NUL or at the end of the string. UnknownData is
            // matched so later fields line up, but it is never read.
            Regex regex = new Regex(@"
                (?<Status>.)
                (?<Building>[^\0]*)
                \0
                (?<Location>[^\0]*)
                \0
                (?<ApplianceId>[^\0]*)
                \0
                (?<UnknownData>[^\0]*)  # TODO: what does this represent?
                \0
                (?<UserName>[^\0]*)
                \0
                (?<TestDate>[^\0]*)
                \0
                (?<TestCode>[^\0]*)
                \0
                (?<TestText>[^\0]*)
                \0
                (?<RetestDate>[^\0]*)
                \0
                (?<Comment>[^\0]*)
            ", RegexOptions.IgnorePatternWhitespace);

            Match match = regex.Match(str);
            if (!match.Success)
                return null;

            appliance = new Appliance();
            // If any field fails to convert, the fields after it stay unset, but the appliance and
            // matchIndex are still returned.
            try
            {
                appliance.ApplianceId = match.GetGroupText("ApplianceId");
                appliance.Status = match.GetApplianceStatus("Status");
                appliance.Building = match.GetGroupText("Building");
                appliance.Location = match.GetGroupText("Location");
                appliance.UserName = match.GetGroupText("UserName");
                // The test code becomes AutoTests[0], which parseFunctions needs for both the code
                // and the list it adds to.
                appliance.AutoTests.Add(match.GetGroupText("TestCode"));
                appliance.Comment = match.GetGroupText("Comment");
                appliance.TestDate = match.GetGroupDate("TestDate");
                appliance.RetestDate = fixRetestDate(match.GetGroupText("RetestDate"));
            }
            catch
            { }

            // For example, a match starting at 0 with length 50 gives 51, so function parsing
            // begins just past the NUL that ends Comment.
            matchIndex = match.Index + match.Length + 1; // +1 for trailing \0 character
            return appliance;
        }

        protected override Appliance parseAppliance(Byte[] data)
        {
            String str = MString.BytesToString(data);
            int matchIndex;
            Appliance appliance = parseApplianceInfo(str, out matchIndex);
            // If no NUL follows Comment, matchIndex is one past the end, and Substring would
            // throw. The guard skips that case and the empty remainder.
            if (appliance != null && matchIndex < str.Length)
            {
                // Need to parse Functions    
                parseFunctions(str.Substring(matchIndex), appliance);
            }

            return appliance;
        }

        public override Appliance parseAppliance(String hexString)
        {
            // We first remove any end of lines that might be present in TLAP files
            // And then we split all entries into Strings, the first containing
            // the ApplianceInfo and the remaining ones containing the attachments
            String[] strings = hexString.Split(new String[] { "\n", "\r" },
                                               StringSplitOptions.RemoveEmptyEntries);

            // This requires at least one non-blank line at least 10 characters long; otherwise
            // indexing or Substring throws.
            Appliance appliance = parseAppliance(MString.HexString2Byte(MString.RemoveEndOfLine(strings[0]).Substring(10)));

            // Lines after the first are attachment candidates, and each match overwrites
            // Attachments, so the last matching line wins.
            for (int i = 0; i < strings.Length; i++)
            {
                if (i != 0)
                {
                    parseAttachments(strings[i], appliance);
                }
            }
            return appliance;
        }

        private void parseAttachments(String attachmentString, Appliance appliance)
        {
            // [AT;]{3} accepts any three characters drawn from A, T and ';', not only that exact
            // sequence. Since lines were already split on '\r', Attachments runs greedily up to
            // the last '!' in the line.
            Regex regex = new Regex(@"
                ([AT;]{3})                # indicates the beginning of a new function
                (?<Attachments>[^\r]*)
                ([!]{1})
                (?<ChkSum>.*)
            ", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

            Match match = regex.Match(attachmentString);

            if (match.Success)
            {
                appliance.Attachments = match.GetGroupText("Attachments");
            }

        }

        protected virtual void parseFunctions(String str, Appliance appliance)
        {
            // Each match is 'F', a one-character code, a one-character status, and zero or more
            // result blocks. Each block is 'R' followed by characters other than R and F, and all
            // of them are kept in Groups["Results"].Captures.
            Regex regex = new Regex(@"
                F                   # indicates the beginning of a new function
                (?<Code>.)
                (?<Status>.)
                (?<Results>R[^RF]+)*
            ", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

            //# After each result there appears to be a control character that cannot be parsed directly
            //# Therefore the end of the result has been avoided with "R[^RF]+"

            Match match = regex.Match(str);
            Function function = null;
            bool polarityTest = false;
            while (match.Success)
            {
                try
                {
                    // Polarity test is run within the ClassICont function
                    int code = match.GetGroupInt("Code");
                    if (code == PolarityFunctionCode)
                    {
                        code = ClassIContFunctionCode;
                        polarityTest = true;
                    }

                    // The function is built from the test code read in parseApplianceInfo, so
                    // AutoTests[0] must already exist.
                    String functionName = FunctionProperties.GetFunctionName(code);
                    function = TestCodeData.CreateFunction(functionName,
                                                      appliance.AutoTests[0].Code,
                                                      AutotestcodeIndex);
                    // Remove visual and polarity tests from the ClassICont function
                    if (code == ClassIContFunctionCode)
                    {
                        function.Parameters.Remove("VisualTest");
                        function.Parameters.Remove("PolarityTest");
                    }

                    // Change name of function if polarity test is run
                    if (polarityTest)
                    {
                        function.Name = "Polarity";
                        polarityTest = false;
                    }


                    // The multiplier is applied before results are added, so the limit stored with
                    // the results is already scaled.
                    applyMultiplier(function);
                    function.Status = match.GetFunctionStatus("Status");
                    parseResults(function, match.Groups["Results"].Captures);
                    // A function is added only if every step above succeeds; any exception drops
                    // that function and moves on to the next match.
                    appliance.AutoTests[0].Functions.Add(function);


                }
                catch
                { }
                finally
                {
                    match = match.NextMatch();
                    // Resetting the flag here as well keeps a failure between setting and clearing
                    // it from renaming the next function.
                    polarityTest = false;
                }

            }
        }


        /// <summary>
        /// Multiplies the first limit by the Multiplier parameter and removes that parameter.
        /// </summary>
        /// <param name="function"></param>
        protected void applyMultiplier(Function function)
        {
            Parameter param = function.Parameters["Multiplier"];
            if (param != null)
            {
                // The Multiplier parameter is removed after use, so calling this again on the same
                // function changes nothing.
                StoredValue val = new StoredValue(function.LimitResultsCollection[0].Limit1) * param.Value;
                function.LimitResultsCollection[0].Limit1 = val.ToString(2);
                function.Parameters.Remove(param);
            }
        }

        protected void parseResults(Function function, CaptureCollection captureCollection)
        {
            foreach (Capture capture in captureCollection)
            {
                // R, then one quantity character (matched but not used), one unit character, the
                // value up to a NUL, and one status character.
                Regex regex = new Regex(@"
                        R
                        (?<Quantity>.)
                        (?<Unit>.)
                        (?<Result>[^\0]*)
                        \0
                        (?<ResultStatus>.)", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

                Match match = regex.Match(capture.Value);
                try
                {
                    // The appended text is the value followed by the unit name; for example, value
                    // "0.05" with unit name "MΩ" is stored as "0.05MΩ".
                    string unitName = GetUnit(FunctionProperties, match, "Unit");
                    string resultValue = match.GetGroupText("Result");
                    Status resultStatus = match.GetFunctionStatus("ResultStatus");

                    if (String.Equals(function.Name, "Power"))
                    {
                        // Results of the "Power" function are always stored as Passed, whatever
                        // status character was read.
                        resultStatus = Status.Passed;
                    }

                    if (function.LimitResultsCollection.Count == 0)
                    {
                        // A placeholder limit entry with a null limit gives results a slot at
                        // index 0 when the function has no limits.
                        function.LimitResultsCollection.Add((String)null);
                    }

                    function.LimitResultsCollection[0].Results.Add(resultValue + unitName, resultStatus);
                }
                catch { }
            }
        }

        protected override void parseCheckBoxResults(String str, CheckBoxListItems cbListItem, int version)
        {
            throw new Exception("parseCheckBoxResults function not supported");
        }

        /// <summary>
        /// Writing data back in this format is not offered; this and the two following format
        /// overrides throw NotSupportedException.
        /// </summary>
        protected override String formatDataItemCount(int count)
        {
            throw new NotSupportedException();
        }

        protected override String formatAppliances(Appliance appliances)
        {
            throw new NotSupportedException();
        }

        protected override String formatDataListItem(DataListType type, DataListItem item)
        {
            throw new NotSupportedException();
        }

        private void setApplianceProperties()
        {
            ShownApplianceProperties = new StringCollection();
            // These names match the fields filled in parseApplianceInfo, with TestCode stored as
            // the AutoTest code.
            ShownApplianceProperties.AddRange(new[] { "ApplianceId", "Building", "Location", "UserName", "TestCode", "Comment", "TestDate", "RetestDate" });
        }
    }
}
