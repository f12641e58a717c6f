using GarreBex.BusinessLayer.Properties;

namespace GarreBex
{
    /// <summary>
    /// Names that differ between the editions of the program; the build defines CA, so the CA names are used.
    /// </summary>
    public static class VersionDependencies
    {
        public static string getAppName()
        {
#if CA
            return Configuration.ApplicationCALongName;
#else
            return Configuration.ApplicationLongName;
#endif
        }

        /// <summary>The short name of the edition, which the report titles and licence columns carry.</summary>
        public static string getProName()
        {
#if CA
            return Configuration.ApplicationCAShortName;
#else
            return Configuration.ApplicationShortName;
#endif
        }

        public static string GetCompanyName()
        {
#if CA
            return Configuration.CompanyCA;
#else
            return Configuration.Company;
#endif
        }
    }
}
