/*
 * Builds a three-part report: a first page with client, contractor, dates and company details, the
 * per-room appliance list, and a list of only the failed appliances. The constructor shows the
 * details dialog, stops when Con is false, and groups the rows through the inherited
 * InitializeDatas. That call also fills the failed list, the first-page dates and the fault flag.
 * Each template is loaded, localized, given its data and compiled before any variable is written,
 * because addVariablesToReport and addVariableToAllReports write into all three compiled reports.
 * Preview joins the parts as sub-reports of one new report, leaving out the failed list when no
 * fault was found; otherwise each part opens in the designer.
 */
using System;
using Stimulsoft.Report;
using System.IO;
using Stimulsoft.Report.Dictionary;
using GarreBex.BusinessLayer;
using Stimulsoft.Report.Events;
using GarreBex.Reports.Localization;
using GarreBex.Util;
using Stimulsoft.Base.Drawing;
using GarreBex.Main;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Units;
using System.Windows.Forms;

namespace GarreBex.Reports
{
    public class PATZVEHProPlus : PATZVEHReport
    {
        /// <summary>
        /// First page, appliance list and failed-appliance list respectively; all three stay null
        /// when Con is false or the parameterless constructor is used.
        /// </summary>
        protected StiReport report1;
        protected StiReport report2;
        protected StiReport report3;
        protected ReportVariables reportVariables;

        public PATZVEHProPlus()
        {
        }

        public PATZVEHProPlus(GarreBex.BusinessLayer.ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            reportVariables = new GarreBex.ReportVariables();
            // All dialog fields stay visible here, since the first page uses client, contractor,
            // representative and inspector.
            reportVariables.ShowDialog();

            if (!reportVariables.Con)
            {
                return;
            }

            InitializeDatas(appliancesParameter);

            LogoManager logoManager = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");

            report1 = GetStimulsoftReportFile("images//Report//ZVEHPATReport1.mrt");
            report1.GlobalizationManager = GlobalizedManager;
            // Uses the watermark for the report culture when that image file exists, and falls
            // back to PATZVEH1_en.png otherwise.
            if (File.Exists(string.Format("images//Report//Pages//PATZVEH//PATZVEH1_{0}.png", RegistrySettings.GetCultureForReport())))
            {
                report1.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//PATZVEH//PATZVEH1_{0}.png\");", RegistrySettings.GetCultureForReport());
            }
            else
            {
                report1.BeginRenderEvent.Script = "Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//PATZVEH//PATZVEH1_en.png\");";
            }

            if (previewMode)
            {
                setLogos(report1, logoManager);
            }

            report1.Compile();

            // The Hide variable is set to true only when the report culture is exactly "de".
            if (RegistrySettings.GetCultureForReport().Equals("de"))
            {
                report1["Hide"] = true;
            }

            report2 = GetStimulsoftReportFile(string.Format("images//Report//ZVEHPATReport2{0}.mrt", cultureString));
            report2.GlobalizationManager = GlobalizedManager;

            // report2 lists every appliance by room, while report3 gets failedAppliances, which
            // holds only rows with FAIL status.
            report2.RegData("Data", appliances);

            report2.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//PATZVEH//PATZVEH2_{0}.png\");", RegistrySettings.GetCulture().Substring(0, 2));

            if (previewMode)
            {
                setLogos(report2, logoManager);
            }

            report2.Compile();

            report3 = GetStimulsoftReportFile("images//Report//ZVEHPATReport3.mrt");
            report3.GlobalizationManager = GlobalizedManager;

            report3.RegData("Data", failedAppliances);

            report3.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//PATZVEH//PATZVEH3_{0}.png\");", RegistrySettings.GetCulture().Substring(0, 2));

            if (previewMode)
            {
                setLogos(report3, logoManager);
            }

            report3.Compile();

            // Runs after all three Compile calls, so the values go to the compiled instances.
            addVariablesToReport();
            addMIandSerials(appliancesParameter.FindReferencedPats(), report1); 

            addVariableToAllReports("ReportName1", string.Format(ReportRes.ElsalixPatProPlus, VersionDependencies.getProName()));
            setPassFailChar(report2, ReportRes.PassChar, ReportRes.FailChar, ReportRes.CPassChar, ReportRes.CFailChar);

            if (previewMode)
            {
                // The first-page values come from the base InitializeDatas: StartTesting and
                // EndTesting are the earliest and latest test dates, and NextInspection is the
                // earliest retest date.
                makeEditableReport(true);
                report1["StartTest"] = firstPageVariables.StartTesting;
                report1["EndTest"] = firstPageVariables.EndTesting;
                report1["IsFaultsFound"] = firstPageVariables.FaultsFound;
                report1["NextInspection"] = firstPageVariables.NextInspection;

                StiOptions.Viewer.Windows.ShowEditorTool = true;

                CompanyData comData = new CompanyData();
                string[] lineDelimitersArray = new string[] { Environment.NewLine };
                string[] comAdd = comData.Address.Split(lineDelimitersArray, StringSplitOptions.RemoveEmptyEntries);

                report1["CompanyName"] = comData.Name;
                report1["CompanyAddress"] = comData.Address;
                report1["CompanyPhone"] = comData.Phone;
                report1["CompanyFax"] = comData.Fax;

                // A new container report holds the parts as sub-reports so that preview shows them
                // as one document.
                StiReport mainReport = new StiReport();
                mainReport.ReportName = string.Format(ReportRes.ElsalixPatProPlus, VersionDependencies.getProName());
                mainReport.Unit = StiUnit.Centimeters;

                report1.Unit = StiUnit.Centimeters;
                mainReport.SubReports.Add(report1);

                report2.Unit = StiUnit.Centimeters;
                mainReport.SubReports.Add(report2);

                // The failed list is appended only when at least one row had FAIL status; a fault
                // flag that is false or was never set leaves it out.
                if (firstPageVariables.FaultsFound == true)
                {
                    report3.Unit = StiUnit.Centimeters;
                    mainReport.SubReports.Add(report3);
                }

                mainReport.GlobalizationManager = GlobalizedManager;
                mainReport.Render(true);
                mainReport.Show(true);
            }
            else
            {
                designReport();
            }
        }

        protected void addVariableToAllReports(string variable, string value)
        {
            // Needs all three reports loaded, so it is called only after report3 has been
            // compiled.
            report1[variable] = value;
            report2[variable] = value;
            report3[variable] = value;
        }

        protected void designReport()
        {
            // Opens each part in its own designer, one after another.
            report1.Design();
            report2.Design();
            report3.Design();
        }

        /// <summary>
        /// Copies dialog text into the variables each template uses: report1 gets all seven fields,
        /// report2 only the customer, inspection and order values, and report3 those three plus
        /// client and contractor.
        /// </summary>
        protected void addVariablesToReport()
        {
            DataGridView dataGridView1 = (DataGridView)reportVariables.Controls["dataGridView1"];

            report1["Client"] = reportVariables.Controls["txtClient"].Text;
            report1["Contractor"] = reportVariables.Controls["txtContractor"].Text;
            report1["ClientRep"] = reportVariables.Controls["txtClientRep"].Text;
            report1["Inspector"] = reportVariables.Controls["txtInspector"].Text;

            report3["Client"] = reportVariables.Controls["txtClient"].Text;
            report3["Contractor"] = reportVariables.Controls["txtContractor"].Text;
            report3["CustomerNo"] = reportVariables.Controls["txtCustomer"].Text;
            report3["Inspect"] = reportVariables.Controls["txtInspect"].Text;
            report3["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;

            report1["CustomerNo"] = reportVariables.Controls["txtCustomer"].Text;
            report2["CustomerNo"] = reportVariables.Controls["txtCustomer"].Text;

            report1["Inspect"] = reportVariables.Controls["txtInspect"].Text;
            report2["Inspect"] = reportVariables.Controls["txtInspect"].Text;

            report1["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;
            report2["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;
        }
    }
}
