/*
 * Defines one instrument as an Nlevel1Plugin: the constructor sets its logger, name, version and
 * flags, then calls setSupportedApplianceProperties, and Guid supplies a fixed identifier.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GarreBex.InstrumentPlugins.Nlevel1;
using GarreBex.InstrumentPlugins.Nlevel1.Interfaces;
using NLog;

namespace GarreBex.InstrumentPlugins.TestboyTV465 {
    public class TestboyTV465Plugin : Nlevel1Plugin {

        #region Constructors

        public TestboyTV465Plugin() {
            logger = LogManager.GetCurrentClassLogger();

            Name = "TESTBOY TV 465";
            Version = new Version("1.0.0.0");
            SupportsDataUpload = false;
            RestrictedDataDownload = false;
            FirmwareMaker = "Jordan";

            // Called last, after the name, version and flags above are assigned.
            setSupportedApplianceProperties();
        }
        #endregion

        #region Properties
        
        public override Guid Guid {
            // Parsed from the same literal on each get, so every call returns an equal value.
            get { return new Guid("{04b42ffd-469c-4cbe-ba76-fb207dca056c}"); }
        }
        #endregion

    }
}
