using System;
using System.Drawing;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;
using GarreBex.Reports.Localization;
using NLog;

namespace GarreBex.Reports
{
    /// <summary>
    /// Report wizard for the selected appliances: first the registered report types (Reports.AvailableReports), then
    /// the appliances the chosen report covers. Preview builds the report for viewing, Design opens its templates in
    /// the designer (editable reports only); either is offered only when the report can be displayed, so a report for
    /// licensed instruments needs licensed appliances. The dialog closes once a report was made.
    /// </summary>
    public class ReportSelection : Form
    {
        private readonly Logger logger = LogManager.GetCurrentClassLogger();
        private readonly ReportDialogSteps steps = new ReportDialogSteps();
        private readonly ReportTypeStep reportTypeStep;
        private readonly ApplianceStep applianceStep;
        private readonly Button backButton, nextButton, previewButton, designButton, closeButton;

        public ReportSelection(ApplianceRowCollection appliances)
        {
            Text = ReportRes.Reports;
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            var pagePanel = new Panel { Name = "pagePanel", Dock = DockStyle.Fill };
            var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            closeButton = new Button { Name = "closeButton", Text = Res.Close, DialogResult = DialogResult.Cancel };
            designButton = new Button { Name = "designButton", Text = Res.Edit };
            previewButton = new Button { Name = "previewButton", Text = Res.OK };
            nextButton = new Button { Name = "nextButton", Text = ">>" };
            backButton = new Button { Name = "backButton", Text = "<<" };
            buttonPanel.Controls.AddRange(new Control[] { closeButton, designButton, previewButton, nextButton, backButton });
            Controls.Add(pagePanel);
            Controls.Add(buttonPanel);
            CancelButton = closeButton;

            foreach (Report report in Reports.AvailableReports)
                report.Appliances = appliances;

            reportTypeStep = new ReportTypeStep(pagePanel) { Collection = Reports.AvailableReports };
            reportTypeStep.CreateStep();
            reportTypeStep.SelectedReportChanged += reportTypeStep_SelectedReportChanged;
            applianceStep = new ApplianceStep(pagePanel);
            applianceStep.CreateStep();
            steps.Add(reportTypeStep);
            steps.Add(applianceStep);

            backButton.Click += delegate { steps.ShowPreviousPage(); updateButtons(); };
            nextButton.Click += delegate { steps.ShowNextPage(); updateButtons(); };
            previewButton.Click += delegate { createReport(true); };
            designButton.Click += delegate { createReport(false); };
            updateButtons();
        }

        private bool canCreate
        {
            get { return reportTypeStep.SelectedReport != null && reportTypeStep.SelectedReport.CanBeDisplayed(); }
        }

        /// <summary>The appliance step is rebuilt for the report now chosen.</summary>
        private void reportTypeStep_SelectedReportChanged(object sender, EventArgs e)
        {
            Report report = reportTypeStep.SelectedReport as Report;
            applianceStep.Collection = report == null || !canCreate ? null : report.removeNotSupported(report.Appliances);
            applianceStep.CreateStep();
            updateButtons();
        }

        private void updateButtons()
        {
            backButton.Enabled = !steps.IsFirstPage();
            nextButton.Enabled = canCreate && !steps.IsLastPage();
            previewButton.Enabled = canCreate;
            designButton.Enabled = canCreate && reportTypeStep.SelectedReport.IsEditable;
        }

        /// <summary>The report class does its work when it is made: it asks for the report variables, then shows
        /// or designs the report. A failure is logged and shown, and the dialog stays open.</summary>
        private void createReport(bool previewMode)
        {
            try
            {
                reportTypeStep.SelectedReport.GetStiReport(previewMode);
            }
            catch (Exception ex)
            {
                Exception cause = ex.InnerException ?? ex;
                logger.Error(cause, "Report failed");
                UIHelper.MessageBoxError(cause.Message);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
