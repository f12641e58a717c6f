using Microsoft.Win32;

namespace GarreBex.Util
{
    /// <summary>Registry hive that RegistryWOW6432 reads from.</summary>
    public enum RegHive
    {
        HKEY_LOCAL_MACHINE = RegistryHive.LocalMachine
    }
}
