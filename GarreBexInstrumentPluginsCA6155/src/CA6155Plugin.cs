using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.RegularExpressions;
using GarreBex.Util;

namespace GarreBex.InstrumentPlugins.CA6155
{
    public class CA6155Plugin : Level4.Level4Plugin
    {
        public CA6155Plugin()
            : base()
        {
            Name = "CA6155";

            Version = new Version("1.0.0.0");
            SupportsDataUpload = true;
			isMultiservicer = true;
            RestrictedDataDownload = false;
			IsReadAdapterData = false;
            setSupportedApplianceProperties();
        }

        /// <summary>
        /// This guid needs to be unique for every plugin type; it's used to
        /// reliably reference the Instrument after a garreBex version
        /// has been installed.
        /// </summary>
        public override System.Guid Guid
        {
            get
            {
                return new System.Guid("{dabc8dc0-e8e1-11df-9492-0800200c9a66}");                
            }
        }

        public override void correctInstrumentData(ref InstrumentData instrumentData)
        {
        }

        /// <summary>
        /// Each capture is one result record; for RCD and PRCD the records map one-to-one onto the
        /// functions from rcdtBreakDown, otherwise all go into the base function.
        /// </summary>
        protected override List<Function> parseResults(Function baseFunction, CaptureCollection captureCollection)
        {
            bool arcdt = MString.Equals(baseFunction.Name, new string[] { "RCD", "PRCD" });
            List<Function> functionList = new List<Function>();
            bool has_limit1 = true;

            if (!arcdt)
            {
                functionList.Add(baseFunction);
            }
            else
            {
                rcdtBreakDown(baseFunction, functionList);
            }
            // Starts at -1 so that after the loop it holds the last used position, or stays -1
            // when there are no captures.
            int index = -1;

            foreach (Capture captureResult in captureCollection)
            {
                index++;
                has_limit1 = true;
                // Assumes rcdtBreakDown produced at least as many functions as there are captures;
                // more captures would index past the list.
                Function function = arcdt ? functionList[index] : baseFunction;

                string ResultString = @"
                    R
                    (?<Quantity>.)
                    (?<Unit>.)
                    (?<Result>[^\0]*)
                    \0
                    (?<ResultStatus>.)
                    L
                    (?<ResultLimit>[^\0]*)";

                Regex ResultRegex = new Regex(ResultString, RegexOptions.IgnorePatternWhitespace | RegexOptions.Singleline);

                Match mResult = ResultRegex.Match(captureResult.Value);

                // A record without a limit is parsed with the shorter pattern; if that also fails,
                // the group reads in the try block are left to the catch.
                if (!mResult.Success)
                {
                    string noLimit2String = @"
                    R
                    (?<Quantity>.)
                    (?<Unit>.)
                    (?<Result>[^\0]*)
                    \0
                    (?<ResultStatus>.)";

                    Regex noLimit2Regex = new Regex(noLimit2String, RegexOptions.IgnorePatternWhitespace | RegexOptions.Singleline);
                    mResult = noLimit2Regex.Match(captureResult.Value);
                    // Reset to true at the start of each record, so only this record keeps no limit.
                    has_limit1 = false;
                }

                try
                {
                    string resultUnit = GetUnit(FunctionProperties, mResult, "Unit");
                    string resultValue = MString.GetGroupText(mResult, "Result");
                    string resultQuantity = GetQuantity(FunctionProperties, mResult, "Quantity");
                    Status status = PluginHelper.GetFunctionStatus(mResult, "ResultStatus");
                    if (MString.Equals(function.Name, "Power"))
                    {
                        // Power results are always stored as not tested, whatever status the
                        // instrument sent.
                        status = Status.FNOTTESTED;
                    }
                    // Adds an empty limit entry the first time so that index 0 can be used below.
                    if (function.LimitResultsCollection.Count == 0)
                        function.LimitResultsCollection.Add((string)null);
                    function.LimitResultsCollection[0].Results.Add(resultQuantity, resultValue + resultUnit, status);
                    if (has_limit1)
                    {
                        function.LimitResultsCollection[0].Limit1 = MString.GetGroupText(mResult, "ResultLimit");
                    }
                }
                catch
                {
                    // We don't worry about parsing errors. It shouldn't
                    // happen, but if it does, we should still be able to upload
                    // a database with poorly formed entries.
                }
            }
            //If a RCD or PRCD resulted in a downgrade from 5 to 3, then remove the functions that
            //are now unnecessary
            if (functionList.Count - 1 > index && arcdt)
            {
                // Worked example: with 5 split functions and 3 captures, index is 2, so positions
                // 3 and 4 are removed.
                functionList.RemoveRange(index + 1, functionList.Count - index - 1);
            }

            return functionList;
        }
    }
}
