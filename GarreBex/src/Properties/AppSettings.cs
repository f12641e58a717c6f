/*
 * Static wrappers over the generated Settings.Default object. Save writes it through
 * Settings.Default.Save, and the nested ProjectBrowser class reads and writes its two project
 * browser values. The setters change only the values held by Settings.Default, so a change is kept
 * only once Save is called.
 */
namespace GarreBex.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), 
     global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class AppSettings {
        
        /// <summary>
        /// Saves every value held by Settings.Default, not only the ProjectBrowser ones.
        /// </summary>
        public static void Save() {
            Settings.Default.Save();
        }
        
        /// <summary>
        ///        Returns a AppSettings ProjectBrowserSettings instance.
        /// 
        /// </summary>
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
        internal sealed class ProjectBrowser {
            
            /// <summary>
            /// The constructor is private, so ProjectBrowser is used only through its static
            /// properties.
            /// </summary>
            private ProjectBrowser() {
            }
            
            /// <summary>
            /// Gets or sets the ProjectBrowserSettings property value.
            /// 
            /// </summary>
            public static global::GarreBex.BrowserCustomization.BrowserSettingsColl Settings {
                get {
                    // The stored object is cast, so a value of another type throws
                    // InvalidCastException here, while null comes back as null.
                    return ((global::GarreBex.BrowserCustomization.BrowserSettingsColl)(global::GarreBex.Properties.Settings.Default.ProjectBrowserSettings));
                }
                set {
                    global::GarreBex.Properties.Settings.Default.ProjectBrowserSettings = value;
                }
            }
            
            /// <summary>
            /// Gets or sets the ProjectBrowserDefaultSetting property value.
            /// 
            /// </summary>
            public static string DefaultSetting {
                get {
                    return ((string)(global::GarreBex.Properties.Settings.Default.ProjectBrowserDefaultSetting));
                }
                set {
                    global::GarreBex.Properties.Settings.Default.ProjectBrowserDefaultSetting = value;
                }
            }
        }
    }
}
