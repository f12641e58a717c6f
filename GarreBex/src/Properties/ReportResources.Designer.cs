namespace GarreBex.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated with the DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the i option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class ReportResources {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private ReportResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GarreBex.Properties.ReportResources", typeof(ReportResources).Assembly);
                    _resourceManager = temp;
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AC.
        /// </summary>
        public static string ClampCurrentAbbr {
            get {
                return ResourceManager.GetString("ClampCurrentAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created with {0}.
        /// </summary>
        public static string CreatedWith {
            get {
                return ResourceManager.GetString("CreatedWith", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current page number.
        /// </summary>
        public static string CurrentPageNo {
            get {
                return ResourceManager.GetString("CurrentPageNo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customize.
        /// </summary>
        public static string Customize {
            get {
                return ResourceManager.GetString("Customize", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EB.
        /// </summary>
        public static string EarthBondAbbr {
            get {
                return ResourceManager.GetString("EarthBondAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Report.
        /// </summary>
        public static string ExportReport {
            get {
                return ResourceManager.GetString("ExportReport", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Text.
        /// </summary>
        public static string FindText {
            get {
                return ResourceManager.GetString("FindText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A.
        /// </summary>
        public static string FlashAbbrv {
            get {
                return ResourceManager.GetString("FlashAbbrv", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to first page.
        /// </summary>
        public static string GoToFirstPage {
            get {
                return ResourceManager.GetString("GoToFirstPage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to last page.
        /// </summary>
        public static string GoToLastPage {
            get {
                return ResourceManager.GetString("GoToLastPage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to next page.
        /// </summary>
        public static string GoToNextPage {
            get {
                return ResourceManager.GetString("GoToNextPage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to page.
        /// </summary>
        public static string GoToPage {
            get {
                return ResourceManager.GetString("GoToPage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to prev page.
        /// </summary>
        public static string GoToPrevPage {
            get {
                return ResourceManager.GetString("GoToPrevPage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISS.
        /// </summary>
        public static string InsulationSondeAbbr {
            get {
                return ResourceManager.GetString("InsulationSondeAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IR.
        /// </summary>
        public static string InsultationAbbr {
            get {
                return ResourceManager.GetString("InsultationAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LC.
        /// </summary>
        public static string LeakageAbbr {
            get {
                return ResourceManager.GetString("LeakageAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement results.
        /// </summary>
        public static string MeasurementResults {
            get {
                return ResourceManager.GetString("MeasurementResults", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Width.
        /// </summary>
        public static string PageWidth {
            get {
                return ResourceManager.GetString("PageWidth", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PV.
        /// </summary>
        public static string PolarityAbbrv {
            get {
                return ResourceManager.GetString("PolarityAbbrv", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PC.
        /// </summary>
        public static string PowerAbbr {
            get {
                return ResourceManager.GetString("PowerAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print report.
        /// </summary>
        public static string PrintReport {
            get {
                return ResourceManager.GetString("PrintReport", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RCD.
        /// </summary>
        public static string RCDtAbbrv {
            get {
                return ResourceManager.GetString("RCDtAbbrv", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Failed.
        /// </summary>
        public static string ReportFailed {
            get {
                return ResourceManager.GetString("ReportFailed", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SLC.
        /// </summary>
        public static string SubleakageAbbr {
            get {
                return ResourceManager.GetString("SubleakageAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SLCS.
        /// </summary>
        public static string SubleakageSondeAbbr {
            get {
                return ResourceManager.GetString("SubleakageSondeAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total page number.
        /// </summary>
        public static string TotalPageNo {
            get {
                return ResourceManager.GetString("TotalPageNo", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TLC.
        /// </summary>
        public static string TouchLeakageAbbr {
            get {
                return ResourceManager.GetString("TouchLeakageAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VT.
        /// </summary>
        public static string VisualTextAbbr {
            get {
                return ResourceManager.GetString("VisualTextAbbr", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Whole Page.
        /// </summary>
        public static string WholePage {
            get {
                return ResourceManager.GetString("WholePage", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom.
        /// </summary>
        public static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom Factor.
        /// </summary>
        public static string ZoomFactor {
            get {
                return ResourceManager.GetString("ZoomFactor", _resourceCulture);
            }
        }

        public static string CreatedWithFormat(object arg0)
        {
            return String.Format( _resourceCulture , ReportResources.CreatedWith, arg0);
        }
    }
}
