/*
 * Connects the Level 1 plugin base to an instrument that exchanges NUL-separated text records. The
 * constructor registers the data list types, the RCD limit table index, the earth bond indexes and
 * the firmware variant names. On download, an appliance record's two-byte checksum is verified
 * first. Its fields are then matched by regex, and the remaining text is split into F (function)
 * and R (result) blocks; RCD functions are expanded into sub-functions whose limits come from the
 * test code table at rcdtCurrentTable. On upload, formatAppliances writes the same field order
 * back, then appends a checksum and prefixes the length.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Manager.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.InstrumentPlugins.Level1;
using GarreBex.InstrumentPlugins.PAT;
using GarreBex.Util;

namespace GarreBex.InstrumentPlugins.Level2 {

  public class Level2Plugin : Level1Plugin {

    #region Fields, Constructors

    /// <summary>
    /// Both date formatters return this placeholder for a null date, so an absent date still fills
    /// its field on upload.
    /// </summary>
    protected static readonly string nullDate = "00-00-0000";

    /// <summary>
    /// Index into the current autotest code's table list, used by addRCDtSubFunction to find RCD
    /// limits; it stays -1 until the constructor sets it.
    /// </summary>
    protected int rcdtCurrentTable = -1;
    /// <summary>
    /// Keys are the text after the dash in the firmware version, and values are the suffix appended
    /// to the instrument name by correctInstrumentData.
    /// </summary>
    protected Dictionary<string, string> variantNameMap = new Dictionary<string, string>();

    #region Register Plugin

    /// <summary>
    /// Base Constructor.
    /// Needed to register a plugin.
    /// </summary>
    public Level2Plugin() {
      Name = "Level2";
      Version = new System.Version("1.0.0.0");
      SupportsDataUpload = true;
      RestrictedDataDownload = false;
      setSupportedApplianceProperties();

      // Only the Appliances list gets a repeat-read command; the other lists just get a capacity.
      DataListType levelType = new DataListType(DataListType.Appliances);
      IResponseReceiver receiver = new ResponseReceiver(5, "SRE", 3);
      levelType.ReadDataListItemRepeatCmd = new RequestCommand("MRR", receiver);

      supportedDataListTypes.Add(levelType);

      levelType = new DataListType(DataListType.AutoTestCodes);
      levelType.Capacity = 40;
      supportedDataListTypes.Add(levelType);

      levelType = new DataListType(DataListType.ApplianceNames);
      levelType.Capacity = 100;
      supportedDataListTypes.Add(levelType);

      levelType = new DataListType(DataListType.BuildingNames);
      levelType.Capacity = 100;
      supportedDataListTypes.Add(levelType);

      levelType = new DataListType(DataListType.RoomNames);
      levelType.Capacity = 100;
      supportedDataListTypes.Add(levelType);

      rcdtCurrentTable = 29;
      // Replaces whatever earth bond indexes the base class set with this plugin's own pair.
      earthBondIndexes.Clear();
      earthBondIndexes.Add(1);
      earthBondIndexes.Add(20);

      // Only "VDE" is renamed; the other variants keep their own text as the suffix.
      variantNameMap.Add("UK", "UK");
      variantNameMap.Add("NZ", "NZ");
      variantNameMap.Add("VDE", "DE");
      variantNameMap.Add("EU", "EU");
    }
    public override Guid Guid {
      get {
        // A new Guid object is built on each call, but it always has the same value, which
        // identifies this plugin.
        return new Guid("{b6bfd640-ec18-11df-98cf-0800200c9a66}");
      }
    }

    #endregion //Register Plugin

    #region IInstrumentPlugin Members

    #region Instrument Data

    /// <summary>
    /// Return null if not successful parse
    /// </summary>
    /// <param name="data">string or bytes</param>
    /// <returns></returns>
    public override InstrumentData parseInstrumentData(object data) {
      // The identification record is a two-character code followed by seven NUL-terminated fields.
      Regex rgImei = new Regex(@"
                (?<Code>.{2})
                (?<Name>[^\0]*)
                \0
                (?<MI>[^\0]*)
                \0
                (?<Version>[^\0]*)
                \0
                (?<Serial>[^\0]*)
                \0
                (?<FirmData>[^\0]*)
                \0
                (?<PrintHeader>[^\0]*)
                \0
                (?<LastCalibration>[^\0]*)
            ", RegexOptions.IgnorePatternWhitespace);
      // A failed match returns null, so callers must treat null as "not this instrument or
      // unreadable".
      Match match = MCommunication.GetMatch(data, rgImei);
      if( ! match.Success )
        return null;

      InstrumentData inst = new InstrumentData();
      // Any exception while extracting fields, for example from the calibration date conversion,
      // yields null rather than partly filled data.
      try {
        inst.Code = MString.GetGroupText(match, "Code");
        inst.Name = MString.GetGroupText(match, "Name");
        inst.MI = MString.GetGroupText(match, "MI");
        inst.Company = MString.GetGroupText(match, "FirmData");
        inst.Version = MString.GetGroupText(match, "Version");
        inst.Serial = MString.GetGroupText(match, "Serial");
        inst.LastCalibration = PluginHelper.GetGroupDate(match, "LastCalibration");
      } catch {
        inst = null;
      }
      return inst;
    }

    public override void correctInstrumentData(ref InstrumentData instrumentData) {
      // Example: version "2.01-VDE" matches "2.01", then nothing before "-", so Variant is "VDE";
      // name "X" becomes "X-DE". An unknown variant, or a version with no dash, leaves the name
      // unchanged.
      Regex rgVersion = new Regex(@"\d+\.\d+[^\-]*\-(?<Variant>.*)", RegexOptions.IgnorePatternWhitespace);
      Match match = rgVersion.Match(instrumentData.Version);
      if( match.Success ) {
        string variant = MString.GetGroupText(match, "Variant");
        if( variantNameMap.ContainsKey(variant) ) {
          instrumentData.Name = String.Format("{0}-{1}", instrumentData.Name, variantNameMap[variant]);
        }
      }
    }
    #endregion // Instrument Data

    #region Appliances

    protected override Appliance parseApplianceInfo(string str, out int matchIndex) {
      matchIndex = 0;
      Appliance rtnAppliance = null;

      // Two single-character statuses precede 18 NUL-terminated fields. The last field has no
      // terminator in the pattern, so the match stops just before its NUL.
      Regex rgAppliance = new Regex(@"
                (?<Status>.)
                (?<StatusDoubleTest>.)
                (?<Building>[^\0]*)
                \0
                (?<Location>[^\0]*)
                \0
                (?<ApplianceId>[^\0]*)
                \0
                (?<ApplianceName>[^\0]*)
                \0
                (?<UserName>[^\0]*)
                \0
                (?<TestDate>[^\0]*)
                \0
                (?<TestCode>[^\0]*)
                \0
                (?<RetestDate>[^\0]*)
                \0
                (?<RepairCode>[^\0]*)
                \0
                (?<Comment>[^\0]*)
                \0
                (?<Site>[^\0]*)
                \0
                (?<UniqueCode>[^\0]*)
                \0
                (?<Appliance2Id>[^\0]*)
                \0
                (?<Appliance2Name>[^\0]*)
                \0
                (?<Make>[^\0]*)
                \0
                (?<Model>[^\0]*)
                \0
                (?<SerialNumber>[^\0]*)
                \0
                (?<ShortcutNumber>[^\0]*)
              ", RegexOptions.IgnorePatternWhitespace);

      // The pattern is not anchored, so the record may start after leading characters; matchIndex
      // below is computed from match.Index for that reason.
      Match match = rgAppliance.Match(str);
      if( !match.Success ) return null;

      rtnAppliance = new Appliance();

      rtnAppliance.ApplianceId = convertGroupText(match, "ApplianceId");
      rtnAppliance.ApplianceName = convertGroupText(match, "ApplianceName");

      rtnAppliance.Status = PluginHelper.GetApplianceStatus(match, "Status");
      rtnAppliance.Building = convertGroupText(match, "Building");
      rtnAppliance.Location = convertGroupText(match, "Location");
      rtnAppliance.UserName = convertGroupText(match, "UserName");
      // The test code is stored without text conversion. parseFunctions relies on this entry being
      // AutoTests[0].
      rtnAppliance.AutoTests.Add(MString.GetGroupText(match, "TestCode")); 
      rtnAppliance.Comment = convertGroupText(match, "Comment");
      rtnAppliance.TestDate = PluginHelper.GetGroupDate(match, "TestDate");
      rtnAppliance.RetestDate = PluginHelper.GetGroupDate(match, "RetestDate");
      rtnAppliance.RepairCode = convertGroupText(match, "RepairCode");
      rtnAppliance.Site = convertGroupText(match, "Site");
      rtnAppliance.Appliance2Id = convertGroupText(match, "Appliance2Id");
      rtnAppliance.Appliance2Name = convertGroupText(match, "Appliance2Name");

      // Each of these is stored only when non-empty, so a missing key means an empty field.
      addAdditionalProperty(rtnAppliance, match, "UniqueCode");
      addAdditionalProperty(rtnAppliance, match, "Make");
      addAdditionalProperty(rtnAppliance, match, "Model");
      addAdditionalProperty(rtnAppliance, match, "SerialNumber");
      addAdditionalProperty(rtnAppliance, match, "ShortcutNumber");
      
      // The +1 skips the NUL after ShortcutNumber. For example, a match at 0 with length 120 gives
      // 121, the first function character.
      matchIndex = match.Index + match.Length + 1;

      return rtnAppliance;
    }

    /// <summary>
    /// This method will try to correct date if its format is not the default.
    /// </summary>
    protected override DateTime? fixRetestDate(string dateString) {
      // TryParse leaves MinValue on failure, so each MinValue check detects a failed attempt. The
      // attempts run in order: current culture, then en-GB, then en-US. A text that really parses
      // to MinValue also returns null.
      DateTime date;
      DateTime.TryParse(dateString, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
      if( date.Equals(DateTime.MinValue) ) {
        DateTime.TryParse(dateString, CultureInfo.GetCultureInfo("en-GB"), DateTimeStyles.None, out date);
      }
      if( date.Equals(DateTime.MinValue) ) {
        DateTime.TryParse(dateString, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out date);
      }
      if( date == DateTime.MinValue ) {
        return null;
      }
      return date;
    }

    /// <summary>
    /// Empty or null group text is not stored, which keeps AdditionalProperties limited to fields
    /// the record actually filled.
    /// </summary>
    protected void addAdditionalProperty(Appliance appliance, Match match, string groupName) {
      string val = MString.GetGroupText(match, groupName);
      if( !String.IsNullOrEmpty(val) ) {
        appliance.AdditionalProperties.Add(groupName, val);
      }
    }

    /// <summary>
    /// This overload is for values already extracted; it has the same skip-when-empty rule.
    /// </summary>
    protected void addAdditionalProperty(Appliance appliance, string propertyValue, string groupName) {
      if( !String.IsNullOrEmpty(propertyValue) ) {
        appliance.AdditionalProperties.Add(groupName, propertyValue);
      }
    }

    protected override Appliance parseAppliance(byte[] data) {
      {
        string s = MString.BytesToString(data);
      }
      // A bad checksum throws, unlike a regex mismatch, which makes parseApplianceInfo return
      // null.
      if( !isChecksumCorrect(data) ) {
        throw new ApplicationException("CRC check failed.");
      }
      Appliance appliance;
      int matchIndex;
      string str = MString.BytesToString(data);
      appliance = parseApplianceInfo(str, out matchIndex);
      // Function blocks are parsed only when the record parsed and text remains after its last
      // field.
      if( appliance != null && matchIndex < str.Length ) {
        parseFunctions(str.Substring(matchIndex), appliance);
      }
      return appliance;
    }

    protected bool isChecksumCorrect(byte[] data) {
      // The stored sum is read from the last two bytes, and the sum is recalculated over every
      // byte before them. An array shorter than two bytes gives a negative buffer size and throws.
      int controlSum = (int)MString.Convert256ToDecimal(data, data.Length - 2);
      byte[] buf = new byte[data.Length - 2];
      Array.Copy(data, buf, data.Length - 2);
      int calculatedSum = calculateChecksum(buf);

      return controlSum == calculatedSum;
    }
    /// <summary>
    /// Starts at 65535 and subtracts each byte, kept to the 16 bits the record holds. For example,
    /// bytes 0x01 and 0x02 give 65535 - 1 - 2 = 65532.
    /// </summary>
    protected int calculateChecksum(byte[] data) {
            int val = 65535;

            for (int i = 0; i < data.Length; ++i)
            {
                val -= data[i];
            }

            // The mask wraps negative totals into 0..65535. For example, bytes totalling 65536
            // give -1, which becomes 65535.
            return val & 0xFFFF;
        }

    protected override void parseFunctions(string str, Appliance appliance) {
      // Each match is 'F', a code character and a status character, then any number of result
      // blocks. Each result block starts with 'R' and runs up to the next R or F; every block is
      // kept in the Results captures.
      Regex rgFunction = new Regex(@"
                F                   # indicates the beginning of a new function
                (?<Code>.)
                (?<Status>.)
                (?<Results>R[^RF]+)*
            ",
              RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
      Match match = rgFunction.Match(str);
      Function function = null;
      bool isPolaritysubfunction = false;

      while( match.Success ) {
        try {
          // Code 8 is built as code 1's function, then renamed to "PolarityTest" once it is
          // created.
          int code = PluginHelper.GetGroupInt(match, "Code");
          if (code == 8)
          {
              code = 1;
              isPolaritysubfunction = true;
          }
          string functionName = FunctionProperties.GetFunctionName(code);
          // The function comes from the test code data for the appliance's first autotest code at
          // AutotestcodeIndex, so AutoTests[0] must already exist.
          function = TestCodeData.CreateFunction(functionName,
                appliance.AutoTests[0].Code,
                AutotestcodeIndex);

          // This also applies to code 8 blocks, because their code was changed to 1 above.
          if (code == 1) //Polarity test
          {
                     function.Parameters.Remove("VisualTest"); 
                     function.Parameters.Remove("PolarityTest");
                     function.Parameters.Remove("Voltage");
          }

          if( isPolaritysubfunction ) {
            function.Name = "PolarityTest";
            isPolaritysubfunction = false;
          }
          this.applyMultiplier(function);
          function.Status = PluginHelper.GetFunctionStatus(match, "Status");
          List<Function> funcList = parseResults(function, match.Groups["Results"].Captures);
          appliance.AutoTests[0].Functions.AddRange(funcList);
        } finally {
          // Advancing in finally moves the loop to the next F block. An exception still leaves the
          // method after this runs.
          match = match.NextMatch();
        }
      }
    }

    protected virtual void addRCDtSubFunction(List<Function> functions, string phase,
        string multiplicator, int part) {
      // This overload fixes the function name to "PRCD".
      addRCDtSubFunction(functions, "PRCD", phase, multiplicator, part);
    }

    protected virtual void addRCDtSubFunction(List<Function> functions, string fName, string phase,
          string multiplicator, int part) {
      Function f = new Function(fName);

      f.Parameters.Add("Phase", phase);
      f.Parameters.Add("Multiplicator", multiplicator);
      f.Parameters.Add("Multipart", part.ToString());
      // This finds the digit in table rcdtCurrentTable whose first parameter equals the
      // multiplicator, and its limit becomes the function's only limit entry. If no digit matches,
      // Find returns null and reading Limit throws.
      TestCodeDataTableDigit digit =
    this.TestCodeData.TestCodeData[AutotestcodeIndex]
      .Table[rcdtCurrentTable].Digit.Find(delegate(TestCodeDataTableDigit d) {
        return d.Parameter[0].Value.Equals(multiplicator);
      });
      f.LimitResultsCollection.Add(digit.Limit);
      functions.Add(f);
    }

    protected virtual void addRCDtSubFunction(List<Function> functions, string fName, string phase,
        string multiplicator, string output, int part) {
      Function f = new Function(fName);

      // This is the same as the overload above, but it also records the current as "Output".
      f.Parameters.Add("Output", output);
      f.Parameters.Add("Phase", phase);
      f.Parameters.Add("Multiplicator", multiplicator);
      f.Parameters.Add("Multipart", part.ToString());

      TestCodeDataTableDigit digit =
      this.TestCodeData.TestCodeData[AutotestcodeIndex]
        .Table[rcdtCurrentTable].Digit.Find(delegate(TestCodeDataTableDigit d) {
          return d.Parameter[0].Value.Equals(multiplicator);
        });
      f.LimitResultsCollection.Add(digit.Limit);
      functions.Add(f);
    }

    /// <summary>
    /// Breakdown RCDt results to subfunctions
    /// </summary>
    /// <param name="baseFunction"></param>
    /// <param name="functions"></param>
    protected virtual void rcdtBreakDown(Function baseFunction, List<Function> functions) {
      string testCount = baseFunction.Parameters["TestCount"].Value;
      string phase = baseFunction.Parameters["Phase"].Value;
      // Example: phase "X(+)/(-)" gives "X". A phase without '(' makes IndexOf return -1, and
      // Substring then throws.
      string phaseAbbreviation = phase.Substring(0, phase.IndexOf('('));
      string c = baseFunction.Parameters["Current"].Value;
      // "single" with a "(+)/(-)" phase gives two sub-functions, parts 1 and 2, with the same
      // multiplicator; any other single phase keeps the base function. "autotest" gives six: X1,
      // X5 and X0.5, each with (+) and (-). Other counts add nothing.
      if( testCount.Equals("single") ) {
        if( (baseFunction.Parameters["Phase"].Value.EndsWith("(+)/(-)")) ) {
          string multiplicator = baseFunction.Parameters["Multiplicator"].Value;
          addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(+)", multiplicator, c, 1);
          addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(-)", multiplicator, c, 2);
        } else {
          functions.Add(baseFunction);
        }
      } else if( testCount.Equals("autotest") ) { //autotest
        addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(+)", "X1", c, 1);
        addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(-)", "X1", c, 2);
        addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(+)", "X5", c, 3);
        addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(-)", "X5", c, 4);
        addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(+)", "X0.5", c, 5);
        addRCDtSubFunction(functions, "PRCD", phaseAbbreviation + "(-)", "X0.5", c, 6);
      }
    }

    /// <summary>
    /// For non-RCD functions, every result goes to the base function. For RCD, the i-th result
    /// block goes to the i-th sub-function, and sub-functions left without results are removed
    /// afterwards.
    /// </summary>
    protected virtual List<Function> parseResults(Function baseFunction, CaptureCollection captureCollection) {
      bool isRCDt = MString.Equals(baseFunction.Name, new string[] { "RCDt", "PRCD" });
      List<Function> rtnFunctionList = new List<Function>();

      if( !isRCDt ) {
        rtnFunctionList.Add(baseFunction);
      } else {
        rcdtBreakDown(baseFunction, rtnFunctionList);
      }
      int i = -1;
      foreach( Capture capture in captureCollection ) {
        i += 1;
        // For RCD this indexes the sub-function list, so more result blocks than sub-functions
        // throws outside the try below.
        Function function = ( !isRCDt ? baseFunction : rtnFunctionList[i] );
        Regex rgResult = new Regex(@"
                    R
                    (?<Quantity>.)
                    (?<Unit>.)
                    (?<Result>[^\0]*)
                    \0
                    (?<ResultStatus>.)",
                        RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
        Match resultMatch = rgResult.Match(capture.Value);
        try {
          // Any exception while decoding one result is swallowed, so the remaining results are
          // still read.
          string unit = GetUnit(FunctionProperties, resultMatch, "Unit");

          string quantityResult = MString.GetGroupText(resultMatch, "Result");
          string quantity = GetQuantity(FunctionProperties, resultMatch, "Quantity");
          Status resultStatus = PluginHelper.GetFunctionStatus(resultMatch, "ResultStatus");
          //workaround
          if( MString.Equals(function.Name, "Power") )
            resultStatus = Status.NotApplicable;

          // A null limit is added so that results always have a first limit entry to go into.
          if( function.LimitResultsCollection.Count == 0 ) {
            function.LimitResultsCollection.Add((string)null);
          }
          // The unit text is appended directly to the value, for example "1.5" and "M" give
          // "1.5M".
          function.LimitResultsCollection[0].Results.Add(quantity, quantityResult + unit, resultStatus);
        } catch {
        }
      }
      // Example: autotest makes six sub-functions, but four results leave i = 3; since 5 > 3,
      // entries 4 and 5 are removed. With no results, i is -1 and every RCD sub-function is
      // removed.
      if( rtnFunctionList.Count - 1 > i & isRCDt ) {
        rtnFunctionList.RemoveRange(i + 1, rtnFunctionList.Count - i - 1);
      }
      return rtnFunctionList;
    }

    protected override String formatDataItemCount(int count) {
      // The count is written as PluginHelper.Two followed by the base-256 form of the count.
      return PluginHelper.Two + MString.ConvertDecimalTo256(count);
    }

    protected override string formatDataListItem(DataListType type, DataListItem item) {
      // The name is cut to 15 characters and terminated, and the value is added only for list
      // types that carry one. The whole item is prefixed with its base-256 length.
      string itemToAdd = convertAndTerminate(item.Name, 15);
      if( type.HasValue ) {
        itemToAdd += convertAndTerminate(item.Value);
      }
      return MString.ConvertDecimalTo256(itemToAdd.Length) + itemToAdd;
    }

    #endregion // Appliances

    #region Upload

    protected override string formatAppliances(Appliance appliance) {
      StringBuilder sb = new StringBuilder();

      // Fields are written in the same order parseApplianceInfo reads them, so the two must change
      // together.
      sb.Append(PluginHelper.GetApplianceStatus(appliance.Status));
      // Consider appliance ID 2 - appliance ID 2 will appear below appliance ID 1
      string be = ( String.IsNullOrEmpty(appliance.Appliance2Id) ) ? PluginHelper.Zero : PluginHelper.One;
      sb.Append(be);
      sb.Append(convertAndTerminate(appliance.Building, 15));
      sb.Append(convertAndTerminate(appliance.Location, 15));
      sb.Append(convertAndTerminate(appliance.ApplianceId, 20));
      sb.Append(convertAndTerminate(appliance.ApplianceName, 15));
      sb.Append(convertAndTerminate(appliance.UserName));
      // No format provider is passed, so the current culture supplies the time separator. The
      // format also ends with a space.
      sb.Append(MString.Terminate(DateTimeToTimeDateString(appliance.TestDate)));
      sb.Append(MString.Terminate(appliance.AutoTests[0].Code));

      sb.Append(MString.Terminate(Level2Plugin.DateTimeToDateString(appliance.RetestDate)));

      sb.Append(convertAndTerminate(appliance.RepairCode, 20));
      sb.Append(convertAndTerminate(appliance.Comment, 25));
      sb.Append(convertAndTerminate(appliance.Site));

      // UniqueCode sits between Site and Appliance2Id, matching the download layout.
      appendAdditionalProperty(sb, appliance, "UniqueCode");

      sb.Append(convertAndTerminate(appliance.Appliance2Id));
      sb.Append(convertAndTerminate(appliance.Appliance2Name));

      appendAdditionalProperty(sb, appliance, "Make");
      appendAdditionalProperty(sb, appliance, "Model");
      appendAdditionalProperty(sb, appliance, "SerialNumber");
      appendAdditionalProperty(sb, appliance, "ShortcutNumber");

      foreach( Function f in appliance.Functions )
        appendFunctionResults(ref sb, f);

      // This uses the same algorithm isChecksumCorrect uses. It covers everything written so far,
      // including function results.
      int checksum = calculateChecksum(PluginHelper.StringToByteArray(sb.ToString()));
      sb.Append(MString.ConvertDecimalTo256(checksum));
      // The length is taken after the checksum is appended, so it counts the checksum but not the
      // prefix itself.
      sb.Insert(0, MString.ConvertDecimalTo256(sb.Length));
      return sb.ToString();
    }

    protected void appendAdditionalProperty(StringBuilder s, Appliance appliance, string propertyName) 
    {
      // A missing property still writes a terminator, which keeps later fields in their positions.
      if( appliance.AdditionalProperties.ContainsKey(propertyName) ) {
        s.Append(MString.Terminate(appliance.AdditionalProperties[propertyName]));
      } else {
        s.Append(MString.Terminate(null));
      }
    }

    protected virtual void appendFunctionResults(ref StringBuilder s, Function function) {
      #region Function Parse code
            // Remembering the start lets the catch remove a partly written function, so a failure
            // drops that function alone.
            int start = s.Length;
            try
            {
                s.Append("F");
                s.Append(MString.ToAscii(FunctionProperties.GetFunctionId(function.Name)));

                // The function status is sent only when there are no results; otherwise a zero
                // character is sent and each result carries its own status. An empty limit
                // collection throws here, and the function is dropped.
                if (function.LimitResultsCollection[0].Results.Count == 0)
                {
                    s.Append(PluginHelper.GetFunctionStatus(function.Status));
                }
                else
                {
                    s.Append(MString.ToAscii(0));
                }

                foreach (Result result in function.LimitResultsCollection[0].Results)
                {
                    if (!String.IsNullOrEmpty(result.Value))
                    {
                        s.Append("R");
                        s.Append(PluginHelper.Zero);

                        StoredValue dv;
                        // Values beginning with "---" are parsed with '-' and written as text.
                        // Others are written as symbol plus number formatted with the invariant
                        // culture, so the decimal separator is always '.'.
                        if (result.Value.StartsWith("---"))
                        {
                            dv = new StoredValue(result.Value, '-');
                            s.Append(MString.ToAscii(FunctionProperties.GetUnitId(dv.Unit.AsciiDisplay)));
                            s.Append(MString.Terminate(dv.StringValue));
                        }
                        else
                        {
                            dv = new StoredValue(result.Value);
                            s.Append(MString.ToAscii(FunctionProperties.GetUnitId(dv.Unit.AsciiDisplay)));
                            s.Append(MString.Terminate(dv.Symbol + dv.FloatValue.ToString(CultureInfo.InvariantCulture.NumberFormat)));
                        }

                        s.Append(PluginHelper.GetFunctionStatus(result.Status));
                    }
                }
            }
            catch (Exception e)
            {
                s.Length = start;
                Console.WriteLine("Error: " + e.Message);
            }
      #endregion
    }

    #endregion //Upload

    #endregion // IInstrumentPlugin Members

    #region Helper Methods
    protected string convertGroupText(Match m, string groupName) {
      // This converts instrument text to PC text after reading a regex group.
      return convertInstr2PC(MString.GetGroupText(m, groupName));
    }
    protected string convertAndTerminate(string s) {
      // Null or empty input still yields a terminator, so field positions stay fixed.
      if( String.IsNullOrEmpty(s) ) {
        return MString.Terminate(string.Empty);
      }
      return MString.Terminate(convertPC2Instr2(s.Trim()));
    }
    protected string convertAndTerminate(string s, int maxLength) {
      if( String.IsNullOrEmpty(s) ) {
        return MString.Terminate(string.Empty);
      }
      // The value is trimmed before measuring. For example, a 20-character value with maxLength 15
      // keeps its first 15 characters and sets IsTextAreBeingCut, which nothing here resets.
      string val = s.Trim();
      if( !String.IsNullOrEmpty(val) ) {
        if( val.Length > maxLength ) {
          IsTextAreBeingCut = true;
          return MString.Terminate(convertPC2Instr2(val.Substring(0, maxLength)));
        }
      }
      return MString.Terminate(convertPC2Instr2(val.Trim()));
    }

    protected virtual void setSupportedApplianceProperties() {
      // The shown properties and the supported additional properties are separate lists. Only
      // UniqueCode and ShortcutNumber are offered as additional properties, though Make, Model and
      // SerialNumber are also parsed.
      ShownApplianceProperties = new StringCollection();
      ShownApplianceProperties.AddRange( new string[] {
            "ApplianceId", "ApplianceName",
            "UserName", "TestCode", "Comment", "Site",
            "TestDate", "RetestDate", "RepairCode"});
      SupportedAdditionalProperties = new StringCollection();
      SupportedAdditionalProperties.AddRange( new string[] { "UniqueCode", "ShortcutNumber" } );
    }

    /// <summary>
    /// With Conditional("DEBUG"), calls to this method are removed from builds without the DEBUG
    /// symbol.
    /// </summary>
    [Conditional("DEBUG")]
    protected void addDebugOnlyProperties() {
      ShownApplianceProperties.AddRange(
         new string[] { "UniqueCode", "ShortcutNumber" } );
    }

    public static string DateTimeToTimeDateString(DateTime? dateTime) {
      if ( dateTime == null )
        return nullDate;
      // A null date gives nullDate; otherwise it returns time then date, in the layout that
      // formatAppliances writes for TestDate.
      return dateTime.Value.ToString("HH:mm dd.MM.yyyy ");
    }
    public static string DateTimeToDateString(DateTime? dateTime) {
      if ( dateTime == null )
        return nullDate;
      // The invariant culture keeps '/' as the separator whatever the machine's culture is.
      return dateTime.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    #endregion // Helper Methods
    #endregion // Fields, Constructors

  }

}
