/*
 * Builds single-appliance welding reports. InitializeVariables must set reportVariables, and
 * construction stops when Con is false. In preview a container report is built, and for each
 * appliance a fresh cover and a detail page are added as a pair. An appliance whose preparation
 * throws is logged and skipped. The cover and detail data come from the inherited InitializeDatas
 * and AddReport1Data, called per appliance. Without preview only the first appliance is prepared
 * and the templates go to designReport.
 */
using System;
using System.IO;
using GarreBex.BusinessLayer;
using GarreBex.Main;
using GarreBex.Reports.Localization;
using GarreBex.Util;
using NLog;
using Stimulsoft.Report;
using Stimulsoft.Report.Units;

namespace GarreBex.Reports
{
    public class WeldingSinglePATZVEHProPlus : SinglePATZVEHProPlus
    {
        private Logger logger = LogManager.GetCurrentClassLogger();

        public WeldingSinglePATZVEHProPlus(ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            InitializeVariables();
            if (!reportVariables.Con)
            {
                return;
            }
            // Logos come from the images folder under the application start-up path and are put on
            // every cover and detail page.
            LogoManager images = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
            // Loaded once before the branch; in preview it is replaced for every appliance inside
            // the loop.
            report1 = GetStimulsoftReportFile(@"images//Report//WeldingSingle.mrt");
            report1.GlobalizationManager = GlobalizedManager;

            if (previewMode == true)
            {
                StiReport report = new StiReport();
                foreach (BrowserDataSet.AppliancesRow appliance in appliancesParameter)
                {
                    try
                    {
                        report1 = GetStimulsoftReportFile(@"images//Report//WeldingSingle.mrt");
                        report1.GlobalizationManager = GlobalizedManager;
                        // Checks the shared culture field, not the registry value, and the field
                        // can change during the loop. For example, with "nz" and
                        // WeldingSingle_nz.png present, the first cover uses the nz image, and
                        // culture then becomes "en". That appliance's detail page uses
                        // MultiZVEH_en.png, and the next appliance looks for WeldingSingle_en.png.
                        if (File.Exists(string.Format(@"images//Report//Pages//Welding//WeldingSingle_{0}.png", culture)))
                        {
                            report1.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//Welding//WeldingSingle_{0}.png"");", culture);
                            if (RegistrySettings.GetCultureForReport().Equals("nz"))
                            {
                                culture = "en";
                            }
                        }
                        else
                        {
                            culture = "en";
                            report1.BeginRenderEvent.Script = @"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//Welding//WeldingSingle_en.png"");";
                        }
                        // Refills appliances for just this appliance; it must come before the
                        // detail page registers appliances.
                        InitializeDatas(appliance);
                        makeEditableReport(true);
                        report.ReportName = string.Format(ReportRes.ElsalixProPlusSingle, VersionDependencies.getProName());
                        report.Unit = StiUnit.Centimeters;
                        setLogos(report1, images);
                        report2 = GetStimulsoftReportFile(@"images//Report//SinglePATZVEH2.mrt");
                        report2.GlobalizationManager = GlobalizedManager;
                        report2.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//MultiZVEH//MultiZVEH_{0}.png"");", culture);
                        report2.RegData("Data", appliances);
                        setLogos(report2, images);
                        // The cover is compiled before its variables are written through the
                        // indexer below.
                        report1.Compile();
                        AddReport1Data(appliance);
                        // A null status counts as no faults found.
                        report1["IsFaultsFound"] = !appliance.IsStatusNull() && isFaultsFound(appliance.Status);
                        // Numbered instrument name and serial variables come from the instruments
                        // this appliance references.
                        addMIandSerials(appliance.FindReferencedPats(), report1);
                        report2.Compile();
                        reportVariables_FormClosing();
                        if (RegistrySettings.GetCultureForReport().Equals("de"))
                        {
                            report1["Hide"] = true;
                        }
                        report1["Attachment"] = true;
                        report.ReportName = string.Format(ReportRes.ElsalixProPlusSingle, VersionDependencies.getProName());
                        report1.Unit = StiUnit.Centimeters;
                        // report1 is loaded anew for each appliance, so each cover keeps its own
                        // appliance.
                        report.SubReports.Add(report1, true, false);
                        report2.Unit = StiUnit.Centimeters;
                        // Added straight after its cover, so every appliance shows as a cover
                        // followed by its details.
                        report.SubReports.Add(report2);
                    }
                    catch (Exception ex)
                    {
                        // An exception before the cover is added leaves out both pages for this
                        // appliance; the loop goes on with the next one.
                        logger.Error("Error on single report", ex);
                    }
                }
                report.GlobalizationManager = GlobalizedManager;
                report.Render(true);
                report.Show(true);
            }
            else
            {
                // Only element 0 is used here, so an empty collection throws, and this branch has
                // no catch.
                InitializeDatas(appliancesParameter[0]);
                AddReport1Data(appliancesParameter[0]);
                // Only this design path registers the room data on the cover as "Data".
                report1.RegData("Data", appliances);

                report2 = GetStimulsoftReportFile(@"images//Report//SinglePATZVEH2.mrt");

                report2.RegData("Data", appliances);

                designReport();
            }
        }
    }
}
