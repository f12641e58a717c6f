/*
 * Supplies Stimulsoft report settings. A static method assigns the license key, and a
 * globalization manager answers the report engine's text and object lookups from a .NET
 * ResourceManager over this assembly's resources. Lookups use the manager's Culture, which the
 * constructor sets; changing it later switches the language of later lookups.
 */
namespace GarreBex.Reports
{
    using Stimulsoft.Report;
    using Stimulsoft.Base;
    using System.Resources;
    using System;
    using System.Globalization;
    using System.Reflection;

    public class StimulsoftLic
    {
        public static void LoadLicense()
        {
            StiLicense.Key = "YOUR_STIMULSOFT_LICENSE_KEY";
        }
    }
	
	public class GlobalizationManager : IStiGlobalizationManager, IStiGlobalizationManagerList
    {
    #region Methods
        /// <summary>
        /// Returns array of native string names.
        /// </summary>
        public string[] GetTextGlobalizedNames()
        {
            // These names are the ones offered for globalization, and GetString looks each one up
            // under the same name.
            return new string[]
            {
                "Limit",
                "Location",
                "Machine",
                "Measurement",
                "Results",
                "Result1",
                "Result2",
                "Status",
                "Description",
                "Action",
                "Function",
                "RetestDate",
                "Building",
                "CustomerNumber",
                "InspectorNumber",
                "OrderNumber",
                "Signature",
                "Customer",
                "Operator",
                "OverallStatus",
                "FunctionName",
                "Reference",
                "LowLimit",
                "HighLimit",

                "Serial",
                "InstrumentName",
                "TestDate",
                "AppNameDevice",
                "AppProject",
                "Comment",
                "Room",
                "TestSite",

                "Level1",
                "Level2",

                "Parameter1",
                "Parameter2",
                "Parameter3",
                "Parameter4",
                "Parameter5",
                "Parameter6",
                "Parameter7",
                "Result",
                "User"
            };
        }

        public string[] GetImageGlobalizedNames()
        {
            // Empty, so no image names are offered for globalization.
            return new string[]
            {
            };
        }
    #endregion

    #region Properties
        private CultureInfo culture;
        public CultureInfo Culture
        {
            get
            {
                return this.culture;
            }
            set
            {
                this.culture = value;
            }
        }
    #endregion

    #region IStiLocalization.Methods
        public string GetString(string name)
        {
            // ResourceManager returns null for a name that is absent from the resources, and a
            // null Culture makes it fall back to the current UI culture.
            return this.nativeManager.GetString(name, this.Culture);
        }

        public object GetObject(string name)
        {
            return this.nativeManager.GetObject(name, this.Culture);
        }
    #endregion

        ResourceManager nativeManager;
        public GlobalizationManager(string basename, CultureInfo culture)
        {
            // Resources are resolved from the assembly that contains this class, with basename as
            // the root resource name, e.g. a namespace-qualified .resources name.
            nativeManager = new ResourceManager(basename, Assembly.GetExecutingAssembly());
            this.culture = culture;
        }
    }
}
