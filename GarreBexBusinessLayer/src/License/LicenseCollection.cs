/*
 * Keeps a bindable list of License objects and finds them by serial number. Licences are added
 * from a single combined string, from a serial and key pair, or from a serial, key and level; a
 * pair without a level is stored as Full. Each serial lookup trims both sides before comparing and
 * returns the first match, or null.
 */
using System;
using System.ComponentModel;

using GarreBex.InstrumentPlugins; 

namespace GarreBex.BusinessLayer.License
{
    public class LicenseCollection : BindingList<License>
    {
        public void Add(string licenseSerialCombo)
        {
            base.Add(new License(licenseSerialCombo));
        }

        public void Add(string serialNumber, string licenseKey)
        {
            this.Add(serialNumber, licenseKey, InstrumentPlugins.LicenseType.Full);
        }

        public void Add(string serialNumber, string licenseKey, LicenseType licenseLevel)
        {
            base.Add(new License(serialNumber, licenseKey, licenseLevel));
        }

        /// <summary>
        /// The key comparison is exact and case-sensitive, with no trimming, unlike the serial
        /// lookups.
        /// </summary>
        public bool ContainsLicenseKey(string licenseKey)
        {
            foreach (License license in this)
            {
                if (license.LicenseKey.Equals(licenseKey))
                {
                    return true;
                }
            }

            return false; 
        }

        /// <summary>
        /// Ignores the licence level, so a serial stored at several levels returns whichever
        /// licence was added first.
        /// </summary>
        public License this[string serialNumber]
        {
            get 
            {
                foreach (License license in this)
                {
                    if (license.SerialNumber.Trim().Equals(serialNumber.Trim()))
                    {
                        return license;
                    }
                }

                return null; 
            }
        }

        public License this[string serialNumber, LicenseType licenseTypeLevel]
        {
            get 
            {
                foreach (License license in this)
                {
                    if (license.SerialNumber.Trim().Equals(serialNumber.Trim()))
                    {
                        if (license.LicenseTypeLevel.CompareTo(licenseTypeLevel) == 0)
                        {
                            return license;
                        }
                    }
                }

                return null; 
            }
        }

        /// <summary>
        /// Counts every licence whose trimmed serial matches; " A1" and "A1 " both count for "A1",
        /// giving 2.
        /// </summary>
        public int getNumberOfSameSerial(string serialNumber)
        {
            int count = 0;
            foreach (License license in this)
            {
                if (license.SerialNumber.Trim().Equals(serialNumber.Trim()))
                {
                    count++;
                }
            }

            return count;
        }
    }
}
