/*
 * Builds and shows a single appliance-list report grouped by room, or opens it in the designer
 * instead. The constructor first runs a modal details dialog with the client, contractor,
 * representative and inspector fields hidden, and stops early when the dialog's Con flag is false.
 * It then regroups the appliance rows into per-room entries and loads the culture-specific
 * template. It binds those entries as the Data source and compiles the template. Only after
 * compiling does it write the dialog's customer, inspection and order texts and the report title
 * into the report's variables.
 */
using GarreBex.BusinessLayer;
using GarreBex.Util;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report;
using Stimulsoft.Report.Events;
using GarreBex.Reports.Localization;
using Stimulsoft.Base.Drawing;
using GarreBex.Main;
using Stimulsoft.Report.Units;
using Stimulsoft.Report.Components;
using GarreBex.Main.CustomFormatters;
using System.Windows.Forms;
using GarreBex.InstrumentPlugins;

namespace GarreBex.Reports
{
    public class PATZVEHPro : PATZVEHReport
    {
        protected StiReport report2;
        protected ReportVariables reportVariables;

        public PATZVEHPro()
        {
        }

        public PATZVEHPro(GarreBex.BusinessLayer.ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            InitializeVariables();

            // Con is read after the dialog has closed; when it is false nothing is loaded and
            // report2 stays null.
            if (!reportVariables.Con)
            {
                return;
            }

            InitializeDatas(appliancesParameter);

            report2 = GetStimulsoftReportFile(string.Format("images//Report//ZVEHPATReport2{0}.mrt", cultureString));
            report2.GlobalizationManager = new GlobalizationManager(GarreBex.Reports.Localization.ReportRes.ResourceManager.BaseName, new System.Globalization.CultureInfo(RegistrySettings.GetCulture()));
            // The watermark image is chosen by the first two characters of the culture, so a
            // culture of "de-DE" loads PATZVEH2_de.png; the script runs when rendering begins.
            report2.BeginRenderEvent.Script = string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//PATZVEH//PATZVEH2_{0}.png\");", RegistrySettings.GetCulture().Substring(0, 2));

            report2.RegData("Data", appliances);

            LogoManager logoManager = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");

            if (previewMode)
            {
                // Logos are attached only for preview; the designer path opens the template
                // without them.
                setLogos(report2, logoManager);
            }
            
            report2.Compile();
            // Variable values are assigned after Compile so they reach the compiled report
            // instance that is then rendered.
            addReportData();
            report2["ReportName1"] = string.Format(ReportRes.ElsalixPatPro, VersionDependencies.getProName());
            setPassFailChar(report2, ReportRes.PassChar, ReportRes.FailChar, ReportRes.CPassChar, ReportRes.CFailChar);

            if (previewMode)
            {
                makeEditableReport(false);
                
                report2.ReportName = string.Format(ReportRes.ElsalixPatPro, VersionDependencies.getProName());

                report2.Unit = StiUnit.Centimeters;
                report2.Render(true);
                report2.Show(true);
            }
            else
            {
                report2.Design();
            }
        }

        protected void addReportData()
        {
            // Reads the dialog's text boxes by control name, so it relies on reportVariables
            // having been shown and on report2 being compiled; the constructor calls it only after
            // both.
            report2["CustomerNo"] = reportVariables.Controls["txtCustomer"].Text;
            report2["Inspect"] = reportVariables.Controls["txtInspect"].Text;
            report2["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;
        }

        protected void InitializeVariables()
        {
            reportVariables = new GarreBex.ReportVariables();
            // The representative, inspector, client and contractor inputs are hidden because this
            // report reads only the customer, inspection and order text boxes afterwards.
            reportVariables.Controls["txtClientRep"].Visible = false;
            reportVariables.Controls["txtInspector"].Visible = false;
            reportVariables.Controls["cbClientRep"].Visible = false;
            reportVariables.Controls["cbInspector"].Visible = false;
            reportVariables.Controls["lbClientRep"].Visible = false;
            reportVariables.Controls["lbInspector"].Visible = false;

            reportVariables.Controls["txtClient"].Visible = false;
            reportVariables.Controls["cbClient"].Visible = false;
            reportVariables.Controls["lbClient"].Visible = false;
            reportVariables.Controls["txtContractor"].Visible = false;
            reportVariables.Controls["cbContractor"].Visible = false;
            reportVariables.Controls["lbContractor"].Visible = false;

            reportVariables.AutoSize = true;
            reportVariables.StartPosition = FormStartPosition.CenterScreen;

            // Blocks until the user closes the dialog; the caller then checks Con.
            reportVariables.ShowDialog();
        }

        protected override void InitializeDatas(ApplianceRowCollection appliancesParameter)
        {
            // Unlike the base version, this fills only the per-room list; failedAppliances and the
            // first-page dates and fault flag are not set here.
            this.appliances = new RoomPATReportCollection();

            RoomPATReport roomPatReport = new RoomPATReport();

            foreach (BrowserDataSet.AppliancesRow applianceRow in appliancesParameter)
            {
                // Rows are grouped by consecutive runs of PremisesId, so the input should be
                // sorted by room: ids 5, 5, 7, 5 give three entries (room 5 with two rows, room 7,
                // then room 5 again).
                if (roomPatReport.RoomId != applianceRow.PremisesId)
                {
                    // A RoomId of 0 is treated as no room, so the starting placeholder is not
                    // added when the first real room begins.
                    if (roomPatReport.RoomId != 0)
                    {
                        this.appliances.Add(roomPatReport);
                    }

                    roomPatReport = new RoomPATReport();

                    roomPatReport.RoomId = applianceRow.PremisesId;

                    roomPatReport.Project = applianceRow.PremisesRow.ProjectsRow.Name;

                    // A parent premises, when present, supplies the building name; premises
                    // without a parent get an empty building.
                    if (applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                    {
                        roomPatReport.Building = applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                    }
                    else
                    {
                        roomPatReport.Building = string.Empty;
                    }

                    roomPatReport.RoomName = applianceRow.PremisesRow.Name;
                }

                roomPatReport.PatReportAppliancesCollection.Add(new PATStiReportAppliance(applianceRow));
            }

            // Adds the last open group, which the loop never closes; with an empty input nothing
            // is added and appliances stays empty.
            if (roomPatReport.RoomId != 0)
            {
                this.appliances.Add(roomPatReport);
            }
        }
    }
}
