namespace GarreBex.InstrumentPlugins
{
    /// <summary>
    /// Outcome of a plug-in operation. Success is 0; the plug-ins also return raw negative
    /// numbers of their own (-1 cancelled by the plug-in, -2 not supported, -99 not yet run).
    /// </summary>
    public enum PluginStatus
    {
        Success = 0,
        Failure,
        MiscFailure,
        Cancelled,
        NotSupported,
        SomeDataLost,
        NoAnswer,
        NoAction,
        UnknownError,
        CommunicationError,
        NotEnoughMemory,
        DataListFull,
        BadDataEntry,
        StatusDownloadFailed,
        StatusUploadFailed,
        StatusInstrumentNack,
        StatusInstrumentNoResponse
    }
}
