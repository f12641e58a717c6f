/*
 * Abstract base for the appliance test reports, itself a StiReport. It holds state that subclasses
 * fill and read: the first-page summary, the room collections, the logo folder and the report
 * culture. It loads templates relative to the application folder, puts logo images into named
 * image components, sets pass/fail characters, switches the viewer's editing tools for the whole
 * process, and writes numbered instrument variables. The globalization manager is created on first
 * use and then reused.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Stimulsoft.Report.Components;
using Stimulsoft.Base;
using GarreBex.Main;
using GarreBex.BusinessLayer;
using Stimulsoft.Report;
using System.Globalization;
using GarreBex.Reports.Localization;
using System.Data.OleDb;
using Stimulsoft.Report.Dictionary;

namespace GarreBex.Reports
{
    public abstract class ZVEHReport : StiReport
    {
        #region Fields and constants
        //------------------------------------details
        protected ReportData firstPageVariables;
        /// <summary>
        /// Room entries that subclasses' InitializeDatas build and then register on the detail
        /// templates as "Data".
        /// </summary>
        protected RoomPATReportCollection appliances;
        protected RoomPATReportCollection failedAppliances;
        /// <summary>
        /// Together with destinationFolder this gives the logo folder, StartupPath plus "\images\".
        /// </summary>
        protected string localFolder = @"\images\";
        protected string destinationFolder = Application.StartupPath;
        protected string cultureString = "";
        /// <summary>
        /// Read once when the object is created; subclasses may later switch it to "en" when a
        /// localized watermark image is missing.
        /// </summary>
        protected string culture = RegistrySettings.GetCultureForReport();
        private GlobalizationManager globalizedManager;
        //-------------------------------------single
        protected bool isOverAllStatusFail;
        protected bool isOverAllStatusPassConditional;
        protected NLog.Logger al = NLog.LogManager.GetCurrentClassLogger();

        #endregion
        #region Public properties
        #region STIreport
        /// <summary>
        /// cultureString becomes "_de" when the first two letters of GetCulture are "de" in any
        /// case; otherwise it stays empty.
        /// </summary>
        public ZVEHReport()
        {
            if (RegistrySettings.GetCulture().Substring(0, 2).ToLower().Equals("de"))
            {
                cultureString = "_de";
            }
        }
        #endregion
        /// <summary>
        /// Gets the stimulsoft report file.
        /// </summary>
        /// <param name="name">The name.</param>
        public StiReport GetStimulsoftReportFile(string name)
        {
            StiReport ret = new StiReport();
            // Template names are appended to Application.StartupPath with a backslash, so they are
            // relative to the program folder, not the working directory.
            ret.Load(Application.StartupPath + "\\" + name);
            return ret;
        }

        /// <summary>
        /// Templates must contain image components named Logo1 and Logo2; when either is missing or
        /// is not an image, the "as" cast gives null and the assignment throws
        /// NullReferenceException.
        /// </summary>
        public virtual void setLogos(StiReport report, LogoManager images)
        {
            StiImage logo1 = report.GetComponents()["Logo1"] as StiImage;
            StiImage logo2 = report.GetComponents()["Logo2"] as StiImage;
            logo1.Image = images.Logo1;
            logo2.Image = images.Logo2;
        }

        /// <summary>
        /// Sets the characters the template shows for pass, fail and their conditional forms.
        /// </summary>
        public void setPassFailChar(StiReport report, string pass, string fail,string cpass,string cfail)
        {
            report["Pass"] = pass;
            report["Fail"] = fail;
            report["CFail"] = cfail;
            report["CPass"] = cpass;
        }

        /// <summary>
        /// StiOptions settings are static, so this changes the toolbar of every Stimulsoft viewer
        /// opened afterwards. The page design button is hidden in both cases.
        /// </summary>
        public static void makeEditableReport(bool editable)
        {
            StiOptions.Viewer.Windows.ShowEditorTool = editable;
            StiOptions.Viewer.Windows.ShowSelectTool = editable;
            StiOptions.Viewer.Windows.ShowPageDesignButton = false;
            StiOptions.Viewer.Windows.ShowPageDeleteButton = editable;
            StiOptions.Viewer.Windows.ShowPageNewButton = editable;
        }
            #endregion

        /// <summary>
        /// Created on first access using the culture that GetCulture returns at that moment, then
        /// reused for every template of this report.
        /// </summary>
        public GlobalizationManager GlobalizedManager
        {
            get
            {
                if (globalizedManager == null)
                {
                    loadGlobalizedManager();

                }
                return globalizedManager;   
            }
        }

        private void loadGlobalizedManager()
        {
            globalizedManager = new GlobalizationManager(ReportRes.ResourceManager.BaseName, new CultureInfo(RegistrySettings.GetCulture()));
        }

        /// <summary>
        /// Writes one MI/Serial variable pair for each distinct (Name, SerialNumber) pair in the
        /// view, numbered from 1. For example, rows (A, 1), (A, 1), (B, 2) give MI1 = A, Serial1 =
        /// 1, MI2 = B and Serial2 = 2. An empty view writes nothing.
        /// </summary>
        protected void addMIandSerials(DataView dataView, StiReport report)
        {
            int i = 1;
            string[] columns = { "Name", "SerialNumber" };
            foreach (DataRow row in dataView.ToTable(true, columns).Rows)
            {
                object[] r = row.ItemArray;
                report[string.Format("MI{0}", i)] = r[0];
                report[string.Format("Serial{0}", i)] = r[1];
                i++;
            }
        }
    }
}
