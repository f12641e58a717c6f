/*
 * Welding variant of the detailed report: it swaps the cover template and the cover watermark, and
 * the inherited constructor builds everything else. The base constructor reads both virtual
 * properties, so these overrides decide which template and image it uses.
 */
using System;
using Stimulsoft.Report;
using System.IO;
using GarreBex.BusinessLayer;
using GarreBex.Main;
using GarreBex.Util;


namespace GarreBex.Reports
{
    public class WeldingDetailedPATZVEHProPlus : DetailedPATZVEHProPlus
    {

        /// <summary>
        /// The base constructor loads the cover from this path through virtual dispatch.
        /// </summary>
        public override String Mrt_firstpagePath { get { return @"images//Report//WeldingZVEH.mrt"; } }


        /// <summary>
        /// Same pattern as the base property but with welding images. For culture "nz" it also adds
        /// a script line that makes Text4 editable.
        /// </summary>
        public override String Png_firstpageEventScript
        {
            get
            {
                if (File.Exists(string.Format(@"images//Report//Pages//Welding//WeldingZVEH_{0}.png", RegistrySettings.GetCultureForReport())))
                {
                    string ret = "";
                    ret += string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//Welding//WeldingZVEH_{0}.png\");", RegistrySettings.GetCultureForReport());
                    if (RegistrySettings.GetCultureForReport().Equals("nz"))
                    {
                        ret += "Text4.Editable=true;";
                    }
                    return ret;
                }
                else
                {
                    // As in the base property, the fallback also sets culture to "en", which the
                    // detail page's watermark then uses.
                    culture = "en";
                    return @"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//Welding//WeldingZVEH_en.png"");";
                }
            }
        }

        protected WeldingDetailedPATZVEHProPlus()
        {
        }
        /// <summary>
        /// All work happens in the base constructor. The overrides run during it, and they read
        /// only settings and culture, so they need nothing from this class to be set up first.
        /// </summary>
        public WeldingDetailedPATZVEHProPlus(ApplianceRowCollection appliancesParameter, bool previewMode)
            : base(appliancesParameter, previewMode)
        {

        }
    }
}
