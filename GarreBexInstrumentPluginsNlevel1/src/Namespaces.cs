// GarreBex.InstrumentPlugins.PATLinkPRO is imported by NLevel1PlugIn.cs, which uses no type of it; the
// namespace is declared so that the import resolves.
namespace GarreBex.InstrumentPlugins.PATLinkPRO
{
}
