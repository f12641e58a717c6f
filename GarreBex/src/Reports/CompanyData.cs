using Microsoft.Win32;

namespace GarreBex
{
    /// <summary>
    /// The testing company's name, address (one line per address line), phone and fax printed on the report cover
    /// pages. Kept for the user under HKEY_CURRENT_USER\Software\CA\CALink\CompanyData; values never set read as "".
    /// </summary>
    public class CompanyData
    {
        private const string KeyName = @"Software\CA\CALink\CompanyData";

        public CompanyData()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
            {
                Name = read(key, "Name");
                Address = read(key, "Address");
                Phone = read(key, "Phone");
                Fax = read(key, "Fax");
            }
        }

        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }

        public void Save()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
            {
                key.SetValue("Name", Name ?? "");
                key.SetValue("Address", Address ?? "");
                key.SetValue("Phone", Phone ?? "");
                key.SetValue("Fax", Fax ?? "");
            }
        }

        private static string read(RegistryKey key, string name)
        {
            return key == null ? "" : (key.GetValue(name) as string ?? "");
        }
    }
}
