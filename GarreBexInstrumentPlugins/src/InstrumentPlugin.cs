using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO.Ports;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Util;
using NLog;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// Base of every instrument plug-in: what it tells the program about itself, and the serial
    /// transport. A command is written to the port (after the input buffer is emptied); the
    /// reply is read with timeouts - SerialPort.DataReceived is never relied on, Mono does not
    /// raise it - until the command's receiver finds it complete and no more bytes follow for
    /// a short while. Port settings: 8 data bits, no parity, one stop bit, no handshake, the
    /// baud rate set (or the first of AvailableBaudRates).
    /// The list transfers of each instrument family are written in the family's base class;
    /// here they answer NotSupported.
    /// </summary>
    public abstract class InstrumentPlugin : IInstrumentPlugin
    {
        /// <summary>Time without new bytes after which a reply found complete is taken as ended, ms.</summary>
        private const int quietTime = 50;

        protected Logger logger = LogManager.GetCurrentClassLogger();
        protected SerialPort serialPort = new SerialPort();
        /// <summary>Commands the base sends for EndCommand, ReadInstrumentData and IsInstrumentReady.</summary>
        protected ICommand endCommunicationCmd;
        protected ICommand getInstrumentDataCmd;
        protected ICommand isInstrumentReadyCmd;
        /// <summary>Set by CancelCommunication; a running command then ends with Cancelled.</summary>
        protected bool cancelPending;
        protected DataListTypeCollection supportedDataListTypes = new DataListTypeCollection();

        private StringCollection shownApplianceProperties = new StringCollection();
        private StringCollection supportedAdditionalProperties = new StringCollection();
        private List<int> availableBaudRates = new List<int>();
        private Translations translations = new Translations();

        protected InstrumentPlugin()
        {
            ResponseTimeout = 10000;
        }

        public event DataItemEventHandler DataItemRead;
        public event DataItemEventHandler DataItemSent;

        #region Properties

        public string Name { get; protected set; }
        public Version Version { get; protected set; }
        public abstract Guid Guid { get; }
        public bool SupportsDataUpload { get; protected set; }
        /// <summary>Download needs at least a Lite licence.</summary>
        public bool RestrictedDataDownload { get; protected set; }
        public bool IsReadAdapterData { get; protected set; }
        /// <summary>Set when texts had to be cut to fit the instrument during an upload.</summary>
        public bool IsTextAreBeingCut { get; set; }
        public string FirmwareMaker { get; protected set; }
        public int AutotestcodeIndex { get; set; }
        /// <summary>Reply timeout of commands that set none, ms.</summary>
        public int ResponseTimeout { get; set; }
        public string PortName { get; set; }
        public int BaudRate { get; set; }

        public StringCollection ShownApplianceProperties
        {
            get { return shownApplianceProperties; }
            protected set { shownApplianceProperties = value; }
        }

        public StringCollection SupportedAdditionalProperties
        {
            get { return supportedAdditionalProperties; }
            protected set { supportedAdditionalProperties = value; }
        }

        public List<int> AvailableBaudRates
        {
            get { return availableBaudRates; }
            protected set { availableBaudRates = value; }
        }

        public Translations Translations
        {
            get { return translations; }
            protected set { translations = value; }
        }

        public DataListTypeCollection SupportedDataListTypes
        {
            get { return supportedDataListTypes; }
        }

        #endregion

        #region Communication

        public virtual PluginStatus OpenCommunication()
        {
            cancelPending = false;
            return openPort();
        }

        public virtual PluginStatus CloseCommunication()
        {
            try
            {
                if (serialPort.IsOpen)
                    serialPort.Close();
                return PluginStatus.Success;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Closing the serial port failed.", ex);
                return PluginStatus.CommunicationError;
            }
        }

        public virtual void CancelCommunication()
        {
            cancelPending = true;
        }

        public virtual PluginStatus EndCommand()
        {
            return executeCommand(endCommunicationCmd);
        }

        public virtual PluginStatus EndDataListTransfer(DataListType type)
        {
            return executeCommand(endCommunicationCmd);
        }

        /// <summary>Asks the instrument whether it is ready; a plug-in without such a command takes it as ready.</summary>
        public virtual PluginStatus IsInstrumentReady()
        {
            if (isInstrumentReadyCmd == null)
                return PluginStatus.Success;
            return executeCommand(isInstrumentReadyCmd);
        }

        private PluginStatus openPort()
        {
            try
            {
                if (serialPort.IsOpen)
                    return PluginStatus.Success;
                if (string.IsNullOrEmpty(PortName))
                    return PluginStatus.CommunicationError;
                serialPort.PortName = PortName;
                serialPort.BaudRate = BaudRate > 0 ? BaudRate : (availableBaudRates.Count > 0 ? availableBaudRates[0] : 9600);
                serialPort.DataBits = 8;
                serialPort.Parity = Parity.None;
                serialPort.StopBits = StopBits.One;
                serialPort.Handshake = Handshake.None;
                serialPort.ReadTimeout = quietTime;
                serialPort.WriteTimeout = 5000;
                serialPort.Open();
                return PluginStatus.Success;
            }
            catch (Exception ex)
            {
                logger.ErrorException(string.Format("Opening serial port {0} failed.", PortName), ex);
                return PluginStatus.CommunicationError;
            }
        }

        protected PluginStatus executeCommand(ICommand cmd)
        {
            return executeCommand(cmd, 0);
        }

        /// <summary>
        /// Sends the command (with the item index for indexed reads, see ICommand.GetRequestData)
        /// and reads its reply. A closed port is opened again first. NoAnswer when nothing came
        /// back in time, CommunicationError for an incomplete reply or a port failure.
        /// </summary>
        protected PluginStatus executeCommand(ICommand cmd, int itemIndex)
        {
            if (cmd == null)
                return PluginStatus.NotSupported;
            PluginStatus status = openPort();
            if (status != PluginStatus.Success)
                return status;

            try
            {
                try
                {
                    serialPort.DiscardInBuffer();
                }
                catch (Exception)
                {
                    // some ports cannot flush; stale bytes are then left to the receiver
                }
                byte[] request = cmd.GetRequestData(itemIndex);
                logger.Trace("Sending {0} bytes: {1}", request.Length, cmd);
                serialPort.Write(request, 0, request.Length);
                if (cmd.Receiver == null)
                {
                    cmd.SetOutputData(new byte[0]);
                    return PluginStatus.Success;
                }

                int timeout = cmd.ResponseTimeout > 0 ? cmd.ResponseTimeout : ResponseTimeout;
                List<byte> received = new List<byte>();
                byte[] buffer = new byte[4096];
                Stopwatch watch = Stopwatch.StartNew();
                bool complete = false;
                while (!complete)
                {
                    if (cancelPending)
                        return PluginStatus.Cancelled;
                    if (watch.ElapsedMilliseconds > timeout)
                    {
                        logger.Trace("Reply to {0} timed out after {1} bytes.", cmd, received.Count);
                        return received.Count == 0 ? PluginStatus.NoAnswer : PluginStatus.CommunicationError;
                    }
                    int count = readChunk(buffer);
                    if (count > 0)
                    {
                        received.AddRange(new ArraySegment<byte>(buffer, 0, count));
                        complete = cmd.Receiver.IsComplete(received);
                    }
                }
                int more;
                while ((more = readChunk(buffer)) > 0 && watch.ElapsedMilliseconds <= timeout)
                    received.AddRange(new ArraySegment<byte>(buffer, 0, more));

                cmd.SetOutputData(cmd.Receiver.GetResponse(received));
                return PluginStatus.Success;
            }
            catch (Exception ex)
            {
                logger.ErrorException(string.Format("Command {0} failed.", cmd), ex);
                return PluginStatus.CommunicationError;
            }
        }

        /// <summary>Bytes that arrive within the read timeout; 0 when none came.</summary>
        private int readChunk(byte[] buffer)
        {
            try
            {
                return serialPort.Read(buffer, 0, buffer.Length);
            }
            catch (TimeoutException)
            {
                return 0;
            }
        }

        #endregion

        #region Events

        /// <summary>Reports an item read that is to be stored.</summary>
        protected void OnDataItemRead(int number, int count, object item, bool success)
        {
            DataItemEventHandler handler = DataItemRead;
            if (handler != null)
                handler(this, new DataItemEventArgs(number, count, success) { DataItem = item, PrepareForStore = true });
        }

        /// <summary>Reports progress without an item (e.g. a result record that belongs to an appliance).</summary>
        protected void OnDataItemRead(bool prepareForStore, int number, int count, bool success)
        {
            DataItemEventHandler handler = DataItemRead;
            if (handler != null)
                handler(this, new DataItemEventArgs(number, count, success) { PrepareForStore = prepareForStore });
        }

        protected void OnDataItemSent(int number, int count, bool success)
        {
            DataItemEventHandler handler = DataItemSent;
            if (handler != null)
                handler(this, new DataItemEventArgs(number, count, success));
        }

        #endregion

        #region Instrument data

        /// <summary>Reads the instrument's identity with getInstrumentDataCmd, parses and corrects it.</summary>
        public virtual PluginStatus ReadInstrumentData(out InstrumentData instrumentData)
        {
            instrumentData = null;
            if (getInstrumentDataCmd == null)
                return PluginStatus.NotSupported;
            PluginStatus status = executeCommand(getInstrumentDataCmd);
            if (status != PluginStatus.Success)
                return status;
            try
            {
                instrumentData = parseInstrumentData(getInstrumentDataCmd.GetOutputData());
                if (instrumentData != null)
                    correctInstrumentData(ref instrumentData);
                else
                    status = PluginStatus.SomeDataLost;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Instrument data parsing failed.", ex);
                instrumentData = null;
                status = PluginStatus.SomeDataLost;
            }
            return status;
        }

        PluginStatus IInstrumentPlugin.ReadInstrumentData(ref InstrumentData instrumentData)
        {
            return ReadInstrumentData(out instrumentData);
        }

        /// <summary>Parses instrument data given as text (e.g. from a file).</summary>
        public virtual PluginStatus ReadInstrumentData(string instrumentDataString, out InstrumentData instrumentData)
        {
            instrumentData = null;
            try
            {
                instrumentData = parseExecutedInstrumentData(instrumentDataString);
            }
            catch (Exception ex)
            {
                logger.ErrorException("Instrument data parsing failed.", ex);
            }
            return instrumentData == null ? PluginStatus.SomeDataLost : PluginStatus.Success;
        }

        /// <summary>Instrument data from a reply (text or bytes); null when the family has no format here.</summary>
        public virtual InstrumentData parseInstrumentData(object data)
        {
            return null;
        }

        public virtual InstrumentData parseExecutedInstrumentData(string data)
        {
            return parseInstrumentData(data);
        }

        /// <summary>Adjusts what the instrument reported (e.g. the variant in the name).</summary>
        public virtual void correctInstrumentData(ref InstrumentData instrumentData)
        {
        }

        public virtual PluginStatus ReadAdapterData(out InstrumentData adapterData)
        {
            adapterData = null;
            return PluginStatus.NotSupported;
        }

        /// <summary>An appliance from its text form (e.g. a record of a file); null when the family has none.</summary>
        public virtual Appliance parseAppliance(string data)
        {
            return null;
        }

        #endregion

        #region Data lists

        /// <summary>
        /// Number of items of a list: the fixed auto-test code count when set, otherwise the reply to
        /// the registered type's count command, read by parseItemCount.
        /// </summary>
        public virtual PluginStatus ReadDataListCount(DataListType type, ref int count)
        {
            DataListType registered = supportedDataListTypes[type];
            if (registered == null)
                return PluginStatus.NotSupported;
            if (registered.AutoTestCodeCount != 0)
            {
                count = registered.AutoTestCodeCount;
                return PluginStatus.Success;
            }
            ICommand cmd = registered.ReadDataListCountCmd;
            PluginStatus status = executeCommand(cmd);
            if (status == PluginStatus.Success)
            {
                try
                {
                    count = parseItemCount(cmd.GetOutputData());
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Data list count parsing failed.", ex);
                    status = PluginStatus.SomeDataLost;
                }
            }
            return status;
        }

        PluginStatus IInstrumentPlugin.ReadDataListCount(DataListType type, out int count)
        {
            count = 0;
            return ReadDataListCount(type, ref count);
        }

        /// <summary>A count reply: the record's bytes as a big-endian base-256 number.</summary>
        protected virtual int parseItemCount(byte[] data)
        {
            int? count = MString.Convert256ToDecimal(data, 0);
            if (!count.HasValue)
                throw new FormatException("Empty count reply.");
            return count.Value;
        }

        public virtual PluginStatus ReadApplianceCount(ref int count)
        {
            return ReadDataListCount(DataListType.Appliances, ref count);
        }

        public virtual PluginStatus ReadCheckBoxCount(ref int count)
        {
            return ReadDataListCount(NewDataListType.CheckBoxes, ref count);
        }

        public virtual PluginStatus ReadAppliances(Appliances appliances)
        {
            return PluginStatus.NotSupported;
        }

        public virtual PluginStatus ReadDataList(DataList dataList)
        {
            return PluginStatus.NotSupported;
        }

        public virtual PluginStatus ReadCheckBoxList(CheckBoxList checkBoxList)
        {
            return PluginStatus.NotSupported;
        }

        public virtual PluginStatus SendApplianceCount(int count)
        {
            return PluginStatus.NotSupported;
        }

        public virtual PluginStatus SendAppliance(Appliance appliance)
        {
            return PluginStatus.NotSupported;
        }

        public virtual PluginStatus SendDataList(DataList dataList)
        {
            return PluginStatus.NotSupported;
        }

        public virtual PluginStatus ClearDataList(DataListType type)
        {
            return PluginStatus.NotSupported;
        }

        public virtual PluginStatus SendMessage(string message)
        {
            return PluginStatus.NotSupported;
        }

        #endregion

        public virtual IInstrumentPlugin GetParentPlugin()
        {
            return this;
        }

        #region Licence

        /// <summary>No licence key scheme exists: every key is refused.</summary>
        public bool IsLicenseKeyValid(string serialNumber, string licenseKey)
        {
            return false;
        }

        /// <summary>No licence key scheme exists: every key is refused, at every level.</summary>
        public bool IsLicenseKeyValid(string serialNumber, string licenseKey, LicenseType licenseType)
        {
            return false;
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
