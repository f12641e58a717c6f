/*
 * Reads and writes records for a family of electrical safety test instruments. Downloaded data
 * arrives as NUL-delimited text and is parsed with regular expressions into instrument data,
 * appliances, auto-tests, functions and results. parseInstrumentData must run first, because it
 * sets isMultiservicer, and most overrides use that flag to choose between their own parsing and
 * the Level3Plugin base. While reading, parseAutoTestCode sets the shared AutotestcodeIndex and
 * levels, and parseFunctions, parseResults and addUcSubFunction then use them. Each RCD-style
 * function is expanded into numbered sub-functions with computed limits, and results are matched
 * to those sub-functions by position. For upload, appliances are serialized with a trailing
 * checksum and a leading length prefix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.InstrumentPlugins.Level1;
using GarreBex.InstrumentPlugins.Level2;
using GarreBex.InstrumentPlugins.Level3;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions;
using GarreBex.Util;

using NLog;

namespace GarreBex.InstrumentPlugins.Level4
{
	public class Level4Plugin : Level3Plugin
	{
		/// <summary>
		/// Starts true in the constructor and is reset by parseInstrumentData from the instrument's
		/// Type field. When false, the parse and read overrides hand their work to Level3Plugin.
		/// </summary>
		protected bool isMultiservicer;

		private Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Character positions in an auto-test code string. parseResults reads the character at
		/// each position and getFuseLimit parses it as a FuseType.
		/// </summary>
		private int zlineFuseType = 42;
		private int zloopFuseType = 46;

		/// <summary>
		/// Rebuilt by parseAutoTestCode only when an auto-test header matches, so a header that
		/// fails to match leaves the previous entries in place. parseFunctions copies every entry
		/// as a parameter onto every function it produces.
		/// </summary>
		protected Dictionary<string, string> levels = new Dictionary<string, string>();

		/// <summary>
		/// Defaults to multiservicer mode until parseInstrumentData has seen the instrument's Type.
		/// </summary>
		public Level4Plugin() : base()
		{
			Name = "Level4";
			Version = new Version(1, 0, 0, 0);
			SupportsDataUpload = true;
			isMultiservicer = true;
			RestrictedDataDownload = false;

			// Called here with the default mode, and again in parseInstrumentData once the real
			// mode is known.
			setSupportedApplianceProperties();
		}

		public override Guid Guid
		{
			get { return new Guid("{aa535fc0-ed0e-11df-98cf-0800200c9a66}"); }
		}

		/// <summary>
		/// Parses the identification reply: a two-character code followed by NUL-terminated fields.
		/// Returns null when the reply does not match or any field fails to extract. As a side
		/// effect it switches the plugin between multiservicer and single-device behavior.
		/// </summary>
		public override InstrumentData parseInstrumentData(object data)
		{
			// Without RegexOptions.Singleline, the two Code characters cannot be a newline. The
			// last field has no terminator and takes everything up to the next NUL or the end of
			// the data.
			Regex rx = new Regex(@"
                (?<Code>.{2})
                (?<Name>[^\0]*)
                \0
                (?<MI>[^\0]*)
                \0
                (?<Version>[^\0]*)
                \0
                (?<Type>[^\0]*)
                \0
                (?<Serial>[^\0]*)
                \0
                (?<FirmData>[^\0]*)
                \0
                (?<PrintHeader>[^\0]*)
                \0
                (?<LastCalibration>[^\0]*)
            ",
			RegexOptions.IgnorePatternWhitespace);
			Match match = Manager.InstrumentPlugins.MCommunication.GetMatch(data, rx);
			if (!match.Success)
				return null;

			InstrumentData instrumentData = new InstrumentData();
			// If any extraction throws, for example a date that cannot be parsed, the whole result
			// becomes null rather than a partly filled object.
			try
			{
				instrumentData.Code = MString.GetGroupText(match, "Code");
				instrumentData.Name = MString.GetGroupText(match, "Name");
				instrumentData.MI = MString.GetGroupText(match, "MI");
				// The FirmData field becomes Company. PrintHeader is matched but not stored.
				instrumentData.Company = MString.GetGroupText(match, "FirmData");
				instrumentData.Version = MString.GetGroupText(match, "Version");
				instrumentData.Serial = MString.GetGroupText(match, "Serial");
				instrumentData.Type = MString.GetGroupText(match, "Type");
				instrumentData.LastCalibration = PluginHelper.GetGroupDate(match, "LastCalibration");
			}
			catch
			{
				instrumentData = null;
			}

			if (instrumentData == null)
				return null;

			// servisable or multiservicer device
			if (instrumentData.Type.Equals("MULTI"))
			{
                // In multiservicer mode the earth-bond index list is left empty.
                isMultiservicer = true;
                earthBondIndexes.Clear();
			}
			else
			{
                // A single device uses the T33 RCD-t table and reports earth bond only at index 1.
                isMultiservicer = false;
                rcdtCurrentTable = RcdtProduct.T33;

				earthBondIndexes.Clear();
				earthBondIndexes.Add(1);
			}

			// Recomputes the supported appliance properties for the mode chosen above.
			setSupportedApplianceProperties();

			return instrumentData;
		}

		/// <summary>
		/// In multiservicer mode, reads the item count and then fetches items one by one. An
		/// appliance header is followed by ResultNo result records, and each of those also counts
		/// toward nrItems. Example with nrItems 5: an appliance at i=0 with ResultNo 2 reads two
		/// results (i becomes 1 and then 2), reports progress 2/5 and 3/5, and is then added. The
		/// next header is read at i=3.
		/// </summary>
		protected override PluginStatus readDataListWorker(DataListType type, IList list)
		{
			if (isMultiservicer)
			{
				cancelPending = false;
				int nrItems = -1, repeatCounter = 0;
				bool readRepeat = false;

				PluginStatus status = ReadDataListCount(type, ref nrItems);
				if (status != PluginStatus.Success)
					return status;

				object o = null;
				PluginStatus readStatus = PluginStatus.Success;
				status = (PluginStatus)(-99);

				ICommand cmd = null;
				for (int i = 0; i < nrItems; i++)
				{
					o = null;
					if (cancelPending)
						return (PluginStatus)(-1);

					cmd = type.ReadDataListItemCmd;

					// A retry uses the repeat command after a 2 s pause with an 80 s response
					// timeout.
					if (readRepeat)
					{
						Thread.Sleep(2000);
                        cmd = type.ReadDataListItemRepeatCmd;
                        cmd.ResponseTimeout = 80000;
					}

					status = executeCommand(cmd);
					if (status == PluginStatus.Success)
						try
						{
							// parse data
							if (type.IsTypeOf(DataListType.Appliances))
								o = parseAppliance(cmd.GetOutputData());
							else
								o = parseDataListItem(cmd.GetOutputData());
						}
						catch (Exception ex)
						{
							logger.ErrorException("Appliance data parsing failed.", ex);
							status = PluginStatus.StatusDownloadFailed;
							o = null;
						}

					// A failed or unparsable item is retried only if a repeat command exists.
					// Decrementing i re-reads the same slot. Because repeatCounter is
					// post-incremented, at most maxRepeat retries are made before the item is
					// recorded as a download failure.
					if (status != PluginStatus.Success || o == null)
						if (type.ReadDataListItemRepeatCmd != null)
							if (repeatCounter++ < maxRepeat)
							{
								i--;
								readRepeat = true;
								continue;
							}

					// Reached after a success or once retries are used up, so the next item starts
					// fresh with the normal command.
					readRepeat = false;
					repeatCounter = 0;

					if (o == null)
					{
						readStatus = PluginStatus.StatusDownloadFailed;
					}
					else
					{
						// Only appliances have trailing results. Each readResult advances i so
						// those records take up item slots.
						for (int j = 0; o is Appliance && j < ((Appliance)o).ResultNo; j++)
						{
							status = readResult(type, (Appliance)o);
							i++;

							OnDataItemRead(false, i + 1, nrItems, status == PluginStatus.Success && o != null);

							if (status != PluginStatus.Success)
								readStatus = PluginStatus.StatusDownloadFailed;
						}

						list.Add(o);
						// The status passed here is the last result's status, or the header's
						// status when ResultNo is 0.
						OnDataItemRead(i + 1, nrItems, o, status == PluginStatus.Success && o != null);

						if (status != PluginStatus.Success)
							readStatus = PluginStatus.StatusDownloadFailed;
					}
				}

				// After the loop, the last command used is executed once more and its status is
				// discarded. The returned status reflects only item and result failures.
				executeCommand(cmd);

				return readStatus;
			}
			else
				return base.readDataListWorker(type, list);
		}

		/// <summary>
		/// Reads one result record. The loop runs once, but a failure with a repeat command
		/// available resets j for up to maxRepeat retries, each after 200 ms. For appliances the
		/// record starts with an auto-test header, and any remaining text holds the function
		/// records for that auto-test.
		/// </summary>
		private PluginStatus readResult(DataListType type, Appliance appliance)
		{
			cancelPending = false;
			int repeatCounter = 0;
			bool readRepeat = false;
			string strData;
			int matchIndex = -1;
			PluginStatus readStatus = PluginStatus.Success, status = (PluginStatus)(-99);

			ICommand cmd = null;

			for (int j = 0; j < 1; j++)
			{
				if (cancelPending)
					return (PluginStatus)(-1);

				cmd = type.ReadDataListItemCmd;
				if (readRepeat)
				{
					Thread.Sleep(200);
					cmd = type.ReadDataListItemRepeatCmd;
				}

				status = executeCommand(cmd);
				if (status == PluginStatus.Success)
					try
					{
						if (type.IsTypeOf(DataListType.Appliances))
						{
							strData = MString.BytesToString(cmd.GetOutputData());
							parseAutoTestCode(strData, appliance, out matchIndex);

							// Functions are parsed only when text remains after the header. They
							// attach to the last entry of AutoTests, which is the one
							// parseAutoTestCode just added.
							if (appliance != null & matchIndex < strData.Length)
								parseFunctions(strData.Substring(matchIndex), appliance, ((List<GarreBex.InstrumentPlugins.PAT.TestDefinitions.AutoTest>)appliance.AutoTests).Count - 1);
						}
					}
					catch (Exception ex)
					{
						logger.ErrorException("Appliance data parsing failed.", ex);
						status = PluginStatus.StatusDownloadFailed;
					}

				if (status != PluginStatus.Success)
					if (type.ReadDataListItemRepeatCmd != null)
						if (repeatCounter++ < maxRepeat)
						{
							j--;
							readRepeat = true;
							continue;
						}

				readRepeat = false;
				repeatCounter = 0;

				if (status != PluginStatus.Success)
					readStatus = PluginStatus.StatusDownloadFailed;
			}

			return readStatus;
		}

		/// <summary>
		/// Chooses the header layout from IsReadAdapterData and the firmware version. With adapter
		/// data, version 1.57 and later adds two level fields after Adapter, TestCode and TestDate.
		/// Without adapter data, only TestCode and TestDate are present. matchIndex is set to the
		/// character after the terminator that ends the header.
		/// </summary>
		private void parseAutoTestCode(string strData, Appliance appliance, out int matchIndex)
		{
			string regex = "";
			if (IsReadAdapterData)
			{
				if (InstrumentFWVersion >= 1.57)
					regex = @"
                (?<Adapter>[^\0]*)
                \0
                (?<TestCode>[^\0]*)
                \0
                (?<TestDate>[^\0]*)
                \0
                (?<Level1>[^\0]*)
                \0
                (?<Level2>[^\0]*)
            ";
				else
					regex = @"
                (?<Adapter>[^\0]*)
                \0
                (?<TestCode>[^\0]*)
                \0
                (?<TestDate>[^\0]*)
            ";
			}
			else
				regex = @"
                (?<TestCode>[^\0]*)
                \0
                (?<TestDate>[^\0]*)
            ";

			Regex rx = new Regex(regex, RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

			Match match = rx.Match(strData);
			if (match.Success)
			{
				string testDateStr = MString.GetGroupText(match, "TestDate");
				// The test date is taken from this auto-test header, overriding any date set from
				// the appliance header.
				appliance.TestDate = fixRetestDate(testDateStr);
				appliance.AutoTests.Add(MString.GetGroupText(match, "TestCode"));
				var level1 = MString.GetGroupText(match, "Level1");
				// Rebuilt per header, so level parameters never carry over between two headers
				// that both match.
				levels.Clear();
				if (!string.IsNullOrEmpty(MString.GetGroupText(match, "Level1")))
					levels.Add("Level1", MString.GetGroupText(match, "Level1"));
				if (!string.IsNullOrEmpty(MString.GetGroupText(match, "Level2")))
					levels.Add("Level2", MString.GetGroupText(match, "Level2"));

				if (IsReadAdapterData)
				{
					// The Adapter field's code says which three-phase adapter was used (cases 1 to
					// 3); case 3 also selects auto-test code set 1.
					var statusEx = PluginHelper.GetGroupInt(match, "AdapterStatus");
					// Adapter values outside 0 to 3 leave AutotestcodeIndex unchanged from the
					// previous record.
					switch (PluginHelper.GetGroupInt(match, "Adapter"))
					{
						case 0:
							AutotestcodeIndex = 0;
							break;
						case 1:
							AutotestcodeIndex = 0;
							addAdditionalProperty(appliance, PluginHelper.Get3PhaseAdapterUsingString(1), "A1322");
							break;
						case 2:
							AutotestcodeIndex = 0;
							addAdditionalProperty(appliance, PluginHelper.Get3PhaseAdapterUsingString(1), "A1422Plus");
							break;
						case 3:
							AutotestcodeIndex = 1;
							addAdditionalProperty(appliance, PluginHelper.Get3PhaseAdapterUsingString(1), "A1422Plus");
							addAdditionalProperty(appliance, "1", "AutotestcodeIndex");
							break;
					}
				}
			}

			// On a failed match, Index and Length are 0, so matchIndex becomes 1.
			matchIndex = match.Index + match.Length + 1;
		}

		/// <summary>
		/// In multiservicer mode, each match is an F, a one-character code, a one-character status,
		/// and zero or more result records. Because R[^RF]+ stops at the next R or F, each capture
		/// is one result record only when its text contains neither letter. Each function is built
		/// from the auto-test at autotestPlace, trimmed of parameters that this code does not
		/// report, expanded by parseResults, and appended to that auto-test.
		/// </summary>
		protected void parseFunctions(string str, Appliance appliance, int autotestPlace)
		{
			if (isMultiservicer)
			{
				// find all functions (without FunctionStart)
				Regex regex = new Regex(
				@"
                F                   # indicates the beginning of a new function
                (?<Code>.)
                (?<Status>.)
                (?<Results>R[^RF]+)*
            ",
				RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

				Match match = regex.Match(str);

				Function function = null;
				bool polaritySwap = false;
				while (match.Success)
				{
					try
					{
						int func = PluginHelper.GetGroupInt(match, "Code");

						// Code 8 is processed as code 1 and renamed PolarityTest afterwards.
						if (func == 8)
						{
							func = 1;
							polaritySwap = true;
						}

						string functionName = FunctionProperties.GetFunctionName(func);
						function = TestCodeData.CreateFunction(functionName, ((List<GarreBex.InstrumentPlugins.PAT.TestDefinitions.AutoTest>)appliance.AutoTests)[autotestPlace].Code, AutotestcodeIndex);

						if (func == 1)
						{
							function.Parameters.Remove("VisualTest");
							function.Parameters.Remove("PolarityTest");
							function.Parameters.Remove("Voltage");
						}
						else if (func == 15 || func == 19)
						{
							// For codes 15 and 19, Time and Current are dropped only when FuseType
							// is the placeholder "---".
							if (CheckForType(function.Parameters, "---"))
							{
								function.Parameters.Remove("Time");
								function.Parameters.Remove("Current");
							}
						}
						else if (func == 9)
						{
							function.Parameters.Remove("TestTime");
						}
						else if ((func == 51) && MString.Equals(function.Parameters["FuncName"].Value, "Uc"))
						{
							function.Parameters.Remove("Multiplicator");
							function.Parameters.Remove("Phase");
						}

						if (polaritySwap)
						{
							function.Name = "PolarityTest";
							polaritySwap = false;
						}

						applyMultiplier(function);
						function.Status = PluginHelper.GetFunctionStatus(match, "Status");

						List<Function> lf = parseResults(function, match.Groups["Results"].Captures, ((List<GarreBex.InstrumentPlugins.PAT.TestDefinitions.AutoTest>)appliance.AutoTests)[autotestPlace].Code);
						// Every level entry is added to every function returned, including each
						// expanded sub-function.
						foreach (KeyValuePair<string, string> pair in levels)
						{
							foreach (var func2 in lf)
							{
								func2.Parameters.Add(pair.Key, pair.Value);
							}
						}

						((List<GarreBex.InstrumentPlugins.PAT.TestDefinitions.AutoTest>)appliance.AutoTests)[autotestPlace].Functions.AddRange(lf);
					}
					finally
					{
						// Advancing in finally moves the match forward even when an exception
						// occurs, but the exception still leaves the loop and the method.
						match = match.NextMatch();
					}
				}
			}
			else
				base.parseFunctions(str, appliance);
		}

		/// <summary>
		/// True only if a parameter named FuseType has exactly the given value.
		/// </summary>
		private bool CheckForType(Parameters parameters, string nameToCheck)
		{
			return parameters.Exists(
                x => x.Name.Equals("FuseType") && x.Value == nameToCheck);
		}

		/// <summary>
		/// First builds the target function list by name: PRCD and RCD variants are expanded into
		/// sub-functions, and ZLooptest and ZLine get a fuse limit from their test-code character.
		/// Other functions stay as one. Each result capture is then stored on a target. A capture
		/// that fails to parse, or has no sub-function at its position, is skipped silently by the
		/// empty catch.
		/// </summary>
		protected virtual List<Function> parseResults(Function baseFunction, CaptureCollection captureCollection, string testCode)
		{
			string name = baseFunction.Name;
			bool isPRCD = MString.Equals(baseFunction.Name, "PRCD");
			bool rcdAuto = false, rcdt = false, rcdI = false;
			bool calculateUc = false;
			StoredValue limit = null;
			bool oldStyleRegex = true;

			List<Function> subFunctions = new List<Function>();
			switch (name)
			{
				case "PRCD":
					rcdtBreakDown(baseFunction, subFunctions);
					break;

				case "RCD":
					rcdAuto = MString.Equals(baseFunction.Parameters["FuncName"].Value, "RCDAuto");
					// Inside this case the name is always RCD, so calculateUc equals rcdAuto.
					calculateUc = MString.Equals(baseFunction.Name, "RCD") && rcdAuto;
					rcdt = MString.Equals(baseFunction.Parameters["FuncName"].Value, "RCDt");
					rcdI = MString.Equals(baseFunction.Parameters["FuncName"].Value, "RCDI");

					if (rcdAuto)
					{
						rcdBreakDown(baseFunction, subFunctions, testCode);
					}
					else if (rcdt)
					{
						generateRcdt(baseFunction, subFunctions, testCode);
					}
					else if (rcdI)
					{
						generateRcdI(baseFunction, subFunctions, testCode);
					}
					else
						subFunctions.Add(baseFunction);

					break;

				case "ZLooptest":
					// The fuse-type character is read before the result loop and outside its try.
					// A test code shorter than that position, or an unparsable character, throws
					// out of this method.
					limit = getFuseLimit(baseFunction, testCode[zloopFuseType]);
					if (limit != null)
						baseFunction.LimitResultsCollection.Add(limit.ToString());

					subFunctions.Add(baseFunction);
					break;

				case "ZLine":
					limit = getFuseLimit(baseFunction, testCode[zlineFuseType]);
					if (limit != null)
						baseFunction.LimitResultsCollection.Add(limit.ToString());

					subFunctions.Add(baseFunction);
					break;

				default:
					subFunctions.Add(baseFunction);
					break;
			}

			// parse results
			int matchCount = -1;
			foreach (Capture capture in captureCollection)
			{
				matchCount++;
				oldStyleRegex = true;
				Regex regex = new Regex(@"
                    R
                    (?<Quantity>.)
                    (?<Unit>.)
                    (?<Result>[^\0]*)
                    \0
                    (?<ResultStatus>.)
                    L
                    (?<ResultLimit>[^\0]*)",
				RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

				// this will be the function, the result is added to, and that needs to be
				// saved and output to what it was before adding more limit values
				Function tempFunction;

				// The first pattern expects a trailing L and a limit. The fallback pattern accepts
				// records without them.
				Match m = regex.Match(capture.Value);

				if (!m.Success)
				{
					Regex regex2 = new Regex(@"
                    R
                    (?<Quantity>.)
                    (?<Unit>.)
                    (?<Result>[^\0]*)
                    \0
                    (?<ResultStatus>.)",
					RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

					m = regex2.Match(capture.Value);
					// This fallback pattern carries no limit, so this capture's limit is not
					// copied; the flag is set again for the next capture.
					oldStyleRegex = false;
				}

				try
				{
					string unit = GetUnit(FunctionProperties, m, "Unit");
					string result = MString.GetGroupText(m, "Result");
					string quantity = GetQuantity(FunctionProperties, m, "Quantity");



					// Plain functions collect all results on the base function. For expanded
					// functions, capture n goes to sub-function n, except a Uc result, which goes
					// to the last sub-function. Example for RCDt [RCD part 1, Uc part 2]: capture
					// 0 goes to part 1, and capture 1 with Uc goes to part 2.
					if (!isPRCD && !calculateUc && !rcdt && !rcdI)
						tempFunction = baseFunction;
					else
						//if Uc then pick the last created function as it is giving the result
						if (quantity.Equals("Uc"))
							tempFunction = subFunctions[subFunctions.Count - 1];
						else
							tempFunction = subFunctions[matchCount];

					Status resultStatus = PluginHelper.GetFunctionStatus(m, "ResultStatus");
					// Power results get Default status. A '<' quantity character is replaced by
					// the quantity with Id 71.
					if (MString.Equals(tempFunction.Name, "Power"))
					{
						resultStatus = Status.Default;
						if (MString.GetGroupText(m, "Quantity").Equals('<'.ToString()))
							quantity = FunctionProperties.Quantities.Find(q => q.Id == 71).Value;
					}

					// Makes sure index 0 exists before results are written to it.
					if (tempFunction.LimitResultsCollection.Count == 0)
						tempFunction.LimitResultsCollection.Add((string)null);

					tempFunction.LimitResultsCollection[0].Results.Add(quantity, result + unit, resultStatus);
					// Limit1 is overwritten by each capture that carries a limit, so the last one
					// wins.
					if (oldStyleRegex)
						tempFunction.LimitResultsCollection[0].Limit1 = MString.GetGroupText(m, "ResultLimit");
				}
				catch { }
			}

			// Removes sub-functions that received no result. For PRCD with 6 sub-functions and 3
			// captures (matchCount 2), indices 3 to 5 are removed. For RCDAuto the count excludes
			// the trailing Uc part. With 7 parts and matchCount 2, indices 2 to 5 are removed,
			// keeping parts 1, 2 and Uc.
			if ((subFunctions.Count - 1 > matchCount) & isPRCD)
				subFunctions.RemoveRange(matchCount + 1, subFunctions.Count - matchCount - 1);
			else
				if ((subFunctions.Count - 1 > matchCount) & rcdAuto)
					subFunctions.RemoveRange(matchCount, subFunctions.Count - matchCount - 1);

			return subFunctions;
		}

		private StoredValue getFuseLimit(Function baseFunction, char fuseCode)
		{
			FuseFunction fuse = new FuseFunction();
			FuseType f = FuseType.NO;
			// The fuse code character is parsed as an enum name or number; a digit gives the fuse
			// type of that number. If the current or time value is not in the options list, its
			// index is -1.
			f = (FuseType)Enum.Parse(typeof(FuseType), fuseCode.ToString());
			fuse.FuzeType = f;
			// No fuse type means no limit is added to the function.
			if (f.Equals(FuseType.NO)) return null;

			// Current and Time must match option strings exactly, or the index is -1.
			fuse.CurrentIndex = Array.IndexOf(fuse.CurrentOptions, baseFunction.Parameters["Current"].Value);
			fuse.TimeIndex = Array.IndexOf(fuse.TimeOptions, baseFunction.Parameters["Time"].Value);

			return fuse.GetFuseLimit();
		}

		/// <summary>
		/// Produces two parts in capture order: the trip-time measurement with a table time limit,
		/// then Uc with its limit from test-code position 41.
		/// </summary>
		private void generateRcdt(Function baseFunction, List<Function> functions, string testCode)
		{
			string name = baseFunction.Parameters["FuncName"].Value;
			string current = baseFunction.Parameters["Current"].Value;
			string phase = baseFunction.Parameters["Phase"].Value;
			string multiplicator = baseFunction.Parameters["Multiplicator"].Value;
			string standard = baseFunction.Parameters["Standard"].Value;
			string type = baseFunction.Parameters["Type"].Value;

			addRCDSubFunction(functions, name, current, phase, multiplicator, type, standard, 1);
			addUcSubFunction(functions, name, 2, testCode[41]);
		}

		/// <summary>
		/// Produces three parts in capture order: trip current with a range limit, trip time with a
		/// fixed limit by type, and Uc.
		/// </summary>
		private void generateRcdI(Function baseFunction, List<Function> functions, string testCode)
		{
			string name = baseFunction.Parameters["FuncName"].Value;
			string current = baseFunction.Parameters["Current"].Value;
			string phase = baseFunction.Parameters["Phase"].Value;
			string standard = baseFunction.Parameters["Standard"].Value;
			string type = baseFunction.Parameters["Type"].Value;

			addRCDISubFunction(functions, name, current, phase, null, type, standard, 1);

			addRCDSubFunction(functions, name, current, phase, null, type, standard, 2, "RCDI");
			addUcSubFunction(functions, name, 3, testCode[41]);
		}

		/// <summary>
		/// This overload takes no current, so its sub-function has no Current parameter. It always
		/// adds a table time limit.
		/// </summary>
		protected void addRCDSubFunction(List<Function> functions, string name, string phase, string multiplicator,
			string type, string standard, int part)
		{
			Function function = new Function("RCD");

			function.Parameters.Add("FuncName", name);
			function.Parameters.Add("Type", type);
			function.Parameters.Add("Phase", phase);
			function.Parameters.Add("Multiplicator", multiplicator);
			function.Parameters.Add("Standard", standard);
			function.Parameters.Add("Multipart", part.ToString());
			function.LimitResultsCollection.Add(getRCDtTimeLimit(standard, type, multiplicator));
			functions.Add(function);
		}

		protected void addRCDSubFunction(List<Function> functions, string name, string current, string phase, string multiplicator,
			string type, string standard, int part)
		{
			addRCDSubFunction(functions, name, current, phase, multiplicator, type, standard, part, null);
		}

		/// <summary>
		/// With func "RCDI", the time limit is fixed per type, and types other than AC, A and B
		/// (with or without S) get no limit entry. Otherwise a limit is added only when a
		/// multiplicator is given.
		/// </summary>
		private void addRCDSubFunction(List<Function> functions, string name, string current, string phase, string multiplicator,
			string type, string standard, int part, string func)
		{
			Function function = new Function("RCD");

			function.Parameters.Add("FuncName", name);
			function.Parameters.Add("Current", current);
			function.Parameters.Add("Type", type);
			function.Parameters.Add("Phase", phase);
			if (multiplicator != null)
				function.Parameters.Add("Multiplicator", multiplicator);
			function.Parameters.Add("Standard", standard);
			function.Parameters.Add("Multipart", part.ToString());
			if (func != null && func.Equals("RCDI"))
			{
				switch (type)
				{
					case "AC":
					case "AC S":
					case "A":
					case "A S":
						function.LimitResultsCollection.Add("<300ms");
						break;
					case "B":
					case "B S":
						function.LimitResultsCollection.Add("<140ms");
						break;
				}
			}
			else if (multiplicator != null)
				function.LimitResultsCollection.Add(getRCDtTimeLimit(standard, type, multiplicator));

			functions.Add(function);
		}

		/// <summary>
		/// The trip-current limit depends on type. For A types, a rated-current FloatValue below 30
		/// gives an upper bound of 1.4 Idn, and 30 or more gives 2 Idn. Unlisted types use the AC
		/// form.
		/// </summary>
		protected void addRCDISubFunction(List<Function> functions, string name, string current, string phase, string multiplicator,
			string type, string standard, int part)
		{
			Function function = new Function("RCD");

			function.Parameters.Add("FuncName", name);
			function.Parameters.Add("Current", current);
			function.Parameters.Add("Type", type);
			function.Parameters.Add("Phase", phase);
			function.Parameters.Add("Standard", standard);
			function.Parameters.Add("Multipart", part.ToString());

			StoredValue sv = new StoredValue(current);

			switch (type)
			{
				case "AC":
				case "AC S":
					function.LimitResultsCollection.Add("0.5Idn<=In<=Idn");
					break;
				case "A":
				case "A S":
					if (sv.FloatValue < 30f)
						function.LimitResultsCollection.Add("0.35Idn<=Idn<=1.4Idn");
					else
						function.LimitResultsCollection.Add("0.35Idn<=Idn<=2Idn");
					break;
				case "B":
				case "B S":
					function.LimitResultsCollection.Add("0.5Idn<=Idn<=2Idn");
					break;
				default:
					function.LimitResultsCollection.Add("0.5Idn<=In<=Idn");
					break;
			}

			functions.Add(function);
		}

		/// <summary>
		/// Each standard's table holds four entries per type, indexed by 4 * type row +
		/// multiplicator index. The type row is the Types index divided by 3. Example: type at
		/// index 4 gives row 1, and multiplicator index 2 gives entry 6. An unknown type gives -1 /
		/// 3 = 0, which is row 0. An unknown standard or an out-of-range index returns "".
		/// </summary>
		private string getRCDtTimeLimit(string standard, string type, string multiplicator)
		{
			int standardIndex = -1, types = -1, multiplicators = -1;
			standardIndex = Array.IndexOf(GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.Standards, standard);
			types = Array.IndexOf(GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.Types, type) / 3;
			multiplicators = Array.IndexOf(GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.Multiplicators, multiplicator);

			try
			{
				switch (standardIndex)
				{
					// EN 61008 & EN 61009
					case 0:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.EN_61008_EN_61009[4 * types + multiplicators];
					// IEC 60364-4-41
					case 1:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.IEC_60364_4_41[4 * types + multiplicators];
					// BS 7671
					case 2:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.BS_7671[4 * types + multiplicators];
					// AS/NZS 3760
					case 3:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.AS_NZS_3760[4 * types + multiplicators];
					// PRCD
					case 4:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.PRCD[4 * types + multiplicators];
					// PRCD UK
					case 5:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.PRCD_UK[4 * types + multiplicators];
					// PRCD AUS_NZ
					case 6:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.PRCD_AUS_NZ[4 * types + multiplicators];
					// CEI 64-8
					case 7:
						return GarreBex.BusinessLayer.FunctionDefinitions.BreakTimes.CEI_64_8[4 * types + multiplicators];
				}
			}
			catch (Exception ex)
			{
				logger.Error("Break time can not be initialized: " + ex.StackTrace);
			}
			return "";
		}

		/// <summary>
		/// The Uc limit comes from table 41 of the current auto-test code set, at the digit given
		/// by ucLimit. A non-digit character makes int.Parse throw.
		/// </summary>
		protected void addUcSubFunction(List<Function> functions, string name, int part, char ucLimit)
		{
			Function function = new Function("RCD");

			function.Parameters.Add("FuncName", name);
			function.Parameters.Add("Multipart", part.ToString());
			function.LimitResultsCollection.Add(TestCodeData.TestCodeData[AutotestcodeIndex].Table[41].Digit[int.Parse(ucLimit.ToString())].Limit);

			functions.Add(function);
		}

		/// <summary>
		/// RCDAuto is expanded by type and rated current. AC below 1000, and A or B below 300, get
		/// all six parts. B at exactly 1000 gets two half-current parts. Other listed cases get
		/// four parts. Unlisted types get only the Uc part, which is always numbered 7.
		/// </summary>
		protected virtual void rcdBreakDown(Function baseFunction, List<Function> functions, string testCode)
		{
			string name = baseFunction.Parameters["FuncName"].Value;
			string standard = baseFunction.Parameters["Standard"].Value;
			string type = baseFunction.Parameters["Type"].Value;
			string current = baseFunction.Parameters["Current"].Value;

			if (name.Equals("RCDAuto"))
			{
				StoredValue sv = new StoredValue(current);
				switch (type)
				{
					case "AC":
					case "AC S":
						if (sv.FloatValue < 1000f) allRCDSubFunctions(functions, name, current, type, standard);
						else oneAndHalfSubFunctions(functions, name, current, type, standard);
						break;
					case "A":
					case "A S":
						if (sv.FloatValue < 300f) allRCDSubFunctions(functions, name, current, type, standard);
						else oneAndHalfSubFunctions(functions, name, current, type, standard);
						break;
					case "B":
					case "B S":
						if (sv.FloatValue < 300f) allRCDSubFunctions(functions, name, current, type, standard);
						else
							if (sv.FloatValue == 1000f) halfSubFunctions(functions, name, current, type, standard);
							else oneAndHalfSubFunctions(functions, name, current, type, standard);
						break;
				}

				addUcSubFunction(functions, name, 7, testCode[41]);
			}
			else
			{
				functions.Add(baseFunction);
			}
		}

		private void halfSubFunctions(List<Function> functions, string name, string current, string type, string standard)
		{
			addRCDSubFunction(functions, name, current, "(+)", "X0.5", type, standard, 1);
			addRCDSubFunction(functions, name, current, "(-)", "X0.5", type, standard, 2);
		}

		private void oneAndHalfSubFunctions(List<Function> functions, string name, string current, string type, string standard)
		{
			addRCDSubFunction(functions, name, current, "(+)", "X1", type, standard, 1);
			addRCDSubFunction(functions, name, current, "(-)", "X1", type, standard, 2);
			addRCDSubFunction(functions, name, current, "(+)", "X0.5", type, standard, 3);
			addRCDSubFunction(functions, name, current, "(-)", "X0.5", type, standard, 4);
		}

		/// <summary>
		/// Parts are added in the order X1, X5, X0.5, each as (+) then (-), numbered 1 to 6.
		/// parseResults assigns captures by position, so this order must match the order in which
		/// results arrive.
		/// </summary>
		private void allRCDSubFunctions(List<Function> functions, string name, string current, string type, string standard)
		{
			addRCDSubFunction(functions, name, current, "(+)", "X1", type, standard, 1);
			addRCDSubFunction(functions, name, current, "(-)", "X1", type, standard, 2);
			addRCDSubFunction(functions, name, current, "(+)", "X5", type, standard, 3);
			addRCDSubFunction(functions, name, current, "(-)", "X5", type, standard, 4);
			addRCDSubFunction(functions, name, current, "(+)", "X0.5", type, standard, 5);
			addRCDSubFunction(functions, name, current, "(-)", "X0.5", type, standard, 6);
		}

		/// <summary>
		/// In multiservicer mode, parses the appliance header: two count characters, a status
		/// character, then NUL-terminated fields. ResultNo is high * 256 + low, so values 1 and 4
		/// give 260. If any field throws, the empty catch returns a partly filled appliance rather
		/// than null.
		/// </summary>
		protected override Appliance parseApplianceInfo(string str, out int matchIndex)
		{
			if (isMultiservicer)
			{
				matchIndex = 0;
				Appliance appliance = null;

				Regex regex = new Regex(
				@"
                (?<ResultH>.)
                (?<ResultL>.)
                (?<Status>.)
                (?<ProjectId>[^\0]*)
                \0
                (?<ApplianceId>[^\0]*)
                \0
                (?<Site>[^\0]*)
                \0
                (?<Location>[^\0]*)  # TODO: what does this represent?
                \0
                (?<ApplianceName>[^\0]*)
                \0
                (?<UserName>[^\0]*)
                \0
                (?<TestDate>[^\0]*)
                \0
                (?<RestestDate>[^\0]*)
                \0
                (?<Comment>[^\0]*)
            ",
				RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

				Match match = regex.Match(str);
				if (!match.Success)
					return null;

				appliance = new Appliance();
				try
				{
					appliance.ResultNo = PluginHelper.GetGroupInt(match, "ResultL") + PluginHelper.GetGroupInt(match, "ResultH") * 256;
					appliance.Status = PluginHelper.GetApplianceStatus(match, "Status");
					// The stored ID joins ApplianceId and ProjectId with a slash. Building is set
					// to the fixed value "Projects".
					appliance.ApplianceId = MString.GetGroupText(match, "ApplianceId") + "/" + MString.GetGroupText(match, "ProjectId");
					appliance.ApplianceName = MString.GetGroupText(match, "ApplianceName");
					appliance.Site = MString.GetGroupText(match, "Site");
					appliance.Location = MString.GetGroupText(match, "Location");
					appliance.UserName = MString.GetGroupText(match, "UserName");
					appliance.TestDate = PluginHelper.GetGroupDate(match, "TestDate");
					appliance.RetestDate = PluginHelper.GetGroupDate(match, "RestestDate");
					appliance.Comment = MString.GetGroupText(match, "Comment");
					appliance.Building = "Projects";
					appliance.ShowLocation = false;
				}
				catch { }

				matchIndex = match.Index + match.Length + 1;

				return appliance;
			}
			else
				return base.parseApplianceInfo(str, out matchIndex);
		}

		/// <summary>
		/// The whole record is the appliance header. matchIndex is not needed here, because results
		/// are read as separate items.
		/// </summary>
		protected override Appliance parseAppliance(byte[] data)
		{
			if (isMultiservicer)
			{
				int matchIndex;
				string dataString = MString.BytesToString(data);
				return parseApplianceInfo(dataString, out matchIndex);
			}
			else
				return base.parseAppliance(data);
		}

		/// <summary>
		/// Writes F, the function ID, and then either the function's status (when there are no
		/// results) or a zero character. RCDt is written under the PRCD ID. Each non-empty result
		/// adds R, a zero, the unit ID, the terminated value and the status. Values starting with
		/// "---" are written as their string value, and others as the symbol plus an
		/// invariant-culture number. Index 0 of LimitResultsCollection must exist.
		/// </summary>
		protected override void appendFunctionResults(ref StringBuilder s, Function function)
		{
			s.Append("F");
			string name = function.Name.Equals("RCDt") ? "PRCD" : function.Name;
			s.Append(MString.ToAscii(FunctionProperties.GetFunctionId(name)));
			if (function.LimitResultsCollection[0].Results.Count == 0)
				s.Append(PluginHelper.GetFunctionStatus(function.Status));
			else
				s.Append(MString.ToAscii(0));

			Result result;
			StoredValue value;
			foreach (var result1 in function.LimitResultsCollection[0].Results)
			{
				result = (Result)result1;
				if (!string.IsNullOrEmpty(result.Value))
				{
					s.Append("R");
					s.Append(PluginHelper.Zero);
					if (result.Value.StartsWith("---"))
					{
						value = new StoredValue(result.Value, '-');
						s.Append(MString.ToAscii(FunctionProperties.GetUnitId(value.Unit.AsciiDisplay)));
						s.Append(MString.Terminate(value.StringValue));
					}
					else
					{
						value = new StoredValue(result.Value);
						s.Append(MString.ToAscii(FunctionProperties.GetUnitId(value.Unit.AsciiDisplay)));
						s.Append(MString.Terminate(value.Symbol + value.FloatValue.ToString(CultureInfo.InvariantCulture.NumberFormat)));
					}
					s.Append(PluginHelper.GetFunctionStatus(result.Status));
				}
			}
		}

		/// <summary>
		/// For appliances, AutotestcodeIndex is taken from the appliance's stored property before
		/// formatting, because formatAppliances uses it. If the property is absent or not a number,
		/// TryParse leaves 0. Firmware below 1.50 cannot take index 1, so the send is refused.
		/// </summary>
		protected override PluginStatus sendDataListItemWorker(DataListType type, object obj)
		{
			cancelPending = false;
			IResponseCommand sendCmd = type.SendDataListItemCmd;

			PluginStatus status = (PluginStatus)(-99);
			if (cancelPending)
				return (PluginStatus)(-1);
			try
			{
				if (type.IsTypeOf(DataListType.Appliances))
				{
					string stAutoTestCodeIndex = "";
					(obj as Appliance).AdditionalProperties.TryGetValue("AutotestcodeIndex", out stAutoTestCodeIndex);
					if (InstrumentFWVersion < 1.50 && stAutoTestCodeIndex != null && stAutoTestCodeIndex.Equals("1"))
						return (PluginStatus)(-1);
					int autoTestCodeIndex = 0;
					Int32.TryParse(stAutoTestCodeIndex, out autoTestCodeIndex);
					AutotestcodeIndex = autoTestCodeIndex;
					sendCmd.SetInputData(formatAppliances(obj as Appliance));
				}
				else
					sendCmd.SetInputData(formatDataListItem(type, obj as DataListItem));

				status = executeCommand(sendCmd);
				string ret = Encoding.ASCII.GetString(sendCmd.GetOutputData());
				// The character after the "ERR" prefix and one more character holds the error
				// code. Codes other than 1 and 2 fall through and return the command status.
				if (ret.StartsWith("ERR"))
					switch (ret[4])
					{
						case (char)1: // NACK received
							return PluginStatus.StatusInstrumentNack;
						case (char)2: // 3 NACKs received
							return PluginStatus.StatusInstrumentNoResponse;
					}
			}
			catch (NotSupportedException)
			{
				// Unsupported operations get their own status. Any other exception is reported as
				// an upload failure.
				status = (PluginStatus)(-2);
			}
			catch
			{
				status = PluginStatus.StatusUploadFailed;
			}
			return status;
		}

		/// <summary>
		/// Firmware below 1.50 uses the base format. Otherwise the record is status, double-test
		/// byte, fields passed through convertAndTerminate with the given lengths, and only the
		/// first auto-test code, so at least one auto-test is required. Additional properties and
		/// function results follow.
		/// </summary>
		protected override string formatAppliances(Appliance appliance)
		{
			if (InstrumentFWVersion < 1.50)
				return base.formatAppliances(appliance);
			StringBuilder s = new StringBuilder();
			s.Append(PluginHelper.GetApplianceStatus(appliance.Status));
			s.Append(PluginHelper.SetDoubleTestByte(appliance, AutotestcodeIndex));
			Console.WriteLine(BitConverter.ToString(BitConverter.GetBytes(s[1])));
			s.Append(convertAndTerminate(appliance.Building, 15));
			s.Append(convertAndTerminate(appliance.Location, 15));
			s.Append(convertAndTerminate(appliance.ApplianceId, 20));
			s.Append(convertAndTerminate(appliance.ApplianceName, 15));
			s.Append(convertAndTerminate(appliance.UserName));
			s.Append(MString.Terminate(Level2Plugin.DateTimeToTimeDateString(appliance.TestDate)));
			s.Append(MString.Terminate(((List<GarreBex.InstrumentPlugins.PAT.TestDefinitions.AutoTest>)appliance.AutoTests)[0].Code));
			s.Append(MString.Terminate(Level2Plugin.DateTimeToDateString(appliance.RetestDate)));
			s.Append(convertAndTerminate(appliance.RepairCode, 20));
			s.Append(convertAndTerminate(appliance.Comment, 25));
			s.Append(convertAndTerminate(appliance.Site));

			appendAdditionalProperty(s, appliance, "UniqueCode");
			s.Append(convertAndTerminate(appliance.Appliance2Id));
			s.Append(convertAndTerminate(appliance.Appliance2Name));

			appendAdditionalProperty(s, appliance, "Make");
			appendAdditionalProperty(s, appliance, "Model");
			appendAdditionalProperty(s, appliance, "SerialNumber");
			appendAdditionalProperty(s, appliance, "ShortcutNumber");

			foreach (Function func in (List<GarreBex.InstrumentPlugins.PAT.TestDefinitions.Function>)appliance.Functions)
				appendFunctionResults(ref s, func);

			// The checksum covers everything built so far and is appended. The length prefix is
			// inserted last, so it counts the checksum but not itself.
			int checksum = calculateChecksum(PluginHelper.StringToByteArray(s.ToString()));
			s.Append(MString.ConvertDecimalTo256(checksum));
			s.Insert(0, MString.ConvertDecimalTo256(s.Length));
			return s.ToString();
		}
	}
}
