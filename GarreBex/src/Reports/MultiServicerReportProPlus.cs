/*
 * Builds a three-part test report from a selection of appliances: a cover page bound to the
 * referenced testers, a flat results table and a faults page. InitializeDatas runs first and fills
 * both tables and the cover values in firstPageVariables. The three reports are then loaded, bound
 * and compiled in order, and their variables are set afterwards. In preview the cover and results
 * table are joined into one centimetre-based document, with the faults page added only when a
 * fault was found; otherwise the designer opens. No try block wraps this work, so a load or
 * compile error reaches the caller.
 */
using System;
using System.Data;
using GarreBex.BusinessLayer;
using Stimulsoft.Report;
using System.Windows.Forms;
using Stimulsoft.Report.Events;
using Stimulsoft.Report.Units;
using GarreBex.Main;
using GarreBex.Reports.Localization;
using System.Globalization;

namespace GarreBex.Reports
{
    /// <summary>
    /// Cover page, results table and a faults page; the faults page is added only when faults are
    /// found.
    /// </summary>
    class MultiServicerReportProPlus : PATZVEHProPlus
    {
        /// <summary>
        /// Flat results table from ExportDataTableCreator, registered as "Datas" for the results
        /// page.
        /// </summary>
        private DataTable table;
        /// <summary>
        /// Per-result rows that feed the faults page and also supply the cover dates and the fault
        /// flag.
        /// </summary>
        private TestResultsDataSet.MultiservicerReportDataDataTable multiServicerTable;

        public MultiServicerReportProPlus(ApplianceRowCollection appliancesParameter,bool previewMode)
        {
            reportVariables = new ReportVariables();
            reportVariables.ShowDialog();
            // If Con is false after the dialog, no data is loaded and no report is built.
            if (!reportVariables.Con)
            {
                return;
            }
            InitializeDatas(appliancesParameter);
            LogoManager images = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
            report1 = GetStimulsoftReportFile(@"images//Report//ZVEHPATReport1.mrt");
            report1.GlobalizationManager = GlobalizedManager;
            report1.RegData(appliancesParameter.FindReferencedPats());
            // The watermark suffix is the first two letters of the registry culture, so "de-DE"
            // gives "de". Unlike the detailed report, there is no file check and no English
            // fallback.
            report1.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//PATZVEH//PATZVEH1_{0}.png"");", RegistrySettings.GetCulture().Substring(0,2));

            if (previewMode == true)
            {
                setLogos(report1, images);
            }
            report1.Compile();

            report2 = GetStimulsoftReportFile(@"images//Report//MultiServicerReport.mrt");
            report2.GlobalizationManager = GlobalizedManager;
            report2.RegData("Datas", table);
            report2.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//MultiZVEH//MultiZVEH_{0}.png"");", RegistrySettings.GetCulture().Substring(0, 2));
            
            if (previewMode == true)
            {
                setLogos(report2, images);
            }
            report2.Compile();

            report3 = GetStimulsoftReportFile(@"images//Report//ZVEHPATReport3Multi.mrt");
            report3.GlobalizationManager = GlobalizedManager;
            // The faults page is always compiled, even when it is left out of the preview.
            report3.RegData(multiServicerTable);
            report3.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//PATZVEH//PATZVEH3_{0}.png"");", RegistrySettings.GetCulture().Substring(0, 2));
            if (previewMode == true)
            {
                setLogos(report3, images);
            }
            report3.Compile();
            
            addVariablesToReport();
            addMIandSerials(appliancesParameter.FindReferencedPats(), report1);
            addVariableToAllReports("ReportName1", ReportRes.ElsalixProPlusMI2170);
            if (previewMode == true)
            {
                makeEditableReport(true);
                StiReport report = new StiReport();
                report.ReportName = ReportRes.ElsalixProPlusMI2170;
                // Set after compilation through the indexer; the same flag decides below whether
                // the faults page joins the preview.
                report1["IsFaultsFound"] = firstPageVariables.FaultsFound;
                report.Unit = StiUnit.Centimeters;
                report1.Unit = StiUnit.Centimeters;
                report.SubReports.Add(report1);
                report2.Unit = StiUnit.Centimeters;
                report.SubReports.Add(report2);
                // report3 is included only when InitializeDatas found a status other than 1.
                if (firstPageVariables.FaultsFound == true)
                {
                    report3.Unit = StiUnit.Centimeters;
                    report.SubReports.Add(report3);
                }
                report.GlobalizationManager = GlobalizedManager;
                report.Render(true);
                report.Show(true);
            }
            else
            {
                designReport();
            }
        }

        protected override void InitializeDatas(ApplianceRowCollection appliancesParameter)
        {
            ExportDataTableCreator datatable = new ExportDataTableCreator(appliancesParameter);
            table = datatable.CreateResults(false);
            table.TableName = "Datas";
            // Uses the thread's current culture name, which can differ from the registry culture
            // used for the watermarks.
            multiServicerTable = TestResultsDataSet.GetMultiServicerReportData(appliancesParameter, CultureInfo.CurrentCulture.Name);
            firstPageVariables = new ReportData();
            // Seeds the minimum search; if no row has a retest date, NextInspection stays
            // DateTime.MaxValue.
            firstPageVariables.NextInspection = DateTime.MaxValue;
            // The start date is taken from the first row when there is one.
            if (multiServicerTable.Count > 0)
            {
                // Seeding from a real row makes the minimum search start at an actual test date
                // rather than the ReportData default. With no rows, StartTesting keeps that
                // default.
                firstPageVariables.StartTesting = multiServicerTable[0].TestDate;
            }
            // Example: rows with test dates on days 3, 1 and 5 give StartTesting day 1 and
            // EndTesting day 5, provided the EndTesting default is earlier than day 3.
            for (int i = 0; i < multiServicerTable.Count; i++) {
                TestResultsDataSet.MultiservicerReportDataRow row = multiServicerTable[i];
                // Marks that a fault was found; dates of every row are still checked.
                if (row.IsResultStatusNull() || row.ResultStatus != 1)
                {
                    firstPageVariables.FaultsFound = true;
                }
                if (DateTime.Compare(row.TestDate, firstPageVariables.StartTesting) < 0)
                {
                    firstPageVariables.StartTesting = row.TestDate;
                }
                if (DateTime.Compare(row.TestDate, firstPageVariables.EndTesting) > 0)
                {
                    firstPageVariables.EndTesting = row.TestDate;
                }
                if (!row.IsRetestDateNull() && DateTime.Compare(row.RetestDate, firstPageVariables.NextInspection) < 0)
                {
                    firstPageVariables.NextInspection = row.RetestDate;
                }
            }
        }
    }
}
