namespace GarreBex.Util
{
    /// <summary>Registry hive that RegistryWOW6432 opens.</summary>
    public enum RegHive
    {
        HKEY_CLASSES_ROOT,
        HKEY_CURRENT_USER,
        HKEY_LOCAL_MACHINE,
        HKEY_USERS,
        HKEY_CURRENT_CONFIG
    }
}
