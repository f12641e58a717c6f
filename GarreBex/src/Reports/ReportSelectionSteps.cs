/*
 * Builds the pages of the report wizard's two steps and moves between them. Each step keeps its
 * pages in a host control that both steps share. CreateStep disposes the old pages and adds new,
 * hidden ones made by the subclass's CreatePages. showPage hides every control of the host before
 * showing one page, so one page of either step is visible at a time. ReportTypeStep lists report
 * types and raises SelectedReportChanged when the list selection changes; ApplianceStep lists its
 * Collection's appliances in pages of PageSize rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;
using GarreBex.Reports.Localization;

namespace GarreBex.Reports
{
    /// <summary>
    /// A wizard step of ReportSelection: CreateStep builds its pages from Collection into the host control; showing a
    /// page hides the others of the host and enables it.
    /// </summary>
    public abstract class ReportDialogStep : IReportDialogStep
    {
        private readonly Control host;
        protected readonly List<ReportPage> pages = new List<ReportPage>();
        /// <summary>
        /// -1 while no page is shown. With it IsFirstPage is true, and IsLastPage is true only when
        /// the step has no pages.
        /// </summary>
        private int currentPageIndex = -1;

        protected ReportDialogStep(Control host)
        {
            this.host = host;
        }

        public event EventHandler CurrentPageIndexChanged;

        public IList Collection { get; set; }
        public ReportPage Page { get; set; }

        public int CurrentPageIndex
        {
            get { return currentPageIndex; }
        }

        public int PageCount
        {
            get { return pages.Count; }
        }

        /// <summary>Replaces the pages of this step by new ones made from Collection.</summary>
        public void CreateStep()
        {
            // The old pages are removed from the host and disposed before new ones are made, so
            // rebuilding the appliance step on each report change leaves no stale pages in the
            // shared host.
            foreach (ReportPage page in pages)
            {
                host.Controls.Remove(page);
                page.Dispose();
            }
            pages.Clear();
            currentPageIndex = -1;
            foreach (ReportPage page in CreatePages())
            {
                page.Dock = DockStyle.Fill;
                // New pages start hidden; one appears only through showPage.
                page.Visible = false;
                pages.Add(page);
                host.Controls.Add(page);
            }
        }

        protected abstract IEnumerable<ReportPage> CreatePages();

        public bool IsFirstPage()
        {
            return currentPageIndex <= 0;
        }

        public bool IsLastPage()
        {
            // With one page at index 0, 0 >= 0 makes it the last page as well as the first.
            return currentPageIndex >= pages.Count - 1;
        }

        public void ShowFirstPage()
        {
            showPage(0);
        }

        public void ShowLastPage()
        {
            showPage(pages.Count - 1);
        }

        public bool ShowNextPage()
        {
            // The guard stops stepping past the end and returns false; showPage's range check
            // would return false there as well.
            return !IsLastPage() && showPage(currentPageIndex + 1);
        }

        public bool ShowPreviousPage()
        {
            return !IsFirstPage() && showPage(currentPageIndex - 1);
        }

        private bool showPage(int index)
        {
            if (index < 0 || index >= pages.Count)
                return false;
            // Hides every control of the host, not only this step's pages, because both steps add
            // their pages to the same host.
            foreach (Control control in host.Controls)
                control.Visible = false;
            Page = pages[index];
            Page.Enabled = true;
            Page.Visible = true;
            currentPageIndex = index;
            // Raised only after Page and currentPageIndex are set, so handlers see the new page.
            if (CurrentPageIndexChanged != null)
                CurrentPageIndexChanged(this, EventArgs.Empty);
            return true;
        }
    }

    /// <summary>A page of a title, a list and a note below it.</summary>
    public class ReportListPage : ReportPage
    {
        private readonly Panel topPanel = new Panel { Dock = DockStyle.Top, Height = 28 };
        private readonly Panel middlePanel = new Panel { Dock = DockStyle.Fill };
        private readonly Panel bottomPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };

        public ReportListPage(string title, params string[] columns)
        {
            // The title uses a bold copy of the page's font.
            topPanel.Controls.Add(new Label { Text = title, Dock = DockStyle.Fill, Font = new Font(Font, FontStyle.Bold) });
            List = new ListView { Name = "list", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            foreach (string column in columns)
                List.Columns.Add(column, 180);
            middlePanel.Controls.Add(List);
            Note = new Label { Name = "note", Dock = DockStyle.Fill };
            bottomPanel.Controls.Add(Note);
            // middlePanel is added first, and WinForms docks later-added controls first, so the
            // filled panel gets only the space the top and bottom panels leave.
            Controls.Add(middlePanel);
            Controls.Add(topPanel);
            Controls.Add(bottomPanel);
        }

        public ListView List { get; private set; }
        public Label Note { get; private set; }

        public override Panel TopPanel
        {
            get { return topPanel; }
        }

        public override Panel MiddlePanel
        {
            get { return middlePanel; }
        }

        public override Panel BottomPanel
        {
            get { return bottomPanel; }
        }
    }

    /// <summary>
    /// First step: the report types of Collection with the appliances each would cover. A report that cannot be
    /// displayed for these appliances is greyed out; its note tells the instruments it supports.
    /// </summary>
    public class ReportTypeStep : ReportDialogStep
    {
        public ReportTypeStep(Control host) : base(host)
        {
        }

        public event EventHandler SelectedReportChanged;

        public IReportType SelectedReport { get; private set; }

        protected override IEnumerable<ReportPage> CreatePages()
        {
            var page = new ReportListPage(ReportRes.Reports, ReportRes.Reports, Res.ApplianceCount, Res.Instrument);
            foreach (IReportType report in Collection)
            {
                var item = new ListViewItem(new[] { report.DisplayName, report.GetApplianceSummary(), report.SupportedInstruments })
                {
                    Tag = report, ToolTipText = report.GetToolTipText()
                };
                // A report that cannot be displayed stays selectable; ReportSelection disables its
                // buttons through CanBeDisplayed.
                if (!report.CanBeDisplayed())
                    item.ForeColor = SystemColors.GrayText;
                page.List.Items.Add(item);
            }
            page.List.ShowItemToolTips = true;
            // The handler is attached to each new list, so it is attached again whenever
            // CreateStep runs.
            page.List.SelectedIndexChanged += delegate
            {
                // MultiSelect is off, so the first selected item is the only one. Its Tag holds
                // the report set above, and no selection gives null.
                SelectedReport = page.List.SelectedItems.Count == 0 ? null : (IReportType)page.List.SelectedItems[0].Tag;
                page.Note.Text = SelectedReport == null ? "" : SelectedReport.Description + Environment.NewLine + SelectedReport.GetToolTipText();
                if (SelectedReportChanged != null)
                    SelectedReportChanged(this, EventArgs.Empty);
            };
            yield return page;
        }
    }

    /// <summary>Second step: the appliances of Collection that go into the report, a page per PageSize of them.</summary>
    public class ApplianceStep : ReportDialogStep
    {
        public const int PageSize = 20;

        public ApplianceStep(Control host) : base(host)
        {
        }

        protected override IEnumerable<ReportPage> CreatePages()
        {
            int count = Collection == null ? 0 : Collection.Count;
            // The first == 0 test makes at least one page even for an empty Collection. For
            // example, count 45 gives first = 0, 20 and 40, which is three pages; count 0 gives
            // one empty page.
            for (int first = 0; first == 0 || first < count; first += PageSize)
            {
                var page = new ReportListPage(Res.ApplianceCount + ": " + count, Res.ApplianceId, Res.ApplianceName, Res.Location, Res.Instrument, Res.Status);
                // Stops at count on the last, partial page: with count 45 and first 40, rows 40 to
                // 44.
                for (int i = first; i < Math.Min(first + PageSize, count); i++)
                {
                    // Each item of Collection is cast to an appliance row, so an item of any other
                    // type throws InvalidCastException.
                    var appl = (BrowserDataSet.AppliancesRow)Collection[i];
                    page.List.Items.Add(new ListViewItem(new[]
                    {
                        appl.IsApplianceTagNull() ? "" : appl.ApplianceTag, appl.IsApplianceNameNull() ? "" : appl.ApplianceName,
                        appl.PremisesRow.Name, appl.PATSRow == null ? "" : appl.PATSRow.Name,
                        appl.IsStatusNull() ? "" : Main.Common.GetStatusText(appl.Status)
                    }));
                }
                // Shows the page's 1-based row range, such as "41 - 45"; an empty Collection gives
                // "1 - 0".
                page.Note.Text = string.Format("{0} - {1}", first + 1, Math.Min(first + PageSize, count));
                yield return page;
            }
        }
    }
}
