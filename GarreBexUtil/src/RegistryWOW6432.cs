using Microsoft.Win32;

namespace GarreBex.Util
{
    /// <summary>
    /// Reads registry values from a chosen view: the 32-bit view (Software\Wow6432Node on a 64-bit Windows) or
    /// the 64-bit view, whatever the bitness of the running process.
    /// </summary>
    public static class RegistryWOW6432
    {
        /// <summary>The value as a string from the 32-bit view, or null when the key or value is missing.</summary>
        public static string GetRegKey32(RegHive hive, string keyPath, string valueName)
        {
            return getRegKey(hive, keyPath, valueName, RegistryView.Registry32);
        }

        /// <summary>The value as a string from the 64-bit view, or null when the key or value is missing.</summary>
        public static string GetRegKey64(RegHive hive, string keyPath, string valueName)
        {
            return getRegKey(hive, keyPath, valueName, RegistryView.Registry64);
        }

        private static string getRegKey(RegHive hive, string keyPath, string valueName, RegistryView view)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey((RegistryHive)hive, view))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
            {
                object value = key == null ? null : key.GetValue(valueName);
                return value == null ? null : value.ToString();
            }
        }
    }
}
