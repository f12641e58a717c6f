using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces;
using GarreBex.Util;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions
{
    /// <summary>
    /// Base of the binary (PAT) instrument family: Level1 - Level4 and the CA6155 plug-ins.
    /// Protocol (commands are plain ASCII without terminator, followed by their data if any):
    /// "MWH" identity, "MRD" ready, "MEX" end; per data list (see DataListType) "M?C" count,
    /// "M?R" next item, "MRR" the same item again, "M?N"+"\x02"+count (two bytes) announce the
    /// number of items to be sent, "M?S"+record send an item (the record begins with its two-byte
    /// length). Every reply is framed: "SRE", the record length
    /// as two bytes high byte first, then the record (empty for a plain acknowledgement); a
    /// refused send is answered "ERR", a separator and the error code (1 NACK, 2 no response).
    /// Records are fields ended by NUL; appliance records end with a two-byte checksum,
    /// 0xFFFF minus the sum of the record's bytes, kept to 16 bits.
    /// The function names, units, quantities and auto-test code tables come from the
    /// resources Data/FunctionProperties.xml and Data/TestCodes.xml of this assembly.
    /// </summary>
    public abstract class PATPlugin : InstrumentPlugin
    {
        private static readonly object dataLock = new object();
        private static FunctionProperties functionProperties;
        private static TestCodes testCodeData;

        private AutoTestDefinition autoTestDefinition;

        /// <summary>Zero-based test-code positions of earth bond limits (the Multiplier follows each).</summary>
        protected List<int> earthBondIndexes = new List<int>();
        /// <summary>How often an item that failed is read again with the repeat command.</summary>
        protected int maxRepeat = 3;

        /// <summary>Test-code tables that hold the RCD break-time limits per multiplicator.</summary>
        protected static class RcdtProduct
        {
            public const int T33 = 33;
        }

        protected PATPlugin()
        {
            AvailableBaudRates.Add(115200);
            getInstrumentDataCmd = new RequestCommand("MWH", new ResponseReceiver(5, "SRE", 3), 4000);
            isInstrumentReadyCmd = new RequestCommand("MRD", new ResponseReceiver(5, "SRE", 3), 2000);
            endCommunicationCmd = new RequestCommand("MEX", new ResponseReceiver(5, "SRE", 3), 500);
            // Every instrument of the family keeps appliances; a plug-in registering its own list replaces this one.
            supportedDataListTypes.Add(new DataListType(DataListType.Appliances));
            initTranslations();
        }

        #region Data

        /// <summary>Function, parameter, unit and quantity definitions of the PAT instruments.</summary>
        public FunctionProperties FunctionProperties
        {
            get
            {
                lock (dataLock)
                {
                    if (functionProperties == null)
                        functionProperties = (FunctionProperties)loadData(typeof(FunctionProperties), "FunctionProperties.xml");
                    return functionProperties;
                }
            }
        }

        /// <summary>The auto-test code tables.</summary>
        public TestCodes TestCodeData
        {
            get
            {
                lock (dataLock)
                {
                    if (testCodeData == null)
                        testCodeData = (TestCodes)loadData(typeof(TestCodes), "TestCodes.xml");
                    return testCodeData;
                }
            }
        }

        /// <summary>The auto-test definition of the code set AutotestcodeIndex selects.</summary>
        public IAutoTestDefinition AutoTestDefinition
        {
            get
            {
                if (autoTestDefinition == null || autoTestDefinition.AutotestcodeIndex != AutotestcodeIndex)
                    autoTestDefinition = new AutoTestDefinition(FunctionProperties, TestCodeData, earthBondIndexes, AutotestcodeIndex);
                return autoTestDefinition;
            }
        }

        /// <summary>Firmware version of the instrument last identified ("1.57-UK" gives 1.57); 0 before.</summary>
        public double InstrumentFWVersion { get; protected set; }

        private static object loadData(Type type, string file)
        {
            string resource = string.Format("{0}.Data.{1}", typeof(FunctionProperties).Namespace, file);
            using (Stream stream = typeof(PATPlugin).Assembly.GetManifestResourceStream(resource))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }

        private void initTranslations()
        {
            foreach (FunctionType functionType in FunctionProperties.FunctionTypes)
            {
                Translation translation = new Translation(functionType.Name);
                foreach (FunctionTypeCaption caption in functionType.Caption)
                    translation.Add(caption.language, caption.Value);
                Translations.Add(translation);
            }
            foreach (ParameterType parameterType in FunctionProperties.ParameterTypes)
            {
                Translation translation = new Translation(parameterType.Name);
                foreach (ParameterTypeCaption caption in parameterType.Caption)
                    translation.Add(caption.language, caption.Value);
                Translations.Add(translation);
            }
        }

        /// <summary>Unit text of the unit code in the group; "" for an unknown code.</summary>
        protected static string GetUnit(FunctionProperties properties, Match match, string groupName)
        {
            int id = match.GetGroupInt(groupName);
            Unit unit = properties.Units.Find(u => u.Id == id);
            return unit == null ? string.Empty : unit.Value;
        }

        /// <summary>Quantity name of the quantity code in the group; "" for an unknown code.</summary>
        protected static string GetQuantity(FunctionProperties properties, Match match, string groupName)
        {
            int id = match.GetGroupInt(groupName);
            Quantity quantity = properties.Quantities.Find(q => q.Id == id);
            return quantity == null ? string.Empty : quantity.Value;
        }

        #endregion

        #region Instrument data

        public override PluginStatus ReadInstrumentData(out InstrumentData instrumentData)
        {
            PluginStatus status = base.ReadInstrumentData(out instrumentData);
            setFirmwareVersion(instrumentData);
            return status;
        }

        public override PluginStatus ReadInstrumentData(string instrumentDataString, out InstrumentData instrumentData)
        {
            PluginStatus status = base.ReadInstrumentData(instrumentDataString, out instrumentData);
            setFirmwareVersion(instrumentData);
            return status;
        }

        /// <summary>
        /// The identity reply ("MWH"): a two-character code, then Name, MI, Version, Serial, firm data, print header,
        /// each ended by NUL, and the last calibration date (Level4 adds Type after Version). Null when it is not so.
        /// </summary>
        public override InstrumentData parseInstrumentData(object data)
        {
            Match match = Manager.InstrumentPlugins.MCommunication.GetMatch(data, new Regex(
                @"(?<Code>.{2})(?<Name>[^\0]*)\0(?<MI>[^\0]*)\0(?<Version>[^\0]*)\0(?<Serial>[^\0]*)\0(?<FirmData>[^\0]*)\0[^\0]*\0(?<LastCalibration>[^\0]*)"));
            if (!match.Success)
                return null;
            try
            {
                return new InstrumentData
                {
                    Code = match.GetGroupText("Code"),
                    Name = match.GetGroupText("Name"),
                    MI = match.GetGroupText("MI"),
                    Company = match.GetGroupText("FirmData"),
                    Version = match.GetGroupText("Version"),
                    Serial = match.GetGroupText("Serial"),
                    LastCalibration = match.GetGroupDate("LastCalibration")
                };
            }
            catch
            {
                return null;
            }
        }

        private void setFirmwareVersion(InstrumentData instrumentData)
        {
            if (instrumentData == null || instrumentData.Version == null)
                return;
            Match match = Regex.Match(instrumentData.Version, @"\d+(\.\d+)?");
            if (match.Success)
                InstrumentFWVersion = double.Parse(match.Value, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Reading

        public override PluginStatus ReadAppliances(Appliances appliances)
        {
            DataListType type = supportedDataListTypes[DataListType.Appliances];
            return type == null ? PluginStatus.NotSupported : readDataListWorker(type, appliances);
        }

        public override PluginStatus ReadDataList(DataList dataList)
        {
            DataListType type = supportedDataListTypes[dataList.DataListType];
            return type == null ? PluginStatus.NotSupported : readDataListWorker(type, dataList);
        }

        /// <summary>
        /// Reads the count, then each item with the read command; an item that does not come or
        /// cannot be parsed is read again with the repeat command, up to maxRepeat times. Each item
        /// is reported through DataItemRead and the items read are added to the list.
        /// </summary>
        protected virtual PluginStatus readDataListWorker(DataListType type, IList list)
        {
            cancelPending = false;
            int count = 0;
            PluginStatus status = ReadDataListCount(type, ref count);
            if (status != PluginStatus.Success)
                return status;

            PluginStatus result = PluginStatus.Success;
            for (int i = 1; i <= count; i++)
            {
                object item = null;
                ICommand cmd = type.ReadDataListItemCmd;
                for (int attempt = 0; item == null && attempt <= maxRepeat; attempt++)
                {
                    if (cancelPending)
                        return PluginStatus.Cancelled;
                    if (attempt > 0)
                    {
                        if (type.ReadDataListItemRepeatCmd == null)
                            break;
                        cmd = type.ReadDataListItemRepeatCmd;
                    }
                    if (executeCommand(cmd) != PluginStatus.Success)
                        continue;
                    try
                    {
                        if (type.IsTypeOf(DataListType.Appliances))
                            item = parseAppliance(cmd.GetOutputData());
                        else
                            item = parseDataListItem(cmd.GetOutputData());
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorException("Data item parsing failed.", ex);
                    }
                }
                if (item == null)
                    result = PluginStatus.SomeDataLost;
                else
                    list.Add(item);
                OnDataItemRead(i, count, item, item != null);
            }
            return result;
        }

        /// <summary>An appliance record (without frame) to an appliance.</summary>
        protected abstract Appliance parseAppliance(byte[] data);

        /// <summary>A list item record: name, NUL, and for lists with values the value, NUL.</summary>
        protected virtual object parseDataListItem(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            string[] fields = convertInstr2PC(MString.BytesToString(data)).Split('\0');
            return new DataListItem(fields[0], fields.Length > 2 || (fields.Length == 2 && fields[1].Length > 0) ? fields[1] : null);
        }

        protected abstract void parseCheckBoxResults(string str, CheckBoxListItems cbListItem, int version);

        /// <summary>A date field as the instrument writes it (dd/MM/yyyy, dd.MM.yyyy...); null when it is none.</summary>
        protected virtual DateTime? fixRetestDate(string dateString)
        {
            DateTime date;
            string[] formats = { "dd/MM/yyyy", "dd.MM.yyyy", "dd-MM-yyyy", "HH:mm dd.MM.yyyy" };
            if (DateTime.TryParseExact((dateString ?? string.Empty).Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return null;
        }

        /// <summary>Instrument characters to PC characters; none are changed here.</summary>
        protected virtual string convertInstr2PC(string s)
        {
            return s;
        }

        /// <summary>PC characters to instrument characters; none are changed here.</summary>
        protected virtual string convertPC2Instr2(string s)
        {
            return s;
        }

        #endregion

        #region Sending

        protected abstract string formatDataItemCount(int count);
        protected abstract string formatAppliances(Appliance appliance);
        protected abstract string formatDataListItem(DataListType type, DataListItem item);

        public override PluginStatus SendApplianceCount(int count)
        {
            DataListType type = supportedDataListTypes[DataListType.Appliances];
            return type == null ? PluginStatus.NotSupported : sendItemCount(type, count);
        }

        public override PluginStatus SendAppliance(Appliance appliance)
        {
            DataListType type = supportedDataListTypes[DataListType.Appliances];
            return type == null ? PluginStatus.NotSupported : sendDataListItemWorker(type, appliance);
        }

        /// <summary>Announces the number of items, then sends each; progress goes through DataItemSent.</summary>
        public override PluginStatus SendDataList(DataList dataList)
        {
            DataListType type = supportedDataListTypes[dataList.DataListType];
            if (type == null)
                return PluginStatus.NotSupported;
            PluginStatus status = sendItemCount(type, dataList.Count);
            if (status != PluginStatus.Success)
                return status;
            PluginStatus result = PluginStatus.Success;
            for (int i = 0; i < dataList.Count; i++)
            {
                if (cancelPending)
                    return PluginStatus.Cancelled;
                PluginStatus itemStatus = sendDataListItemWorker(type, dataList[i]);
                if (itemStatus != PluginStatus.Success)
                    result = PluginStatus.SomeDataLost;
                OnDataItemSent(i + 1, dataList.Count, itemStatus == PluginStatus.Success);
            }
            return result;
        }

        /// <summary>
        /// "M?N" (the list's count command "M?C" with N for number) followed by formatDataItemCount's record.
        /// </summary>
        protected PluginStatus sendItemCount(DataListType type, int count)
        {
            RequestCommand countCmd = type.ReadDataListCountCmd as RequestCommand;
            if (countCmd == null)
                return PluginStatus.NotSupported;
            try
            {
                RequestCommand cmd = new RequestCommand(countCmd.Command.Substring(0, 2) + "N", countCmd.Receiver, countCmd.ResponseTimeout);
                cmd.SetInputData(formatDataItemCount(count));
                PluginStatus status = executeCommand(cmd);
                return status == PluginStatus.Success ? getSendStatus(cmd.GetOutputData()) : status;
            }
            catch (NotSupportedException)
            {
                return PluginStatus.NotSupported;
            }
        }

        /// <summary>Sends one appliance or list item with the list's send command and reads the answer.</summary>
        protected virtual PluginStatus sendDataListItemWorker(DataListType type, object obj)
        {
            IResponseCommand cmd = type.SendDataListItemCmd;
            if (cmd == null)
                return PluginStatus.NotSupported;
            try
            {
                if (type.IsTypeOf(DataListType.Appliances))
                    cmd.SetInputData(formatAppliances(obj as Appliance));
                else
                    cmd.SetInputData(formatDataListItem(type, obj as DataListItem));
                PluginStatus status = executeCommand(cmd);
                return status == PluginStatus.Success ? getSendStatus(cmd.GetOutputData()) : status;
            }
            catch (NotSupportedException)
            {
                return PluginStatus.NotSupported;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Sending a data item failed.", ex);
                return PluginStatus.StatusUploadFailed;
            }
        }

        /// <summary>Success for an acknowledgement, the error of an "ERR" answer otherwise.</summary>
        private static PluginStatus getSendStatus(byte[] reply)
        {
            string text = Encoding.ASCII.GetString(reply);
            if (!text.StartsWith("ERR"))
                return PluginStatus.Success;
            if (text.Length > 4 && text[4] == (char)1)
                return PluginStatus.StatusInstrumentNack;
            if (text.Length > 4 && text[4] == (char)2)
                return PluginStatus.StatusInstrumentNoResponse;
            return PluginStatus.StatusUploadFailed;
        }

        #endregion
    }
}
