// Stand-in for Stimulsoft Reports (stubs/Stimulsoft), not the vendor's library: the engine settings the program sets at
// start (viewer buttons, localisation file, export services). There is no viewer here, so they are only kept.
using System;
using System.Collections.Generic;
using Stimulsoft.Base.Services;
using Stimulsoft.Report.Export;

namespace Stimulsoft.Report
{
    public static class StiOptions
    {
        public static class Viewer
        {
            public static class Windows
            {
                public static bool ShowEditorTool { get; set; }
                public static bool ShowSelectTool { get; set; }
                public static bool ShowPageDesignButton { get; set; }
                public static bool ShowPageDeleteButton { get; set; }
                public static bool ShowPageNewButton { get; set; }
                public static bool ShowSendEMailButton { get; set; }
            }
        }
    }

    public static class StiConfig
    {
        /// <summary>The localisation file of the viewer and designer; it must exist.</summary>
        private static string localizationFile;

        public static void LoadLocalization(string file)
        {
            if (!System.IO.File.Exists(file))
                throw new System.IO.FileNotFoundException("Localization file not found", file);
            localizationFile = file;
        }

        public static readonly StiServiceContainer Services = new StiServiceContainer(
            new StiPdfExportService(), new StiJpegExportService(), new StiGifExportService());
    }

    /// <summary>The registered services, looked up by their base type.</summary>
    public class StiServiceContainer
    {
        private readonly List<StiService> services;

        public StiServiceContainer(params StiService[] services)
        {
            this.services = new List<StiService>(services);
        }

        public List<StiService> GetServices(Type type)
        {
            return services.FindAll(type.IsInstanceOfType);
        }
    }
}

namespace Stimulsoft.Base.Services
{
    public abstract class StiService
    {
        public bool ServiceEnabled { get; set; } = true;
    }
}

namespace Stimulsoft.Report.Export
{
    public abstract class StiExportService : StiService { }
    public class StiPdfExportService : StiExportService { }
    public class StiJpegExportService : StiExportService { }
    public class StiGifExportService : StiExportService { }
}

namespace Stimulsoft.Base
{
    public static class StiLicense
    {
        public static string Key { get; set; }
    }
}
