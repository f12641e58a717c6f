using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins; 
using GarreBex.InstrumentPlugins.Interfaces; 
using GarreBex.BusinessLayer.Utility;

namespace GarreBex.BusinessLayer.License
{
    public static class LicenseValidator
    {
        // hold a collection of all the current licenses used on the computer.
        static LicenseCollection licenseCollection;

        // we can hold a collection of all instruments that are licensed.
        static List<int> licensedInstrumentCollection; 

        static internal bool IsApplianceLicensed(BrowserDataSet.AppliancesRow appliance)
        {
            // An appliance with no PAT id is never licensed. The same holds before any licence
            // list has been built.
            if (appliance == null || licensedInstrumentCollection == null) return false; 

            return (!appliance.IsPATIdNull()) && licensedInstrumentCollection.Contains(appliance.PATId);
        }


        static public void SetLicenses(StringCollection licences)
        {
            // Replaces all existing entries with the supplied strings, each parsed by License's
            // single-string constructor. An empty collection leaves the licensed instrument list
            // as it was.
            licenseCollection = new LicenseCollection();

            foreach (string license in licences)
            {
                licenseCollection.Add(license);
            }

            // update the licensed instrument collecion
            createLicensedInstrumentCollection();

            return;
        }

        static public bool IsLicenseKeyValid(string serialNumber, string licenseKey)
        {
            // Any plugin accepting the key at its default level is enough; the first acceptance
            // ends the search.
            foreach (IInstrumentPlugin instrumentPlugin in InstrumentPluginManager.Plugins)
            {
                if (instrumentPlugin.IsLicenseKeyValid(serialNumber, licenseKey))
                {
                    return true;
                }
            }

            return false;
        }

        static public bool IsLicenseKeyValid(string serialNumber, string licenseKey, out LicenseType licenseType)
        {
            foreach (IInstrumentPlugin instrumentPlugin in InstrumentPluginManager.Plugins)
            {
                if (instrumentPlugin.IsLicenseKeyValid(serialNumber, licenseKey))
                {
                    // The Full check runs before the Lite check on each plugin, so a key valid at
                    // both levels reports Full.
                    licenseType = LicenseType.Full;  
                    return true;
                }

                if (instrumentPlugin.IsLicenseKeyValid(serialNumber, licenseKey, LicenseType.Lite))
                {
                    licenseType = LicenseType.Lite;
                    return true;
                }
            }

            // The out parameter must be assigned on every path; Full here has no meaning when
            // false is returned.
            licenseType = LicenseType.Full; 
            return false;
        }

        public static bool IsInstrumentLicensed(string serialNumber)
        {
            // The rebuild only refreshes the appliance list. The answer itself comes from stored
            // entries, and a Demo entry counts as licensed without checking its key against any
            // plugin.
            createLicensedInstrumentCollection();    
            
            // A null licence collection makes this throw, so SetLicenses must have been called
            // first.
            return (licenseCollection[serialNumber, LicenseType.Demo] != null) ||
                    (licenseCollection[serialNumber, LicenseType.Full] != null); //Used for Full
        }

        public static bool IsInstrumentAtLeastLiteLicensed(string serialNumber)
        {
            createLiteLicensedInstrumentCollection();

            return (licenseCollection[serialNumber] != null); //If not null then it is at least lite licensed, so has a header
        }

        //Determine if it contains any Licensed appliances
        public static bool ContainsLicensedAppliance(ApplianceRowCollection appliances)
        {
            return appliances.Find(delegate(BrowserDataSet.AppliancesRow row)
                                   {
                                       return row.IsLicensed;
                                   }) != null;
        }

        //Create a new collection with only the Licensed appliances.
        public static ApplianceRowCollection GetLicensedAppliances(ApplianceRowCollection appliances)
        {
            return new ApplianceRowCollection(appliances.FindAll(delegate(BrowserDataSet.AppliancesRow row)
                                                                 {
                                                                     return row.IsLicensed;
                                                                 }));
        }

        private static void createLicensedInstrumentCollection()
        {
            // this is generally called with a null or 0 count licenseCollection so we can't be sure the user
            // hasn't modified it...unfortunatly we might throw away a valid instrument count but it's better than
            // possibly using an invalid count. 
            if (licenseCollection == null || licenseCollection.Count == 0) return; 

            // clear the licensed instrument collecion
            licensedInstrumentCollection = new List<int>(); 
            
            BrowserDataSetTableAdapters.PATSTA tablePat = new BrowserDataSetTableAdapters.PATSTA();
            BrowserDataSet.PATSDataTable patDataTable = tablePat.GetData();

            foreach (BrowserDataSet.PATSRow patRow in patDataTable)
            {
                IInstrumentPlugin plugin = InstrumentPluginManager.GetPlugin(patRow.Name); 
                // Only Full entries are considered, and each is checked by the plugin named on the
                // instrument row. Instruments with no matching plugin are left out.
                License license = licenseCollection[patRow.SerialNumber, LicenseType.Full];
                  
                if (license != null && plugin != null)
                {
                    if (plugin.IsLicenseKeyValid(license.SerialNumber, license.LicenseKey))
                    {
                        licensedInstrumentCollection.Add(patRow.PATId); 
                    }
                }
            }
        }

        private static void createLiteLicensedInstrumentCollection()
        {
            // this is generally called with a null or 0 count licenseCollection so we can't be sure the user
            // hasn't modified it...unfortunatly we might throw away a valid instrument count but it's better than
            // possibly using an invalid count. 
            if (licenseCollection == null || licenseCollection.Count == 0) return; 

            // clear the licensed instrument collecion
            licensedInstrumentCollection = new List<int>(); 
            
            BrowserDataSetTableAdapters.PATSTA tablePat = new BrowserDataSetTableAdapters.PATSTA();
            BrowserDataSet.PATSDataTable patDataTable = tablePat.GetData();

            foreach (BrowserDataSet.PATSRow patRow in patDataTable)
            {
                IInstrumentPlugin plugin = InstrumentPluginManager.GetPlugin(patRow.Name); 
                // Looks up by serial only, so the first entry for that serial is checked, whatever
                // its level.
                License license = licenseCollection[patRow.SerialNumber]; //This method checks for Records, not LicenseLevel
                  
                if (license != null && plugin != null)
                {
                    //This performs a check to see of the License is valid for Any Type of License
                    if (plugin.IsLicenseKeyValid(license.SerialNumber, license.LicenseKey) | 
                        plugin.IsLicenseKeyValid(license.SerialNumber, license.LicenseKey, license.LicenseTypeLevel))
                    {
                        licensedInstrumentCollection.Add(patRow.PATId); 
                    }
                }
            }
        }
    }
}
