using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GarreBex.InstrumentPlugins.Interfaces
{
    /// <summary>
    /// An instrument plug-in as the program uses it: what the instrument family can do, the
    /// serial connection, and the transfers of instrument data, appliances, data lists and
    /// check-box records. Operations return a <see cref="PluginStatus"/>.
    /// </summary>
    public interface IInstrumentPlugin
    {
        string Name { get; }
        Version Version { get; }
        /// <summary>Fixed id of the plug-in, kept across versions.</summary>
        Guid Guid { get; }

        bool SupportsDataUpload { get; }
        bool RestrictedDataDownload { get; }
        bool IsReadAdapterData { get; }
        bool IsTextAreBeingCut { get; set; }
        int AutotestcodeIndex { get; set; }
        StringCollection ShownApplianceProperties { get; }
        StringCollection SupportedAdditionalProperties { get; }
        DataListTypeCollection SupportedDataListTypes { get; }
        Translations Translations { get; }

        /// <summary>Serial port the instrument is on (e.g. "COM1", "/dev/ttyS0").</summary>
        string PortName { get; set; }
        /// <summary>Baud rate of the connection; 0 takes the first of AvailableBaudRates.</summary>
        int BaudRate { get; set; }
        List<int> AvailableBaudRates { get; }

        event DataItemEventHandler DataItemRead;
        event DataItemEventHandler DataItemSent;

        PluginStatus OpenCommunication();
        PluginStatus CloseCommunication();
        void CancelCommunication();
        PluginStatus EndCommand();
        PluginStatus EndDataListTransfer(DataListType type);
        PluginStatus IsInstrumentReady();

        PluginStatus ReadInstrumentData(ref InstrumentData instrumentData);
        PluginStatus ReadAdapterData(out InstrumentData adapterData);
        PluginStatus ReadApplianceCount(ref int count);
        PluginStatus ReadAppliances(Appliances appliances);
        PluginStatus ReadDataListCount(DataListType type, out int count);
        PluginStatus ReadDataList(DataList dataList);
        PluginStatus ReadCheckBoxCount(ref int count);
        PluginStatus ReadCheckBoxList(CheckBoxList checkBoxList);

        PluginStatus SendApplianceCount(int count);
        PluginStatus SendAppliance(Appliance appliance);
        PluginStatus SendDataList(DataList dataList);
        PluginStatus ClearDataList(DataListType type);
        PluginStatus SendMessage(string message);

        /// <summary>The plug-in that owns the data lists of this instrument (itself for most).</summary>
        IInstrumentPlugin GetParentPlugin();

        bool IsLicenseKeyValid(string serialNumber, string licenseKey);
        bool IsLicenseKeyValid(string serialNumber, string licenseKey, LicenseType licenseType);
    }
}
