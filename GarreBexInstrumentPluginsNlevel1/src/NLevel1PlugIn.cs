/*
 * Adapts an instrument plugin for the Nlevel1 device. The constructor registers its identity,
 * variant suffixes, baud rates and the data lists it can read, and the parsing methods turn the
 * instrument's text replies into Appliance and CheckBoxItem objects. parseAppliance first matches
 * the header and date lines with parseApplianceInfo, then hands the remaining text to
 * parseFunctions. That method walks each F; record, checks its checksum and expands its
 * semicolon-separated results through parseResults, using the parameter layout from FunctionData.
 * Check box lists follow the same match, checksum and convert loop in parseCheckBoxResults, and
 * checksum failures there and in parseFunctions leave the parser as exceptions.
 */
using System;
using System.Collections.Generic;
using GarreBex.InstrumentPlugins.PAT.Definitions;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.DorbeRia;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.Util;
using GarreBex.InstrumentPlugins.PAT;
using GarreBex.InstrumentPlugins.Interfaces;
using NLog;
using GarreBex.InstrumentPlugins.PATLinkPRO;

namespace GarreBex.InstrumentPlugins.Nlevel1
{
    /// <summary>
    /// Extends DorbeRiaPlugin with Nlevel1 parsers and leaves parseTestResults to subclasses, which
    /// must override it before any function layout containing a 'results' parameter is parsed.
    /// </summary>
    public class Nlevel1Plugin : DorbeRiaPlugin
    {
       
        /// <summary>
        /// NLog logger for this class; parseApplianceInfo and getRCDtTimeLimit write caught
        /// failures to it instead of rethrowing them.
        /// </summary>
        private Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The Constructor of the NLevel1Plugin class. Default values and properties are
        /// defined in this method.
        /// </summary>
        public Nlevel1Plugin()
        {
            Name = "Nlevel1";
            Version = new Version("1.0.0.0");
            SupportsDataUpload = false;
            RestrictedDataDownload = true;
            FirmwareMaker = "Simon";

            // Calls the overridden setSupportedApplianceProperties, which replaces both property
            // collections before the variant map and data lists are set up.
            setSupportedApplianceProperties();
            // Clear empties the map first, so exactly the six variant codes below remain; each key
            // is a variant code and each value is the suffix placed after the device name.
            variantNameMap.Clear();
            variantNameMap.Add("UK", ""); //In the UK version there is no extention after Nlevel1 for eg. Nlevel1, hence its empty sting.
            variantNameMap.Add("E", "");  //Global Variant
            variantNameMap.Add("KWX", ""); //Korea Variant
            variantNameMap.Add("AUS", ""); //Australia Variant
            variantNameMap.Add("NZ1", "NZ1");//New Zealand Variant
            variantNameMap.Add("GAM", "GAM");//GAMECOCK Variant            
            setPATProperties();

            //Define SupportedDataListTypes            
            DataListType dlt = new NewDataListType(NewDataListType.Appliances);
            // The appliance list gets no read commands here, unlike the two lists below.
            supportedDataListTypes.Add(dlt);

            dlt = new NewDataListType(NewDataListType.AutoTestCodes);
            // One receiver instance, waiting for the SER\r terminator, is shared by the auto test
            // code command and both check box commands.
            IResponseReceiver responseReciver = new ResponseReceiver("SER\r");
            // Auto test code items are read with the MSG command; capacity and code count are both
            // fixed at 50.
            dlt.ReadDataListItemCmd = new RequestCommand("MSG", responseReciver);
            dlt.Capacity = 50;
            dlt.AutoTestCodeCount = 50;
            supportedDataListTypes.Add(dlt);

            dlt = new NewDataListType(NewDataListType.CheckBoxes);
            dlt.ReadDataListItemCmd = new RequestCommand("MCB", responseReciver);
            // The count command carries its own carriage return, while the item command MCB above
            // it does not.
            dlt.ReadDataListCountCmd = new RequestCommand("MCN\r", responseReciver);
            dlt.Capacity = 50;
            supportedDataListTypes.Add(dlt);
        }

        /// <summary>
        /// Sets the available baud rates of the Nlevel1 instrument.
        /// </summary>
        private void setPATProperties()
        {
            //Baudrate should be 115200, then 9600
            AvailableBaudRates = new List<int>();
            // A new list replaces whatever value AvailableBaudRates held before.
            AvailableBaudRates.AddRange(new int[] { 115200, 9600 });
        }

        /// <summary>
        /// The ID of the NLevel1Plugin class
        /// </summary>
        public override Guid Guid
        {
            get
            {
                // A new Guid object is built on every read, but always from the same literal, so
                // the plugin's identity stays constant.
                return new Guid("{b2fc64de-5833-49ce-a144-1e4951c2e25a}");
            }
        }

        #region Communication
        /// <summary>
        /// Sends a message to the instrument and closes the serial port afterwards.
        /// </summary>
        /// <param name="message">string to be written to the serial port</param>
        public override PluginStatus SendMessage(string message)
        {
            // A fresh receiver expecting SER\r is created for each call instead of reusing the one
            // from the constructor.
            IResponseReceiver responseReciver = new ResponseReceiver("SER\r");

            ICommand cmd = new RequestCommand(message, responseReciver);

            // The status is captured before the port is closed, so nothing that happens while
            // closing changes what the caller receives.
            PluginStatus status = executeCommand(cmd);
            try
            {
                // Closing is attempted whatever executeCommand returned, and any exception from
                // Close is discarded.
                serialPort.Close();
            }
            catch { }
            return status;
        }

        #endregion

        /// <summary>
        /// Finds the appliance header (A; line) and its date lines anywhere in str and returns null
        /// when no layout fits or a field fails to convert. On success matchIndex points just past
        /// the match plus one character; on failure it stays 0. Example: a match starting at 0 with
        /// length 58 gives matchIndex 59, where the function records begin.
        /// </summary>
        protected virtual Appliance parseApplianceInfo(String str, out int matchIndex)
        {
            matchIndex = 0;
            Appliance appliance = null;

            // Four layouts are tried, from the most fields to the fewest. The order matters: every
            // field is [^\r]*, which may itself contain ';', so a shorter layout would also match
            // a longer record by letting the greedy early groups absorb the extra fields.
            // IgnorePatternWhitespace makes the line breaks and indentation inside the pattern
            // insignificant, while \r stays a literal carriage return.
            String groups = @"
                ([A;]{2})
                (?<UniqueCode>[^\r]*)
                ([;])
                (?<AutoTestType>[^\r]*)
                ([;])
                (?<ShortcutNumber>[^\r]*)
                ([;])
                (?<Status>[^\r]*)
                ([;])
                (?<ApplianceId>[^\r]*)
                ([;])
                (?<ApplianceName>[^\r]*)
                ([;])
                (?<Location>[^\r]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
                \r
                ([D;]{2})
                (?<TestDate>[^\r]*)
                ([;!]{2})
                (?<ChkSumDate>[^\r]*)  
                \r
                ([R;]{2})
                (?<RetestDate>[^\r]*)
                ([;!]{2})
                (?<ChkSumDate>[^\r]*)
            ";

            // [A;]{2} is a two-character class, so it accepts A; but also ;; or AA; likewise
            // [;!]{2} accepts ;! as well as !; or ;;.
            Regex expr = new Regex(groups, RegexOptions.IgnorePatternWhitespace);
            Match match = expr.Match(str);
            if (!match.Success)
            {
                // Second layout: same header but no R; retest line, so RetestDate is not part of
                // the match.
                groups = @"
                ([A;]{2})
                (?<UniqueCode>[^\r]*)
                ([;])
                (?<AutoTestType>[^\r]*)
                ([;])
                (?<ShortcutNumber>[^\r]*)
                ([;])
                (?<Status>[^\r]*)
                ([;])
                (?<ApplianceId>[^\r]*)
                ([;])
                (?<ApplianceName>[^\r]*)
                ([;])
                (?<Location>[^\r]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
                \r
                ([D;]{2})
                (?<TestDate>[^\r]*)
                ([;!]{2})
                (?<ChkSumDate>[^\r]*)  
            ";
                expr = new Regex(groups, RegexOptions.IgnorePatternWhitespace);
                match = expr.Match(str);
            }
            if (!match.Success)
            {
                // Third layout drops Location; the name field runs straight into the checksum
                // marker.
                groups = @"
                ([A;]{2})
                (?<UniqueCode>[^\r]*)
                ([;])
                (?<AutoTestType>[^\r]*)
                ([;])
                (?<ShortcutNumber>[^\r]*)
                ([;])
                (?<Status>[^\r]*)
                ([;])
                (?<ApplianceId>[^\r]*)
                ([;])
                (?<ApplianceName>[^\r]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
                \r
                ([D;]{2})
                (?<TestDate>[^\r]*)
                ([;!]{2})
                (?<ChkSumDate>[^\r]*)  
            ";
                expr = new Regex(groups, RegexOptions.IgnorePatternWhitespace);
                match = expr.Match(str); 
            }
            if (!match.Success)
            {
                // Fourth layout also drops ApplianceId, leaving only the name before the checksum.
                groups = @"
                ([A;]{2})
                (?<UniqueCode>[^\r]*)
                ([;])
                (?<AutoTestType>[^\r]*)
                ([;])
                (?<ShortcutNumber>[^\r]*)
                ([;])
                (?<Status>[^\r]*)
                ([;])
                (?<ApplianceName>[^\r]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
                \r
                ([D;]{2})
                (?<TestDate>[^\r]*)
                ([;!]{2})
                (?<ChkSumDate>[^\r]*)  
            ";
                expr = new Regex(groups, RegexOptions.IgnorePatternWhitespace);
                match = expr.Match(str);
            }
            if (!match.Success)
            {
                // No layout matched: null is returned and matchIndex is still 0.
                return null;
            }

            appliance = new Appliance();
            try
            {
                // Groups missing from the matched layout are read the same way; only RetestDate
                // gets an emptiness check before it is converted.
                appliance.ApplianceId = MString.GetGroupText(match, "ApplianceId");

                appliance.ApplianceName = MString.GetGroupText(match, "ApplianceName");

                appliance.Status = PluginHelper.ConvertSimonsStatusToStatus(MString.GetGroupText(match, "Status"));

                appliance.Location = MString.GetGroupText(match, "Location");

                if (!string.IsNullOrEmpty(MString.GetGroupText(match, "RetestDate")))
                    appliance.RetestDate = fixRetestDate(MString.GetGroupText(match, "RetestDate"));

                // TestDate is part of every layout, so it is always converted; a failure here,
                // like any other in this block, is logged and yields null.
                appliance.TestDate = fixTestDate(MString.GetGroupText(match, "TestDate"));

                addAdditionalProperty(appliance, match, "UniqueCode");
                addAdditionalProperty(appliance, match, "ShortcutNumber");
                addAdditionalProperty(appliance, match, "AutoTestType");
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                return null;
            }            

            // The last group, ChkSum, stops at a carriage return, so the +1 steps over that \r; if
            // the match ends at the end of the string the index is one past its length.
            matchIndex = match.Index + match.Length + 1;

            return appliance;
        }
        
        /// <summary>
        /// Parses one appliance reply: header and dates first, then, if text remains, its function
        /// records and attachments. Returns null when the header can't be parsed; exceptions from
        /// parseFunctions, such as checksum failures, reach the caller.
        /// </summary>
        public override Appliance parseAppliance(String data)
        {
            Appliance appliance;
            int len;

            appliance = parseApplianceInfo(data, out len);

            if (appliance != null)
            {
                // The check keeps Substring in range, since len can exceed data.Length by one when
                // the header match ends at the end of the string.
                if (len < data.Length)
                {
                    // parse function data as far as it has not been done 
                    parseFunctions(data.Substring(len), appliance);
                }
            }

            return appliance;
        }

        /// <summary>
        /// the function data is parsed and the parsed result functions are stored
        /// in the functions collection of the Appliance object. If some of the results
        /// can not be parsed, or if we do not want the results, the results are concatenated 
        /// like they came from the PAT instrument. Then a generic Function is created containing
        /// the parameters prefixed in the results.
        /// </summary>
        /// <param name="str">the (parsed) function data</param>
        /// <param name="appliance">Indicates the appliance to which the functions are added</param>
        protected virtual void parseFunctions(String str, Appliance appliance)
        {
            // FunctionId and SubFunctionId stop at ';', but Results is [^\r]* and may hold
            // semicolons, so backtracking gives it everything up to the last ';'/'!' pair before
            // the line's carriage return.
            String pattern = @"
                ([F;]{2})                   # indicates the beginning of a new function
                (?<FunctionId>[^;]*)
                ([;])
                (?<SubFunctionId>[^;]*)
                ([;])
                (?<Results>[^\r]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
            ";
            // ind marks where the last function record ended; attachments are searched only from
            // there on.
            int ind = 0;

            Regex expr = new Regex(pattern, RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            Match match = expr.Match(str);
            Function function = null;

            while (match.Success)
            {
                try
                {
                    string groupValue = match.Value;
                    
                    // The checksum covers the record text up to its first ';!'. A mismatch throws,
                    // and because the try has only a finally, the exception leaves parseFunctions
                    // and ends the parse, with the functions added so far kept on the appliance.
                    if(!checkChkSum(groupValue.Substring(0, groupValue.IndexOf(";!")), MString.GetGroupText(match, "ChkSum")))
                        throw new Exception();
                    
                    int functionId = PluginHelper.GetGroupInteger(match, "FunctionId");
                    int subFunctionId = PluginHelper.GetGroupInteger(match, "SubFunctionId");

                    //replace #S272 with - signs
                    string results = MString.GetGroupText(match, "Results").Replace("#S272", "-");

                    // Name and parameter layout both come from the (FunctionId, SubFunctionId)
                    // pair; the layout says which ';'-separated position of Results feeds each
                    // parameter.
                    string functionName = FunctionProperties.GetFunctionName(functionId, subFunctionId);
                    function = FunctionData.CreateFunction(functionName);

                    System.Collections.Generic.List<FDataParam> parameters = FunctionData.getSubFunction(functionId, subFunctionId);

                    // parse the results
                    List<Function> functions = parseResults(function, results, parameters);

                    // parseResults returns either the one filled function or the subfunctions
                    // split out of it, so one record can add several entries.
                    appliance.Functions.AddRange(functions);
                }
                finally
                {
                    // Math.Min clamps the +1 step so the later Substring(ind) never starts past
                    // the end of str.
                    ind = Math.Min(match.Index + match.Length + 1, str.Length);
                    match = match.NextMatch();
                }
            }

            // parse attachments
            pattern = @"
                ([AT;]{3})                # indicates the beginning of a new function
                (?<Attachments>[^\r]*)
                ([!]{1})
                (?<ChkSum>.*)
            ";
            
            expr = new Regex(pattern, RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            // When no function record matched, ind is still 0 and the whole string is searched for
            // attachments.
            String attachments = str.Substring(ind);
            match = expr.Match(attachments);
            if (match.Success)
            {
                // Attachments runs up to the last '!' before a carriage return; the text after it
                // lands in ChkSum.
                appliance.Attachments = MString.GetGroupText(match, "Attachments");
            }
        }

        /// <summary>
        /// the results of one function is parsed. If no results were returned, 
        /// the standard function with parameters is returned. If some parameters
        /// were not parsed (RCDoriginal on UK-LII) the function is thereafter concatenated
        /// with them. Otherwise (successful parsing), a list of all subfunction is returned
        /// </summary>
        /// <param name="function">Indicates the original function to be parsed</param>
        /// <param name="results">the original results indicated by #P~# as well as the main results</param>
        /// <param name="parameters">list of parameters indicating the #P~#-position and order</param>
        /// <returns>a list of parsed sub functions is returned (one element list if parse can not be used)</returns>
        private List<Function> parseResults(Function function, string results, List<FDataParam> parameters)
        {
            // StringSplitOptions.None keeps empty fields, so array position n stays field n even
            // when values are blank. Example: 'a;;c' gives ['a', '', 'c'], and a parameter with
            // index 3 reads 'c'.
            string[] resultArray = results.Split(new string[] { ";" }, StringSplitOptions.None);
            int index = 0;
            int undef = 0;

            Result r = new Result();
            LimitResults limit = new LimitResults();

            List<Function> subfunctions = new List<Function>();

            // Parameters are applied in list order. result and mainresult copy function.Status as
            // it is at that moment, so a status entry listed after them doesn't reach them. An
            // index past the end of resultArray throws IndexOutOfRangeException out of this
            // method.
            foreach (FDataParam param in parameters)
            {
                // param.index is 1-based; index 1 reads resultArray[0].
                index = param.index - 1;
                switch (param.ParamType)
                {
                    case "status":
                        function.Status = PluginHelper.ConvertSimonsStatusToStatus(resultArray[index]);
                        break;
                    case "param":
                        // The name falls back from ParamName to ParamCapture to the literal
                        // 'parameter'; the unit, if any, is appended to the value.
                        function.Parameters.Add(param.ParamName ?? param.ParamCapture ?? "parameter", resultArray[index] + (param.ParamUnit ?? ""));
                        break;
                    case "rcdparam":
                        // Unlike 'param', only ParamCapture is used for the name. int.Parse then
                        // needs the raw field, without unit, to be an integer, or a
                        // FormatException ends the parse.
                        function.Parameters.Add(param.ParamCapture ?? "parameter", resultArray[index] + (param.ParamUnit ?? ""));
                        undef = int.Parse(resultArray[index]);
                        break;
                    case "result":
                        // Results always go into the first limit group; if none exists yet, one
                        // with a null limit is created so index 0 is valid.
                        if (function.LimitResultsCollection.Count == 0)
                        {
                            function.LimitResultsCollection.Add((string)null);
                        }

                        function.LimitResultsCollection[0].Results.Add(param.ParamQuantity, resultArray[index] + (param.ParamUnit ?? ""), function.Status);
                        break;
                    case "nostatusresult":
                        if (function.LimitResultsCollection.Count == 0)
                        {
                            function.LimitResultsCollection.Add((string)null);
                        }

                        // Same as 'result' but no status is stored with the value.
                        function.LimitResultsCollection[0].Results.Add(param.ParamQuantity, resultArray[index] + (param.ParamUnit ?? ""));
                        break;
                    case "results":
                        // Hands the whole field to parseTestResults, which may fill subfunctions;
                        // in this class it throws.
                        parseTestResults(subfunctions, function, param, resultArray[index]);
                        break;
                    case "mainresult":
                        if (function.LimitResultsCollection.Count == 0)
                        {
                            function.LimitResultsCollection.Add((string)null);
                        }

                        // Insert at 0 puts the main result ahead of any results already in the
                        // first limit group.
                        function.LimitResultsCollection[0].Results.Insert(0, param.ParamQuantity, resultArray[index] + (param.ParamUnit ?? ""), function.Status);
                        break;
                    case "limit":
                        // Each limit field opens a new limit group. Because results always target
                        // group 0, only a limit listed before any result becomes the group those
                        // results sit under.
                        function.LimitResultsCollection.Add(resultArray[index] + (param.ParamUnit ?? ""));
                        break;
                    // Unknown parameter types are skipped without error.
                    default:
                        //undefined
                        break;
                }
            }

            // Voltage tests get their result quantities renamed after parsing; the name comparison
            // ignores case.
            if (function.Name.ToLower().Equals("voltagetest")) repairParameters(function);
           
            List<Function> functions = new List<Function>();
            // Subfunctions replace the original function entirely; only when none were produced is
            // the filled original returned, as a one-element list.
            if (subfunctions.Count == 0) functions.Add(function);
            else functions.AddRange(subfunctions);

            return functions;
        }

        /// <summary>
        /// version specific parse function for test results which should be divided into subfunctions
        /// if no result functions are parsed, the list remains empty, what will lead to an appending
        /// of the original function at the caller
        /// </summary>
        /// <param name="functions">list of subfunctions</param>
        /// <param name="function">the original function</param>
        /// <param name="parameter">the result indicator</param>
        /// <param name="results">the continuous result string from the PAT</param>
        protected virtual void parseTestResults(List<Function> functions, Function function, FDataParam parameter, string results)
        {
            // Any layout containing a 'results' parameter reaches this method and throws here
            // unless a subclass overrides it.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds one RCD function from the given values and appends it to functions; Multiplicator
        /// is added only when it isn't null. The result goes into limit group 0, so the new
        /// Function needs that group to exist already.
        /// </summary>
        protected void addRCDSubFunction(List<Function> functions, string name, string current, string phase, string multiplicator, string result)
        {
            Function func = new Function("RCD");
            func.Parameters.Add("FuncName", name);
            func.Parameters.Add("Current", current);
            func.Parameters.Add("Phase", phase);
            if (multiplicator != null) func.Parameters.Add("Multiplicator", multiplicator);
            func.LimitResultsCollection[0].Results.Add(result);
            functions.Add(func);
        }

        /// <summary>
        /// Renames the Ux1, Uy1 and Uz1 results. When Phase is '0' the names depend on the
        /// VoltSystem parameter; otherwise the U21/U31/U32 set is used. All four results, and
        /// VoltSystem when Phase is '0', must be present, because the value returned by Find is
        /// used directly.
        /// </summary>
        private void repairParameters(Function function)
        {
            Result phaseA = function.LimitResultsCollection[0].Results.Find(u => u.Quantity.Equals("Phase"));
            Result phaseB = function.LimitResultsCollection[0].Results.Find(u => u.Quantity.Equals("Ux1"));
            Result phaseC = function.LimitResultsCollection[0].Results.Find(u => u.Quantity.Equals("Uy1"));
            Result neutral = function.LimitResultsCollection[0].Results.Find(u => u.Quantity.Equals("Uz1"));

                // Phase is compared as the exact text '0'; a value such as '0.0' takes the else
                // branch.
                if(phaseA.Value.Equals("0"))
                {
                    string volt = function.Parameters.Find(u => u.Name.Equals("VoltSystem")).Value;

                        // VoltSystem values 0 and 1 share the same names; any value other than 0,
                        // 1 or 2 leaves all three names unchanged.
                        switch (volt)
                        {
                            case "0":
                            case "1":
                            //UST_1P     = 0; UST_3P     = 1; UST_3P_N   = 2; 
                                phaseB.Quantity = "Uln";
                                phaseC.Quantity = "Ulpe";
                                neutral.Quantity = "Unpe";
                                break;
                            case "2":
                                phaseB.Quantity = "U21";
                                phaseC.Quantity = "U1pe";
                                neutral.Quantity = "U2pe";
                                break;
                        }

                }
                else
                {                  
                    phaseB.Quantity = "U21";
                    phaseC.Quantity = "U31";
                    neutral.Quantity = "U32";
                }
           
        }


        /// <summary>
        /// Parses check box records from str into cbListItem. Version 2 records carry an extra
        /// FunctionGroup field after FunctionIndex, and every other version uses the shorter
        /// layout. Each record's checksum is checked first; a mismatch throws out of the method,
        /// and the items already added stay in the list.
        /// </summary>
        protected override void parseCheckBoxResults(string str, CheckBoxListItems cbListItem, int version)
        {
            String pattern = "";
            switch(version)
            {
                case 2: 
                    pattern = @"
                C;
                (?<FunctionIndex>[^;]*)
                ;
                (?<FunctionGroup>[^;]*)
                ;
                (?<FunctionId>[^;]*)
                ;
                (?<SubFunctionId>[^;]*)
                ;
                (?<Status>[^;]*)
                ;
                (?<Result>[^;]*)
                ;
                (?<Reference>[^;]*)
                ;
                (?<LimitLo>[^;]*)
                ;
                (?<LimitHi>[^;]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
            ";
                break;
                default:
                    pattern = @"
                C;
                (?<FunctionIndex>[^;]*)
                ;
                (?<FunctionId>[^;]*)
                ;
                (?<SubFunctionId>[^;]*)
                ;
                (?<Status>[^;]*)
                ;
                (?<Result>[^;]*)
                ;
                (?<Reference>[^;]*)
                ;
                (?<LimitLo>[^;]*)
                ;
                (?<LimitHi>[^;]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
            ";
                break;
            }
            
            // hack for nlevel1 result. Unit is attached to match name. 
            str = str.Replace("#S272", "-");
            // The replacement runs on the whole string before matching, so the checksum below is
            // computed over the replaced text.
            Regex expr = new Regex(pattern, RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            Match match = expr.Match(str);
            CheckBoxItem cb = null;

            while (match.Success)
            {
                try
                {
                    // As in parseFunctions, the checksum covers the record up to its first ';!'.
                    if (!checkChkSum(match.Value.Substring(0, match.Value.IndexOf(";!")), MString.GetGroupText(match, "ChkSum")))
                        throw new Exception();

                    int functionId = PluginHelper.GetGroupInteger(match, "FunctionId");
                    int subFunctionId = PluginHelper.GetGroupInteger(match, "SubFunctionId");
                    // The unit registered for the function's mainresult parameter is appended
                    // alike to the result, the reference and both limits.
                    string unit = FunctionData.getFunctionsParameterUnit(functionId, subFunctionId, "mainresult");
                    cb = new CheckBoxItem();
                    cb.FunctionIndex = PluginHelper.GetGroupInteger(match, "FunctionIndex");
                    cb.FunctionName = FunctionProperties.GetFunctionName(functionId, subFunctionId);
                    // Status is parsed as an integer and narrowed to short.
                    cb.Status = (short)PluginHelper.GetGroupInteger(match, "Status");
                    cb.Result = MString.GetGroupText(match, "Result") + unit;
                    cb.Reference = MString.GetGroupText(match, "Reference") + unit;
                    cb.LimitLo = MString.GetGroupText(match, "LimitLo") + unit;
                    cb.LimitHi = MString.GetGroupText(match, "LimitHi") + unit;
                    // In the default pattern FunctionGroup is never captured; those records take
                    // group 0.
                    cb.Group = CheckBoxFunctionProperties.GetCheckBoxName(version == 2 ? PluginHelper.GetGroupInteger(match, "FunctionGroup") : 0, 
                        System.Globalization.CultureInfo.CurrentUICulture);

                    cbListItem.Add(cb);
                }
                finally
                {
                    match = match.NextMatch();
                }
            }
        }

        /// <summary>
        /// this method sets the user interface configuration for the supported appliance
        /// properties.
        /// </summary>
        protected override void setSupportedApplianceProperties()
        {
            // Both collections are replaced rather than extended, so entries set earlier by the
            // base class don't survive.
            ShownApplianceProperties = new StringCollection();
            ShownApplianceProperties.AddRange(new string[]
            {
                "ApplianceId", 
                "ApplianceName", 
                "UserName", 
                "TestCode", 
                "Comment", 
                "TestDate", 
                "RetestDate", 
                "Building", 
                "Location"
            });

            // special properties which should be stored in the database
            // are defined here. 
            SupportedAdditionalProperties = new StringCollection();
            // These three names match the keys that parseApplianceInfo stores through
            // addAdditionalProperty.
            SupportedAdditionalProperties.AddRange(new String[]
            {
                "UniqueCode", 
                "ShortcutNumber", 
                "AutoTestType"
            });
        }

        /// <summary>
        /// Looks up the RCD break-time limit for a standard code, multiplicator and current.
        /// Standards 0 and 2 read tables with four entries per version, indexed by the
        /// multiplicator's position; standard 3 reads the NZ1 table with three entries per current.
        /// Any other standard, or a lookup that throws, returns an empty string.
        /// </summary>
        protected string getRCDtTimeLimit(string standard, string multiplicator, string current)
        {
            int iStandard = -1;
            int iCurrent = 0;
            int iVersion = -1;
            int iMult = -1;

            // int.Parse runs outside the try, so a non-numeric standard throws to the caller
            // instead of being logged.
            iStandard = int.Parse(standard);
            iCurrent = Array.IndexOf<string>(BreakTimesWithCurrent.Currents, current);
            // Multiplicators are matched in upper case. An unknown one gives -1, which makes the
            // standard 0 and 2 lookups throw inside the try and end in an empty result.
            iMult = Array.IndexOf<string>(BreakTimes.Multiplicators, multiplicator.ToUpper());

            // With iVersion fixed at 0, 4 * iVersion adds nothing and the multiplicator index
            // alone selects the entry.
            iVersion = 0; //0: UK PAT swhon latest break times; version 1: only 2005 break times!
            
            try
            {
                switch (iStandard)
                {
                    case 0:
                        return BreakTimes.EN_61008_EN_61009[(4 * iVersion) + iMult];
                    case 2:
                        return BreakTimes.BS_7671[(4 * iVersion) + iMult]; 
                    case 3:
                        // Three entries per current: with iCurrent 2 and the multiplicator at
                        // position 1 of BreakTimesWithCurrent.Multiplicators, the entry read is
                        // 3*2+1 = 7. This case looks up its own multiplicator list instead of
                        // iMult.
                        return BreakTimesWithCurrent.NZ1[(3 * iCurrent) + Array.IndexOf<string>(BreakTimesWithCurrent.Multiplicators, multiplicator.ToUpper())];
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message.
                logger.Error("Break time can not be initialized: " + ex.StackTrace);
            }

            return "";
        }
    }
}
