/*
 * Builds and shows a check-box inspection report from the Stimulsoft template CheckBoxReport.mrt.
 * Each data constructor first runs InitializeVariables, which hides the client, contractor,
 * inspector and representative inputs on a ReportVariables dialog and then shows it. If
 * reportVariables.Con is false afterwards, nothing else happens. Otherwise the list is registered
 * as "dataItems", the template is compiled, and the dialog's customer, inspection and order texts
 * plus resource strings are written into report variables. With preview true the report is
 * rendered and shown; with false it opens in the designer.
 */
using System;

using GarreBex.Main;
using GarreBex.Reports.Localization;
using GarreBex.InstrumentPlugins;
using System.Globalization;

namespace GarreBex.Reports
{
    public class CheckBoxReport : ZVEHReport
    {
        /// <summary>
        /// Holds the loaded template; it stays null when a constructor returns early because Con is
        /// false.
        /// </summary>
        protected Stimulsoft.Report.StiReport checkBoxReport;
        /// <summary>
        /// Holds the header-input dialog; it is created and shown in InitializeVariables and later
        /// read by addReportData.
        /// </summary>
        protected ReportVariables reportVariables;

        /// <summary>
        /// Does no setup, so both fields stay null.
        /// </summary>
        public CheckBoxReport()
        {
        }
        
        public CheckBoxReport(CheckBoxList checkBoxListItems, bool preview)
        {
            InitializeVariables();
            // Returns before the template is loaded when Con is false after the dialog closes.
            if (!reportVariables.Con) return;
            checkBoxReport = GetStimulsoftReportFile("images//Report//CheckBoxReport.mrt");
            checkBoxReport.GlobalizationManager = new GlobalizationManager(ReportRes.ResourceManager.BaseName, new System.Globalization.CultureInfo(RegistrySettings.GetCulture()));
            // The data is registered before Compile so the compiled report can bind to dataItems.
            checkBoxReport.RegData("dataItems", (object)checkBoxListItems);
            LogoManager logoMngr = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
            // Logos are applied only for preview, so the designer path opens without them.
            if (preview) setLogos(checkBoxReport, logoMngr);
            checkBoxReport.Compile();
            // Variable values are set after Compile so they go to the compiled report instance.
            addReportData();
            checkBoxReport["MainReportName"] = ReportRes.TestInstrumentRecords;
            setPassFailChar(checkBoxReport, ReportRes.PassChar, ReportRes.FailChar, ReportRes.CPassChar, ReportRes.CFailChar);
            if (preview)
            {
                // Passes false here, while the CheckBoxReportItemsCollection constructor passes
                // true.
                makeEditableReport(false);
                checkBoxReport.ReportName = ReportRes.ElsalixPatPro;
                checkBoxReport.Unit = Stimulsoft.Report.Units.StiUnit.Centimeters;
                checkBoxReport.Render(true);
                checkBoxReport.Show(true);
            }
            else
            {
                checkBoxReport.Design();
            }
        }

        /// <summary>
        /// Follows the same sequence as the CheckBoxList constructor, but passes true to
        /// makeEditableReport and catches any exception raised from logo loading onward.
        /// </summary>
        public CheckBoxReport(CheckBoxReportItemsCollection listItems, bool preview)
        {
            InitializeVariables();
            if (!reportVariables.Con) return;
            checkBoxReport = GetStimulsoftReportFile("images//Report//CheckBoxReport.mrt");
            checkBoxReport.GlobalizationManager = new GlobalizationManager(ReportRes.ResourceManager.BaseName, new System.Globalization.CultureInfo(RegistrySettings.GetCulture()));
            checkBoxReport.RegData("dataItems", (object)listItems);
            try
            {
                LogoManager logoMngr = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
                if (preview) setLogos(checkBoxReport, logoMngr);
                checkBoxReport.Compile();
                addReportData();
                checkBoxReport["MainReportName"] = ReportRes.TestInstrumentRecords;
                setPassFailChar(checkBoxReport, ReportRes.PassChar, ReportRes.FailChar, ReportRes.CPassChar, ReportRes.CFailChar);
                if (preview)
                {
                    makeEditableReport(true);
                    checkBoxReport.ReportName = ReportRes.ElsalixPatPro;
                    checkBoxReport.Unit = Stimulsoft.Report.Units.StiUnit.Centimeters;
                    checkBoxReport.Render(true);
                    checkBoxReport.Show(true);
                }
                else
                {
                    checkBoxReport.Design();
                }
            }
            catch (Exception ex)
            {
                // The exception is only written to the console, so the report may be left partly
                // built and nothing is shown.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies three text boxes from the dialog into report variables; InitializeVariables must
        /// have run first, and the call should come after Compile.
        /// </summary>
        protected void addReportData()
        {
            checkBoxReport["CustomerNo"] = reportVariables.Controls["txtCustomer"].Text;
            checkBoxReport["Inspect"] = reportVariables.Controls["txtInspect"].Text;
            checkBoxReport["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;
        }
        
        protected void InitializeVariables()
        {
            reportVariables = new ReportVariables();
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

            // Set after the controls are hidden, so the dialog can size itself to the fields left
            // visible.
            reportVariables.AutoSize = true;
            reportVariables.ShowDialog();
        }
    }
}
