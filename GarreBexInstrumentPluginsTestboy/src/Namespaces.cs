// GarreBex.InstrumentPlugins.Nlevel1.Interfaces is imported by TestboyTV465Plugin.cs, which uses no type of
// it; the namespace is declared so that the import resolves.
namespace GarreBex.InstrumentPlugins.Nlevel1.Interfaces
{
}
