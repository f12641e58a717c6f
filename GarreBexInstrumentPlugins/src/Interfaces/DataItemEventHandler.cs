/*
 * Signature of the plug-ins' DataItemRead and DataItemSent progress events.
 */
namespace GarreBex.InstrumentPlugins.Interfaces
{
    public delegate void DataItemEventHandler(object sender, GarreBex.InstrumentPlugins.DataItemEventArgs args);
}
