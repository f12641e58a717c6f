/*
 * Provides the shared serial-protocol logic for a family of instrument plugins; concrete
 * subclasses supply only appliance and checkbox-result parsing. The constructor builds the
 * instrument commands and loads XML descriptions embedded in the subclass's assembly, and those
 * descriptions feed the translation table. Reading instrument data sends a command with retries,
 * parses an eleven-line reply with a regular expression, and then closes the serial port. Data
 * lists (appliances, autotest codes, checkboxes) are read by first asking for a count and then
 * fetching items one by one, with per-item retries and progress events; sending walks the list the
 * same way. Checkbox headers carry CRC16 checksums that are verified before their fields are used.
 */
namespace GarreBex.InstrumentPlugins.PAT.Definitions
{
	#region Using Directives

	using GarreBex.InstrumentPlugins;
	using GarreBex.InstrumentPlugins.Interfaces;
	using GarreBex.InstrumentPlugins.DorbeRia;
	using GarreBex.InstrumentPlugins.PAT.TestDefinitions;
	using GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces;
	using GarreBex.Util;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.IO;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Xml.Serialization;

	#endregion

	/// <summary>
	/// Abstract plugin base; subclasses implement parseAppliance and parseCheckBoxResults and may
	/// fill variantNameMap.
	/// </summary>
	public abstract class DorbeRiaPlugin : InstrumentPlugin
	{
		private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		#region Constructor
		#region Variants
		/// <summary>
		/// Maps the variant suffix found in the hardware version to text appended to the instrument
		/// name by correctInstrumentData; while it is empty, names are left unchanged.
		/// </summary>
		protected Dictionary<string, string> variantNameMap = new Dictionary<string, string>();
		#endregion

		/// <summary>
		/// The call order matters: initTranslations reads both functionProperties and
		/// checkBoxFunctionProperties, so the two loads must run before it. Because
		/// loadFunctionProperties is virtual and called here, a subclass override runs before the
		/// subclass constructor body has executed.
		/// </summary>
		protected DorbeRiaPlugin()
		{
			AvailableBaudRates = new System.Collections.Generic.List<int>();
            // Baud rates are listed from fastest to slowest.
            AvailableBaudRates.AddRange(new int[] { 38400, 19200, 9600, 4800, 2400, 1200 });
            dataListCountNumber = 50;
			// Each command gets its own new ResponseReceiver built with "SER"; the third argument
			// sets a per-command timeout, with the data request allowed the longest.
			IResponseReceiver receiver = new ResponseReceiver("SER");
			endCommunicationCmd = new RequestCommand("MEX\r", receiver, 100);
			receiver = new ResponseReceiver("SER");
			getInstrumentDataCmd = new RequestCommand("\rMWH\r", receiver, 4000);
			receiver = new ResponseReceiver("SER");
			isInstrumentReadyCmd = new RequestCommand("\rMRD\r", receiver, 2000);
			loadFunctionProperties();
            loadCheckBoxFunctionProperties();
			initTranslations();

			ResponseTimeout = 10000;
		}
		#endregion

		#region Protected Read/Write instrument data

		/// <summary>
		/// Sends the data request, parses the reply, and closes the port. The port is closed on
		/// every path that gets past the null-command check, including after a failed read or
		/// parse.
		/// </summary>
		public override PluginStatus ReadInstrumentData(out InstrumentData instrumentData)
		{
			// first check the command object
			instrumentData = null;
			if (getInstrumentDataCmd == null)
			{
				logger.Trace("getInstrumentDataCmd == null");
				return PluginStatus.NotSupported;
			}

			// execute the command
			PluginStatus status = PluginStatus.MiscFailure;
			int nAttempt = 0;
			// Allows at most three attempts, and a thrown exception counts as one. If all three
			// throw, status stays MiscFailure.
			while (nAttempt < 3)
			{
				try {
					instrumentData = null;
					status = executeCommand(getInstrumentDataCmd);
					nAttempt += 1;
					if (status == PluginStatus.Success) break;
				} catch {
					logger.Error("Can not get instrument data");
					nAttempt += 1;
				}
			}

			// second parse the instrument data
			if (status == PluginStatus.Success)
			{
				try {
					// A reply that does not match the pattern yields null here without throwing,
					// so the status is set to SomeDataLost.
					instrumentData = parseInstrumentData(getInstrumentDataCmd.GetOutputStringData());
					if (instrumentData == null)
					{
						status = PluginStatus.SomeDataLost;
					}
				} catch {
					logger.Error("Instrument data parsing failed.");
					status = PluginStatus.SomeDataLost;
				}
			}

			// third close the port
			try {
				// Errors from closing are swallowed so that the read status is still returned.
				serialPort.Close();
			} catch {
				// do nothing, allow execution continues
			}

			// return the status
			return status;
		}

		/// <summary>
		/// Parses a reply string that was captured elsewhere, without talking to the instrument; an
		/// unmatched or unparsable string gives SomeDataLost with null data.
		/// </summary>
		public override PluginStatus ReadInstrumentData(string instrumentDataString, out InstrumentData instrumentData)
		{
			instrumentData = null;

			PluginStatus status = PluginStatus.Success;

			// parse the instrument data
			try {
				instrumentData = parseInstrumentData(instrumentDataString);
				if (instrumentData == null)
				{
					status = PluginStatus.SomeDataLost;
				}
			} catch {
				logger.Error("Instrument data parsing failed.");
				status = PluginStatus.SomeDataLost;
			}

			// return the status
			return status;
		}
		#endregion

		#region Function Data
		/// <summary>
		/// Loaded lazily from the resource named after Version. A failed load leaves the field
		/// null, so the next get tries again.
		/// </summary>
		public virtual GarreBex.InstrumentPlugins.DorbeRia.FunctionData FunctionData
		{
			get
			{
				if (functionData == null)
				{
					loadFunctionData();
				}
				return functionData;
			}
		}
		#endregion

		#region Protected Properties
		#region CheckBoxFunction Properties
		/// <summary>
		/// Normally already loaded by the constructor; the lazy path only reloads if that load
		/// failed and left the field null.
		/// </summary>
		public virtual CheckBoxFunctionProperties CheckBoxFunctionProperties
		{
			get
			{
				if (checkBoxFunctionProperties == null)
				{
					loadCheckBoxFunctionProperties();
				}
				return checkBoxFunctionProperties;
			}
		}
		#endregion

		#region AutoTestDefinition Properties
		/// <summary>
		/// Built on first access from FunctionProperties and TestCodeDataProperties; if
		/// construction throws, the field stays null and the next access retries.
		/// </summary>
		public IAutoTestDefinition AutoTestDefinition
		{
			get
			{
				if (autoTestDefinition == null)
				{
					createAutoTestDefinition();
				}

				return autoTestDefinition;
			}
		}
		#endregion

		#region FunctionProperties
		public virtual FunctionProperties FunctionProperties
		{
			// Unlike the other properties this one is not lazy: it is loaded only in the
			// constructor, so a failed load stays null.
			get { return functionProperties; }
		}
		#endregion
        #endregion

		#region Protected Methods

		protected virtual void createAutoTestDefinition()
		{
			try {
				// Exceptions are logged and rethrown so that the AutoTestDefinition getter
				// surfaces the failure to its caller.
				autoTestDefinition = new AutoTestNewDefinition(FunctionProperties, TestCodeDataProperties);
			} catch (Exception ex) {
				logger.ErrorException("Failed to load test definitions.", ex);
				throw ;
			}
		}
		#region TestCodeDataProperties Properties

		public virtual TestCodeDataProperties TestCodeDataProperties
		{
			get
			{
				if (testCodeDataProperties == null)
				{
					loadTestCodeDataProperties();
				}
				return testCodeDataProperties;
			}
		}

		protected virtual void loadTestCodeDataProperties()
		{
			try {
				// GetType() is the concrete subclass, so the resource is looked up in the
				// subclass's assembly and namespace, with an "A" prefix before Version; any
				// failure, including a missing resource, leaves the field null.
				string res = string.Format("{0}.Data.A{1}.xml", GetType().Namespace, Version);
				Stream stream = Assembly.GetAssembly(GetType()).GetManifestResourceStream(res);
				XmlSerializer serializer = new XmlSerializer(typeof(TestCodeDataProperties));
				testCodeDataProperties = serializer.Deserialize(stream) as TestCodeDataProperties;
			} catch {
				testCodeDataProperties = null;
			}
		}
		#endregion

		#region CheckBoxFunction Properties methods
		private void loadCheckBoxFunctionProperties()
		{
			try {
				// Uses the same lookup rule as the other loaders: the runtime type's namespace
				// followed by ".Data.", in the runtime type's assembly.
				string res = string.Format("{0}.Data.CheckBoxFunctionProperties.xml", GetType().Namespace);
				Stream stream = Assembly.GetAssembly(GetType()).GetManifestResourceStream(res);
				XmlSerializer serializer = new XmlSerializer(typeof(CheckBoxFunctionProperties));
				checkBoxFunctionProperties = serializer.Deserialize(stream) as CheckBoxFunctionProperties;
			} catch {
				checkBoxFunctionProperties = null;
			}
		}
		#endregion

		#region Instrument Data methods
		public override InstrumentData parseExecutedInstrumentData(string data)
		{
			return parseInstrumentData(data);
		}

		/// <summary>
		/// Expects eleven fields in a fixed order, each written as two digits and a dot followed by
		/// text up to the next carriage return. For example, a line "04.1.23" gives FWVersion
		/// "1.23". The pattern is not anchored, so leading bytes before the first field are
		/// skipped. A non-string argument becomes null, which Regex.Match rejects by throwing; the
		/// callers catch this.
		/// </summary>
		public override InstrumentData parseInstrumentData(object data)
		{
			Regex regex = new Regex(@"
                (\d{2}[.])(?<Code>[^\r]*)
                \r
                (\d{2}[.])(?<Name>[^\r]*)
                \r
                (\d{2}[.])(?<MI>[^\r]*)
                \r
                (\d{2}[.])(?<FWVersion>[^\r]*)
                \r
                (\d{2}[.])(?<HWVersion>[^\r]*)
                \r
                (\d{2}[.])(?<Language>[^\r]*)
                \r
                (\d{2}[.])(?<Serial>[^\r]*)
                \r
                (\d{2}[.])(?<FirmData>[^\r]*)
                \r
                (\d{2}[.])(?<UserData>[^\r]*)
                \r
                (\d{2}[.])(?<DocVersion>[^\r]*)
                \r
                (\d{2}[.])(?<LastCalibration>[^\r]*)
            ", RegexOptions.IgnorePatternWhitespace);
			Match match = regex.Match(data as string);
			if (match.Success == false)
			{
				// No match gives null, which the ReadInstrumentData overloads report as
				// SomeDataLost.
				return null;
			}

			InstrumentData instrumentData = new InstrumentData();
			try {
				instrumentData.Code = MString.GetGroupText(match, "Code");
				instrumentData.Name = MString.GetGroupText(match, "Name");
				instrumentData.MI = MString.GetGroupText(match, "MI");
				instrumentData.Version = MString.GetGroupText(match, "FWVersion");
				instrumentData.HwVersion = MString.GetGroupText(match, "HWVersion");
				instrumentData.Language = MString.GetGroupText(match, "Language");
				instrumentData.Serial = MString.GetGroupText(match, "Serial");
				instrumentData.Company = MString.GetGroupText(match, "FirmData");
				instrumentData.UserData = MString.GetGroupText(match, "UserData");
				instrumentData.DocVersion = MString.GetGroupText(match, "DocVersion");
				instrumentData.LastCalibration = PluginHelper.GetGroupDate(match, "LastCalibration");
			} catch {
				instrumentData = null;
			}
			// Runs even when extraction failed, so the shown and supported property lists are
			// reset on every matched reply.
			setSupportedApplianceProperties();

			return instrumentData;
		}
		#endregion

		protected void addAdditionalProperty(Appliance appliance, Match match, string groupName)
		{
			// Empty or missing groups are not added, so AdditionalProperties holds only values the
			// reply actually carried.
			string groupText = MString.GetGroupText(match, groupName);
			if (! string.IsNullOrEmpty(groupText))
			{
				appliance.AdditionalProperties.Add(groupName, groupText);
			}
		}

		public override void correctInstrumentData(ref InstrumentData instrumentData)
		{
			// Captures everything after the first hyphen that follows a "digits.digits" version.
			// For example, "2.1 rev-B" yields Variant "B"; if the map holds "B" → "X", a Name of
			// "Foo" becomes "Foo-X".
			Regex regex = new Regex(@"\d+\.\d+[^\-]*\-(?<Variant>.*)", RegexOptions.IgnorePatternWhitespace);
			Match variantMatch = regex.Match(instrumentData.HwVersion);
			if (variantMatch.Success)
			{
				string variantText = MString.GetGroupText(variantMatch, "Variant");
				// Both a missing key and an empty mapped value leave the name unchanged.
				if (variantNameMap.ContainsKey(variantText) && ! string.IsNullOrEmpty(variantNameMap[variantText]))
				{
					instrumentData.Name = string.Format("{0}-{1}", instrumentData.Name, variantNameMap[variantText]);
				}
			}
		}

		#region Data LIST methods
		protected string formatDataItemCount(int count)
		{
			return string.Empty;
		}

		/// <summary>
		/// Builds the name line and, for types that carry values, a brace-wrapped value block. For
		/// example, name "T1" with value "V" gives "T1\r{\rV}\r".
		/// </summary>
		protected string formatDataListItem(DataListType type, DataListItem item)
		{
            string ret = item.Name + "\r";
			if (type.HasValue)
			{
                ret = ret + "{\r" + item.Value + "}\r";
			}
			
			return ret;
		}

		/// <summary>
		/// Adds the 1-based position between semicolons in front of the item text. For example, i =
		/// 3 gives ";3;T1\r{\rV}\r".
		/// </summary>
		protected string formatDataListItem(int i, DataListType type, DataListItem item)
		{
			string ret =  (item.Name) + "\r";

			if (type.HasValue)
			{
                ret = ret + "{\r" + item.Value + "}\r";
			}

			return  (";" + i.ToString() + ";" + ret);
		}
		protected string formatAppliances(Appliance appliance)
		{
			return  string.Empty;
		}

		/// <summary>
		/// Leaves count unchanged on any non-success path. For autotest codes with a preset nonzero
		/// count, the instrument is not queried at all.
		/// </summary>
		public override PluginStatus ReadDataListCount(DataListType type, ref int count)
		{
			if (this.supportedDataListTypes.Contains(type) == false)
			{
				return PluginStatus.NotSupported;
			}
			if (type.IsTypeOf(NewDataListType.AutoTestCodes) && type.AutoTestCodeCount != 0)
			{
				count = type.AutoTestCodeCount;
				return PluginStatus.Success;
			}

			// first check the command object
			ICommand cmd = type.ReadDataListCountCmd;
			PluginStatus status = executeCommand(cmd);

			// second parse the data list count
			if (status == PluginStatus.Success)
			{
				try {
					// A reply that does not parse into an integer throws here and is reported as
					// SomeDataLost.
					count = parseDataListCount(cmd.GetOutputStringData());
				} catch {
					logger.Error("Data list count parsing failed.");
					status = PluginStatus.SomeDataLost;
				}
			}

			// return the status
			return status;
		}
		protected int getDataListCount()
		{
			// Returns the value set in the constructor, 50, unless a subclass changes it.
			return dataListCountNumber;
		}

		public override PluginStatus ReadDataList(DataList dataList)
		{
			return readDataListWorker(dataList.DataListType, dataList);
		}

		public override PluginStatus ReadCheckBoxList(CheckBoxList cbList)
		{
			return readDataListWorker(supportedDataListTypes[NewDataListType.CheckBoxes], cbList);
		}

		/// <summary>
		/// Fetches the count, then requests items 1..count one at a time, dispatches each reply to
		/// the parser that matches the list type, and appends the result to list.
		/// </summary>
		protected virtual PluginStatus readDataListWorker(DataListType type, IList list)
		{
			// first get the count
			cancelPending = false;
			int count = 0;
			int nAttempt = 0;
			PluginStatus status = PluginStatus.Success;
			status = ReadDataListCount(type, ref count);
			// A count of zero returns Success with nothing added.
			if (status != PluginStatus.Success || count == 0)
			{
				return status;
			}

			// second read data items iteratively
			object obj = null;
			bool continueFlag = true;
			int i = 0;
			PluginStatus result = PluginStatus.Success;
			status = PluginStatus.MiscFailure;
			ICommand cmd = null;
			while (continueFlag)
			{
				obj = null;
				// Cancellation is checked before each item; items already read stay in the list.
				if (cancelPending)
				{
					return PluginStatus.Cancelled;
				}
				i += 1;

				cmd = type.ReadDataListItemCmd;
				status = executeCommand(cmd, i);
				if (status == PluginStatus.Success)
				{
					try {
						if (type.IsTypeOf(NewDataListType.Appliances))
						{
							obj = parseAppliance(cmd.GetOutputStringData());
						}
						else if (type.IsTypeOf(NewDataListType.AutoTestCodes))
						{
							obj = parseAutotestCode(cmd.GetOutputStringData());
						}
						else if (type.IsTypeOf(NewDataListType.CheckBoxes))
						{
							obj = parseCheckBoxItems(cmd.GetOutputStringData());
						}
						// The parsed object is added even when the parser returned null on a
						// non-matching reply. When parsing throws, nothing is added for that
						// attempt.
						list.Add(obj);
					} catch (Exception ex) {
						logger.ErrorException("Appliance data parsing failed.", ex);
						status = PluginStatus.SomeDataLost;
						obj = null;
					}
				}
				if (status != PluginStatus.Success)
				{
					// The index is stepped back so the same item is requested again. The
					// post-increment allows three retries, so four tries in total: the fourth
					// failure sees nAttempt = 3 and falls through.
					if (nAttempt++ < 3)
					{
						i -= 1;
						continue;
					}
				}
				// After an item is finally given up on, the counter is reset so the next item gets
				// its own retries.
				nAttempt = 0;

				if (type.IsTypeOf(NewDataListType.AutoTestCodes))
				{
					// For autotest codes, a successful command counts as success even if the
					// parsed item is null; for other types, a null object is reported as a
					// failure.
					OnDataItemRead(i, count, obj, status == PluginStatus.Success);
				}
				else
				{
					OnDataItemRead(i, count, obj, status == PluginStatus.Success && obj != null);
				}

				if (status != PluginStatus.Success)
				{
					// One lost item marks the whole read as SomeDataLost, but the loop still
					// continues to the end.
					result = PluginStatus.SomeDataLost;
				}

				if (i == count)
				{
					continueFlag = false;
				}
			}

			return result;
		}
		#region Protected Parsing methods

		/// <summary>
		/// Splits a checkbox reply into its header, parsed here, and the remaining result text,
		/// which is handed to the subclass together with the header's version.
		/// </summary>
		private object parseCheckBoxItems(string checkBoxItem)
		{
			int matchIndex = 0;
			int version = 1;
			CheckBoxListItems items = parseCheckBoxInfo(checkBoxItem, out matchIndex, out version);
			if (items != null)
			{
				if (matchIndex < checkBoxItem.Length)
				{
					parseCheckBoxResults(checkBoxItem.Substring(matchIndex), items, version);
				}
			}

			return items;
		}

		/// <summary>
		/// Accepts a date line and a CBOX line in two layouts, with and without a Version field,
		/// trying the versioned layout first. matchIndex and version stay 0 and 1 when neither
		/// layout matches.
		/// </summary>
		private CheckBoxListItems parseCheckBoxInfo(string str, out int matchIndex, out int version)
		{
			matchIndex = 0;
			version = 1;
			CheckBoxListItems item = null;
			Regex r = new Regex(@"
                D;    
                (?<Day>[^;]*)
                ;
                (?<Month>[^;]*)
                ;
                (?<Year>[^;]*)
                ;
                (?<Hour>[^;]*)
                ;
                (?<Minute>[^;]*)
                ;!
                (?<ChkSumDate>[^\r]*)
                \rCBOX;
                (?<Version>[^;]*)
                ;
                (?<Status>[^;]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
            ", RegexOptions.IgnorePatternWhitespace);

			Match match = r.Match(str);
			if (!match.Success)
			{
				r = new Regex(@"
                D;    
                (?<Day>[^;]*)
                ;
                (?<Month>[^;]*)
                ;
                (?<Year>[^;]*)
                ;
                (?<Hour>[^;]*)
                ;
                (?<Minute>[^;]*)
                ;!
                (?<ChkSumDate>[^\r]*)
                \rCBOX;
                (?<Status>[^;]*)
                ([;!]{2})
                (?<ChkSum>[^\r]*)
            ", RegexOptions.IgnorePatternWhitespace);

				match = r.Match(str);
            }

			if (!match.Success)
			{
                return null;
			}
			else
			{
				item = new CheckBoxListItems ();
                try
                {
                    // The date checksum covers the reply from its start up to the first ";!".
                    if (!checkChkSum(str.Substring(0, str.IndexOf(";!")), MString.GetGroupText(match, "ChkSumDate")))
                    {
                        throw new Exception ();
                    }

                    int startIndex = match.Value.IndexOf("CBOX");
                    // The second checksum covers the match text from "CBOX" up to its last ";!".
                    // For example, "CBOX;2;OK;!1A2B" checks "CBOX;2;OK" against 0x1A2B.
                    int endIndex = match.Value.LastIndexOf(";!");

                    string text = match.Value.Substring(startIndex, endIndex - startIndex);
                    if (!checkChkSum(text, MString.GetGroupText(match, "ChkSum")))
                    {
                        throw new System.Exception("Checksum error");
                    }

                    DateTime? date = null;
                    try
                    {
                        date = new DateTime(PluginHelper.GetGroupInteger(match, "Year"), PluginHelper.GetGroupInteger(match, "Month"), PluginHelper.GetGroupInteger(match, "Day"), PluginHelper.GetGroupInteger(match, "Hour"), PluginHelper.GetGroupInteger(match, "Minute"), 0);
                    }
                    catch (Exception dateEx)
                    {
                        logger.ErrorException("Failed to generate date object.", dateEx);
                    }

                    item.Name = date.Value.ToShortDateString() + " " + date.Value.ToShortTimeString();
                    item.Value = MString.GetGroupText(match, "Status");

                    version = PluginHelper.GetGroupInteger(match, "Version");
				} catch (Exception ex) {
					logger.ErrorException("Failed to parse date object.", ex);
				}

				// The extra 1 skips the single character that ends the header, so the subclass
				// receives only the result text.
				matchIndex = match.Index + match.Length + 1;
			}
			return item;
		}

		private DataListItem parseAutotestCode(string autoTestCD)
		{
			// Matches two characters from 'N' and ';', then the name up to a carriage return, and
			// then everything up to "SER\r". For example, "N;T1\rABC\rSER\r" gives Name "T1" and
			// Value "ABC\r", because '.' also matches '\r'.
			Regex r = new Regex(@"
                ([N;]{2})
                (?<Name>[^\r]*)
                \r
                (?<Value>.*)
                SER\r", RegexOptions.IgnorePatternWhitespace);

			Match match = r.Match(autoTestCD);
			DataListItem item = null;
			if (match.Success)
			{
				item = new DataListItem ();
                try
                {
                    item.Name = MString.GetGroupText(match, "Name");
                    item.Value = MString.GetGroupText(match, "Value");
                }
                catch
                {
                    item = null;
                }
			}

			return item;
		}

		/// <summary>
		/// Returns an item with empty name and value whenever the reply contains "SER\r", and null
		/// otherwise.
		/// </summary>
		private DataListItem parseEmptyAutotestCode(string autoTestCD)
		{
			Regex r = new Regex(@"
                SER\r", RegexOptions.IgnorePatternWhitespace);

			Match match = r.Match(autoTestCD);
			if (!match.Success)
			{
				return null;
			}
			DataListItem item = new DataListItem ();
            try
            {
                item.Name = "";
                item.Value = "";
            }
            catch
            {
                item = null;
            }

			return item;
		}
		#endregion
		#endregion

		#region Protected Write Instrument Data methods
		public override PluginStatus ReadApplianceCount(ref int count)
		{
			PluginStatus status = ReadDataListCount(this.supportedDataListTypes[NewDataListType.Appliances], ref count);
			// The count is also kept in applCount, including the value left in place when the read
			// fails.
			this.applCount = count;
			return status;
		}



		public override PluginStatus ReadCheckBoxCount(ref int count)
		{
			return ReadDataListCount(supportedDataListTypes[NewDataListType.CheckBoxes], ref count);
		}

		public override PluginStatus ReadAppliances(Appliances appliances)
		{
			return readDataListWorker(this.supportedDataListTypes[NewDataListType.Appliances], appliances);
		}

		#region SendDataList methods
		public override PluginStatus SendDataList(DataList dataList)
		{
			return sendDataListWorker(dataList.DataListType, dataList);
		}

		/// <summary>
		/// Waits 500 ms before the first item, then sends each item with its 1-based position.
		/// Positions come from IndexOf, so an item equal to an earlier one is sent and reported
		/// with the earlier one's position.
		/// </summary>
		protected PluginStatus sendDataListWorker(DataListType type, IList list)
		{
			PluginStatus status = PluginStatus.Success;
			if (status != PluginStatus.Success)
			{
				return status;
			}

			Thread.Sleep(500);

			status = PluginStatus.Success;
			foreach (object obj in list)
			{
				PluginStatus itemStatus = sendDataListItemWorker(type, obj, list.IndexOf(obj) + 1);
				if (itemStatus != PluginStatus.Success)
				{
					status = PluginStatus.SomeDataLost;
				}
				OnDataItemSent(list.IndexOf(obj) + 1, list.Count, itemStatus == PluginStatus.Success);
			}
			return status;
		}

		/// <summary>
		/// Formats the item into the type's send command and executes it for position i. An "ERR"
		/// reply is then classified by its fifth character.
		/// </summary>
		protected PluginStatus sendDataListItemWorker(DataListType type, object obj, int i)
		{
			cancelPending = false;
			IResponseCommand cmd = type.SendDataListItemCmd;
			PluginStatus status = PluginStatus.MiscFailure;
			if (cancelPending)
			{
				return PluginStatus.Cancelled;
			}
			try {
				if (type.IsTypeOf(DataListType.Appliances))
				{
					cmd.SetInputData(formatAppliances(obj as Appliance));
				}
				else
				{
					cmd.SetInputData(formatDataListItem(i, type, obj as DataListItem));
				}

				status = executeCommand((ICommand)cmd, i);
				// A reply that begins with "ERR" but is shorter than five characters makes the
				// index below throw, and the general catch maps that to SomeDataLost.
				string outputStr = System.Text.Encoding.ASCII.GetString(((ICommand)cmd).GetOutputData());
				if (outputStr.StartsWith("ERR"))
				{
					// Only codes 1 and 2 are mapped; any other error code returns the status from
					// executeCommand.
					switch (outputStr[4])
					{
						case '\x1':
							return PluginStatus.DataListFull;
						case '\x2':
							return PluginStatus.BadDataEntry;
					}
				}
			} catch (NotSupportedException) {
				status = PluginStatus.NotSupported;
			} catch {
				status = PluginStatus.SomeDataLost;
			}
			return status;
		}
		#endregion
		#endregion
		#region Pto methods
		#region Pub methods
		protected virtual int parseDataListCount(string data)
		{
			// Strips the trailing "\rSER\r" before parsing. For example, "12\rSER\r" gives 12,
			// while any other extra text throws.
			return int.Parse(data.Replace("\rSER\r", ""));
		}

		#endregion
		#endregion
		#region Sub methods
		/// <summary>
		/// Reads a dd;MM;yyyy;HH;mm stamp. A non-matching string gives null, and out-of-range parts
		/// make the DateTime constructor throw to the caller.
		/// </summary>
		protected DateTime? fixTestDate(string dateString)
		{
			Regex regex = new Regex(@"
                (?<Day>[\d]{2})
                ;
                (?<Month>[\d]{2})
                ;
                (?<Year>[\d]{4})
                ;
                (?<Hour>[\d]{2})
                ;
                (?<Minute>[\d]{2})
            ", RegexOptions.IgnorePatternWhitespace);

			Match match = regex.Match(dateString);
			if (!match.Success)
			{
				return null;
			}

			DateTime testDate = new DateTime(PluginHelper.GetGroupInteger(match, "Year"), PluginHelper.GetGroupInteger(match, "Month"), PluginHelper.GetGroupInteger(match, "Day"), PluginHelper.GetGroupInteger(match, "Hour"), PluginHelper.GetGroupInteger(match, "Minute"), 0);

			// check date scope
			if (testDate == DateTime.MinValue)
			{
				return null;
			}

			return testDate;
		}

		/// <summary>
		/// Same as fixTestDate but reads only dd;MM;yyyy, so the time is midnight.
		/// </summary>
		protected DateTime? fixRetestDate(string dateString)
		{
			Regex regex = new Regex(@"
                (?<Day>[\d]{2})
                ;
                (?<Month>[\d]{2})
                ;
                (?<Year>[\d]{4})
            ", RegexOptions.IgnorePatternWhitespace);

			Match match = regex.Match(dateString);
			if (!match.Success)
			{
				return null;
			}

			DateTime testDate = new DateTime(PluginHelper.GetGroupInteger(match, "Year"), PluginHelper.GetGroupInteger(match, "Month"), PluginHelper.GetGroupInteger(match, "Day"));
			// check date scope
			if (testDate == DateTime.MinValue)
			{
				return null;
			}

			return testDate;
		}

		/// <summary>
		/// Replaces both collections with fixed lists on every call rather than adding to existing
		/// ones.
		/// </summary>
		protected virtual void setSupportedApplianceProperties()
		{
			this.ShownApplianceProperties = new System.Collections.Specialized.StringCollection();
            this.ShownApplianceProperties.AddRange(new string[] { "ApplianceId", "ApplianceName", "UserName", "TestCode", "TestDate", "RepairCode", "Building", "Location" });
			this.SupportedAdditionalProperties = new System.Collections.Specialized.StringCollection();
            this.SupportedAdditionalProperties.AddRange(new string[] { "UniqueCode", "ShortcutNumber" });
		}
		#region Function Properties methods
		protected virtual void loadFunctionProperties()
		{
			try {
				string resource = string.Format("{0}.Data.FunctionProperties.xml", GetType().Namespace);
				Stream stream = Assembly.GetAssembly(GetType()).GetManifestResourceStream(resource);
				XmlSerializer serializer = new XmlSerializer(typeof(FunctionProperties));
				functionProperties =  serializer.Deserialize(stream) as FunctionProperties;
			} catch {
				functionProperties = null;
			}
		}
		/// <summary>
		/// Builds one Translation per function type, parameter type and checkbox function type,
		/// keyed by the type's Name, with one entry per caption language.
		/// </summary>
		protected void initTranslations()
		{
			this.Translations = new GarreBex.InstrumentPlugins.Translations();

			foreach (FunctionType item in functionProperties.FunctionTypes)
			{
				Translation translationObj =  new Translation(item.Name);
				foreach (FunctionTypeCaption itemCaption in item.Caption)
				{
					translationObj.Add(itemCaption.language, itemCaption.Value);
				}
				this.Translations.Add(translationObj);
			}
			foreach (ParameterType item in functionProperties.ParameterTypes)
			{
				Translation translationObj = new Translation(item.Name);
				foreach (ParameterTypeCaption itemCaption in item.Caption)
				{
					translationObj.Add(itemCaption.language, itemCaption.Value);
				}
				this.Translations.Add(translationObj);
			}
			foreach (CheckBoxFunctionType item in checkBoxFunctionProperties.CheckBoxFunctionTypes)
			{
				Translation translationObj = new Translation(item.Name);
				foreach (CheckBoxFunctionTypeCaption itemCaption in item.Caption)
				{
					translationObj.Add(itemCaption.language, itemCaption.Value);
				}
				this.Translations.Add(translationObj);
			}
		}
		#endregion

		/// <summary>
		/// chkSum is read as hexadecimal; for example, "1A2B" is 6699 and must equal the CRC16 of
		/// text. Non-hex input throws FormatException.
		/// </summary>
		protected bool checkChkSum(string text, string chkSum)
		{
			int eventCode = System.Convert.ToInt32(chkSum, 16);
			int resultCode = new GarreBex.Util.Crc16().CalcCRC(text);
			if (eventCode != resultCode)
			{
				return false;
			}

			return true;
		}

		protected string getCheckChkSum(string text)
		{
			int resultCode = new GarreBex.Util.Crc16().CalcCRC(text);

			// The result is uppercase hex without zero padding; for example, 0x0A2B is written
			// "A2B".
			return resultCode.ToString("X");
		}

		protected virtual void loadFunctionData()
		{
			try {
				// The resource is named after Version alone, without the "A" prefix used for test
				// code data.
				string resource = string.Format("{0}.Data.{1}.xml", GetType().Namespace, Version);
				Stream stream = Assembly.GetAssembly(GetType()).GetManifestResourceStream(resource);
				XmlSerializer serializer = new XmlSerializer(typeof(GarreBex.InstrumentPlugins.DorbeRia.FunctionData));
				functionData = serializer.Deserialize(stream) as GarreBex.InstrumentPlugins.DorbeRia.FunctionData;
			} catch {
				functionData = null;
			}
		}
		#endregion
		#endregion

		#region Protected Fields
		private TestDefinitions.Interfaces.IAutoTestDefinition autoTestDefinition;
		private TestCodeDataProperties testCodeDataProperties;
		private CheckBoxFunctionProperties checkBoxFunctionProperties;
		private FunctionProperties functionProperties;
		private GarreBex.InstrumentPlugins.DorbeRia.FunctionData functionData;
		protected int dataListCountNumber;
		private int applCount;
		#endregion

        /// <summary>
        /// Receives the text that follows the checkbox header and the version read from it (1 when
        /// absent), and fills cbListItem.
        /// </summary>
        protected abstract void parseCheckBoxResults (string str, CheckBoxListItems cbListItem, int version);

        /// <summary>
        /// Turns one appliance item reply into an Appliance; readDataListWorker calls it for each
        /// item of an appliance list.
        /// </summary>
        public abstract override Appliance parseAppliance(string data);
	}

}
