/*
 * Shows the appliance test results as one flat table instead of grouped rooms. InitializeVariables
 * must leave reportVariables set, and the constructor stops when Con is false. InitializeDatas
 * then builds the table with ExportDataTableCreator, and the table is registered under its own
 * name. In preview the report is compiled, titled, rendered and shown; otherwise it opens directly
 * in the designer.
 */
using System.Data;
using Microsoft.Win32;
using GarreBex.BusinessLayer;
using GarreBex.Main;
using Stimulsoft.Report;
using Stimulsoft.Report.Events;
using Stimulsoft.Report.Units;

namespace GarreBex.Reports
{
    class MultiServicerReportPro : PATZVEHPro
    {
        /// <summary>
        /// Result table that InitializeDatas creates; it is null until then.
        /// </summary>
        DataTable table;

        public MultiServicerReportPro(ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            InitializeVariables();
            if (!reportVariables.Con)
            {
                return;
            }
            InitializeDatas(appliancesParameter);
            LogoManager images = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
            report2 = GetStimulsoftReportFile(@"images//Report//MultiServicerReport.mrt");
            report2.GlobalizationManager = GlobalizedManager;
            // The watermark culture is the first two characters of GetCulture, not the culture
            // field, so a fallback to English elsewhere does not reach it. A culture string
            // shorter than two characters makes Substring throw.
            report2.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//pages//MultiZVEH//MultiZVEH_{0}.png"");", RegistrySettings.GetCulture().Substring(0, 2));

            if (previewMode == true)
            {
                setLogos(report2, images);
            }

            // Registered under the table's own name, "Datas".
            report2.RegData(table.TableName, table);
            report2.Compile();
            if (previewMode == true)
            {
                makeEditableReport(false);

                addReportData();
                report2.ReportName = GarreBex.Reports.Localization.ReportRes.ElsalixProMI2170;

                report2["ReportName1"] = GarreBex.Reports.Localization.ReportRes.ElsalixProMI2170;
                report2.Unit = StiUnit.Centimeters;
                report2.Render(true);
                report2.Show(true);
            }
            else
            {
                // Opens report2 in the designer itself rather than through designReport.
                report2.Design();

            }
        }
        /// <summary>
        /// The template expects its data source to be named "Datas", which is the name given to the
        /// table here.
        /// </summary>
        protected override void InitializeDatas(ApplianceRowCollection appliancesParameter)
        {
            ExportDataTableCreator datatable = new ExportDataTableCreator(appliancesParameter);
            table = datatable.CreateResults(false);
            table.TableName = "Datas";
        }
    }
}
