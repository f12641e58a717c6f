/*
 * Builds the Stimulsoft single-appliance report: the constructor first shows the ReportVariables
 * dialog modally and stops if its Con value is false. In preview mode each appliance gets one
 * template, or two when it has more than ten results, each with a culture watermark and logos. All
 * of them are gathered as subreports of one report that is then rendered and shown. In design mode
 * only the first appliance is used and both templates open in the designer. The report1 and
 * report2 fields are reused for each appliance, and reportVariables_FormClosing copies the
 * dialog's text into whichever of them is set.
 */
using System;
using BusinessLayer = GarreBex.BusinessLayer;
using GarreBex.BusinessLayer;
using GarreBex.Reports;
using GarreBex.Main;
using Stimulsoft.Report;
using GarreBex.Reports.Localization;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Stimulsoft.Report.Units;
using GarreBex.Properties;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.CrossTab;
using Stimulsoft.Report.Chart;
using Stimulsoft.Report.Dialogs;
using Stimulsoft.Report.Export;
using Stimulsoft.Report.Design;
using GarreBex.Util;
using NLog;
using System.Windows.Forms;



namespace GarreBex.Reports
{
    public class SinglePATZVEHProPlus : SinglePATZVEH
    {
        /// <summary>
        /// Reassigned for every appliance in preview mode; after the loop it holds the last
        /// appliance's first-page report.
        /// </summary>
        protected StiReport report1;
        /// <summary>
        /// Stays null until an appliance needs the second-page template, and then keeps its last
        /// value across later iterations.
        /// </summary>
        protected StiReport report2;
        /// <summary>
        /// The dialog form built by InitializeVariables; its text boxes are read again later by
        /// reportVariables_FormClosing.
        /// </summary>
        protected GarreBex.ReportVariables reportVariables;
        private Logger logger = LogManager.GetCurrentClassLogger();

        public SinglePATZVEHProPlus()
        {

        }


        public SinglePATZVEHProPlus(ApplianceRowCollection appliancesParameter, bool previewMode)
        {
           
            InitializeVariables();

            // When Con is false, nothing is built, shown or designed.
            if (!reportVariables.Con)
                return;

            // One logo manager serves every template built below.
            LogoManager logoManager = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");

            if (previewMode)
            {
                // Collects the subreports of all appliances so they render as one preview.
                StiReport globalReport = new StiReport();
                foreach (var appliance in appliancesParameter)
                {

                    // A failure for one appliance is logged and the loop moves on, so the preview
                    // still shows the appliances that succeeded.
                    try
                    {
                        InitializeDatas(appliance);

                        ZVEHReport.makeEditableReport(true);

                        globalReport.ReportName = string.Format(ReportRes.ElsalixProPlusSingle, VersionDependencies.getProName());
                        globalReport.Unit = StiUnit.Centimeters;
                        // More than ten results need a second page: 10 results use
                        // SinglePATZVEH.mrt alone, while 11 add SinglePATZVEH2.mrt.
                        if (this.firstPageVariables.ResultsNumber <= 10)
                        {
                            report1 = GetStimulsoftReportFile("images//Report//SinglePATZVEH.mrt");
                            report1.GlobalizationManager = GlobalizedManager;
                            // The watermark follows the report culture and falls back to the
                            // English image when that culture's file is missing.
                            if (File.Exists(string.Format("images//Report//Pages//SinglePATZVEH//SinglePATZVEH_{0}.png", GarreBex.Main.RegistrySettings.GetCultureForReport())))
                            {
                                report1.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//SinglePATZVEH//SinglePATZVEH_{0}.png\");", GarreBex.Main.RegistrySettings.GetCultureForReport());
                            }
                            else
                            {
                                report1.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//SinglePATZVEH//SinglePATZVEH_en.png\");");
                            }


                            setLogos(report1, logoManager);
                            // The appliances field, not the loop variable, is registered as the
                            // Data source.
                            report1.RegData("Data", appliances);
                            report1.Compile();

                            // The dialog values are written after Compile, like every other
                            // variable set in this branch.
                            reportVariables_FormClosing();

                            if (GarreBex.Main.RegistrySettings.GetCultureForReport().Equals("de"))
                            {
                                // Hide is set only when the report culture is exactly "de".
                                report1["Hide"] = true;
                            }

                            // AddReport1Data sets IsFaultsFound from firstPageVariables, and the
                            // next line overwrites it from the row status: status 2 gives true,
                            // while a null status or any other value gives false.
                            AddReport1Data(appliance);
                            report1["IsFaultsFound"] = !appliance.IsStatusNull() && isFaultsFound(appliance.Status);
                            addMIandSerials(appliance.FindReferencedPats(), report1);
                            report1.Unit = StiUnit.Centimeters;
                            globalReport.SubReports.Add(report1, true, false);
                        }
                        else
                        {
                            report1 = GetStimulsoftReportFile("images//Report//SinglePATZVEH.mrt");
                            report1.GlobalizationManager = GlobalizedManager;
                            // The culture here is cut to its first two letters, so "de-DE" becomes
                            // "de". The English image is used when the culture's file is missing. A
                            // culture name shorter than two characters throws, the catch below logs
                            // it, and the appliance is skipped.
                            string culture = GarreBex.Main.RegistrySettings.GetCulture().Substring(0, 2);
                            report1.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//SinglePATZVEH//SinglePATZVEH_{0}.png\");", File.Exists(string.Format("images//Report//Pages//SinglePATZVEH//SinglePATZVEH_{0}.png", culture)) ? culture : "en");


                            setLogos(report1, logoManager);

                            report2 = GetStimulsoftReportFile("images//Report//SinglePATZVEH2.mrt");
                            report2.GlobalizationManager = GlobalizedManager;
                            // The second page uses its own SinglePATZVEH2 image set, with the same
                            // fallback to English.
                            report2.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//SinglePATZVEH//SinglePATZVEH2_{0}.png\");", File.Exists(string.Format("images//Report//Pages//SinglePATZVEH//SinglePATZVEH2_{0}.png", culture)) ? culture : "en");

                            report2.RegData("Data", appliances);

                            setLogos(report2, logoManager);

                            // report1 is compiled and filled before report2 is compiled, and the
                            // dialog values are copied only after both, so
                            // reportVariables_FormClosing finds report2 set.
                            report1.Compile();
                            AddReport1Data(appliance);
                            report1["IsFaultsFound"] = !appliance.IsStatusNull() && isFaultsFound(appliance.Status);
                            addMIandSerials(appliance.FindReferencedPats(), report1);
                            report2.Compile();

                            reportVariables_FormClosing();

                            if (GarreBex.Main.RegistrySettings.GetCultureForReport().Equals("de"))
                            {
                                report1["Hide"] = true;
                            }

                            // Attachment is set only in this two-template branch.
                            report1["Attachment"] = true;
                            globalReport.ReportName = string.Format(ReportRes.ElsalixProPlusSingle, VersionDependencies.getProName());

                            report1.Unit = StiUnit.Centimeters;
                            globalReport.SubReports.Add(report1, true, false);

                            report2.Unit = StiUnit.Centimeters;
                            globalReport.SubReports.Add(report2);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Error on single report", ex); 
                    }



                }


               

                globalReport.GlobalizationManager = GlobalizedManager;
                globalReport.Render(true);
                globalReport.Show(true);
            }
            else
            {
                // Design mode uses only the first appliance, so an empty collection throws here;
                // the templates are not compiled and get no watermark or logos.
                InitializeDatas(appliancesParameter[0]);

                report1 = GetStimulsoftReportFile("images//Report//SinglePATZVEH.mrt");
                report1.GlobalizationManager = GlobalizedManager;
                AddReport1Data(appliancesParameter[0]);
                report1.RegData("Data", appliances);


                report2 = GetStimulsoftReportFile("images//Report//SinglePATZVEH2.mrt");
                report2.GlobalizationManager = GlobalizedManager;
                report2.RegData("Data", appliances);

                // In this path report1 receives no dialog values, because
                // reportVariables_FormClosing is not called.
                designReport();
            }
        }



        /// <summary>
        /// True only for status 2; for example, 1 or 0 gives false.
        /// </summary>
        protected bool isFaultsFound(short rowStatus)
        {
            if (rowStatus == 2)
            {
                return true;
            }
            else
            {
                return false;
            }

        }


        /// <summary>
        /// Builds the dialog, hides its client representative and inspector fields, and blocks in
        /// ShowDialog until the user closes it. The form is kept in reportVariables so its text
        /// boxes can be read afterwards.
        /// </summary>
        protected void InitializeVariables()
        {
            reportVariables = new GarreBex.ReportVariables();
            reportVariables.Controls["txtClientRep"].Visible = false;
            reportVariables.Controls["txtInspector"].Visible = false;
            reportVariables.Controls["cbClientRep"].Visible = false;
            reportVariables.Controls["cbInspector"].Visible = false;
            reportVariables.Controls["lbClientRep"].Visible = false;
            reportVariables.Controls["lbInspector"].Visible = false;

            reportVariables.AutoSize = true;
            reportVariables.ShowDialog();
        }



        /// <summary>
        /// Fills report1 with first-page and appliance variables; a null name, tag or comment
        /// becomes an empty string. Object is the name of the premises' parent reached through
        /// FK_Premises_Premises1, and Location is the premises' own name. A row in premises Room 2
        /// under Building A gives Object Building A and Location Room 2; without premises, both are
        /// empty.
        /// </summary>
        protected void AddReport1Data(BrowserDataSet.AppliancesRow appliancesRow)
        {
            report1["IsFaultsFound"] = firstPageVariables.FaultsFound;
            report1["IsPassConditional"] = firstPageVariables.IsPassConditional;
            report1["TestDate"] = firstPageVariables.StartTesting;
            report1["RetestDate"] = firstPageVariables.Retest;
            report1["ApplianceName"] = appliancesRow.ApplianceName ?? "";
            report1["ApplianceID"] = appliancesRow.ApplianceTag ?? "";
            report1["Object"] = appliancesRow.PremisesRow != null && appliancesRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null ? appliancesRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name : "";
            report1["Location"] = appliancesRow.PremisesRow != null ? appliancesRow.PremisesRow.Name : "";
            report1["Note"] = appliancesRow.IsCommentNull() ? "" : appliancesRow.Comment;
        }


        /// <summary>
        /// Opens report1 in the designer, then report2.
        /// </summary>
        protected void designReport()
        {
            report1.Design();
            report2.Design();
        }

        /// <summary>
        /// Copies the dialog's text into report variables by looking up controls by name, so
        /// renaming a control on the form breaks this lookup.
        /// </summary>
        protected void reportVariables_FormClosing()
        {
            report1["Client"] = reportVariables.Controls["txtClient"].Text;
            report1["Contractor"] = reportVariables.Controls["txtContractor"].Text;
            report1["CustomerNo"] = reportVariables.Controls["txtCustomer"].Text;
            report1["Inspect"] = reportVariables.Controls["txtInspect"].Text;
            report1["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;

            report1["ReportName1"] = string.Format(ReportRes.ElsalixProPlusSingle, VersionDependencies.getProName());

            // report2 gets only the customer, inspection, order and report name values; Client and
            // Contractor go to report1 alone.
            if (report2 != null)
            {
                report2["CustomerNo"] = reportVariables.Controls["txtCustomer"].Text;
                report2["Inspect"] = reportVariables.Controls["txtInspect"].Text;
                report2["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;
                report2["ReportName1"] = string.Format(ReportRes.ElsalixProPlusSingle, VersionDependencies.getProName());
            }
            
        }

    }
}
