/*
 * MainForm is the application's main window. It shows projects, premises and appliances from
 * BrowserDataSet in either a tree browser or a grid browser, and shows the selected appliance's
 * details and test results in the right-hand split container. Selection events from both browsers
 * lead to browser_AfterSelect, which refreshes the toolbar and starts a BackgroundWorker; that
 * worker goes back to the UI thread through Invoke to fill the results grid and the
 * past-measurement list. Before saving, switching view, filtering, archiving or closing,
 * endCurrentEdit pushes pending control edits into the data rows. The appliance binding filter is
 * built from the customization query, the MarkedForArchiveChange flag and the instrument combo.
 * Window layout, splitter positions, grid columns and the chosen browser are kept in application
 * settings.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GarreBex.BrowserCustomization;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.BusinessLayer.License;
using GarreBex.BusinessLayer.Utility;
using GarreBex.Commands;
using GarreBex.Communication;
using GarreBex.Controls;
using GarreBex.DataboundTreeView;
using GarreBex.InstrumentPlugins;
using GarreBex.Install;
using GarreBex.Main;
using GarreBex.Main.Communication;
using GarreBex.Main.Properties;
using GarreBex.ProjectBrowser;
using GarreBex.Reports;
using GarreBex.UndoRedo;
using GarreBex.Util;
using GarreBex.WindowsComponents;
using NLog;
using ICSharpCode.SharpZipLib;
using Stimulsoft.Base.Services;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;


#endregion

namespace GarreBex
{
    public partial class MainForm : Form
    {
        #region Fields

        /// <summary>
        /// NLog logger shared by all instances; used for filter, sort and report-setup failures and
        /// for export errors.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Pattern used by getFilePath: {0} is the user's application data folder, {1} to {3} are
        /// year, month and day formatted "00", and {4} is a postfix such as "trace", "error" or
        /// "transfer".
        /// </summary>
        private readonly string logPathPattern = "{0}\\Elsalix\\PATLinkPRO\\logs\\{1}-{2}-{3}_{4}.txt";
        /// <summary>
        /// Scratch key for debugExportToCRT_Click. It holds the last key produced by
        /// Util.Ambivalence.GetUniqueKey or read from a dictionary; "-1" is written as ParentID
        /// when no parent key is found.
        /// </summary>
        private string uniqueCode = "-1";

        /// <summary>
        /// Appliances selected for the CRT export; filled at the start of debugExportToCRT_Click.
        /// </summary>
        private ApplianceRowCollection appliances;
        /// <summary>
        /// Maps ApplianceId to the export key written as the Appliance element's ID attribute.
        /// </summary>
        private Dictionary<int, string> applDict;
        /// <summary>
        /// Maps PremisesId to the export key of a Building or Room element. Both element kinds
        /// share this map, so a premises is written only once per export and later rooms and
        /// appliances can look up its key as their ParentID.
        /// </summary>
        private Dictionary<int, string> premisesDict;
        /// <summary>
        /// Maps ProjectId to the key of its Project element, so each project is written once and
        /// buildings and rooms can reference it.
        /// </summary>
        private Dictionary<int, string> projectDict;
        /// <summary>
        /// Maps ValidatorId to an export key, so repeated validators reuse the same Key attribute.
        /// </summary>
        private Dictionary<int, string> validatorsDict;
        /// <summary>
        /// Distinct PATS rows of the exported appliances, collected while the export loop runs.
        /// </summary>
        private List<BrowserDataSet.PATSRow> pats;


        /// <summary>
        /// Added to Opacity on each opacityTimer tick. The designer starts the form at Opacity 0
        /// with a 10 ms interval, so about ten ticks bring the form to full opacity.
        /// </summary>
        private readonly double opacityIncrement = .1;
        /// <summary>
        /// Search query from the browser customization dialog, stored by form_ApplySettings;
        /// SetSourceFilter adds the archive and instrument conditions to it.
        /// </summary>
        private string filter = string.Empty;
        /// <summary>
        /// Grid column to sort by; empty until customization is applied. In ApplyBrowserFilter, a
        /// name that is not a grid column makes the grid branch return without sorting.
        /// </summary>
        private string sortColumn = string.Empty;
        /// <summary>
        /// Tree node images, added in the order project, premises, appliance; Magenta is the
        /// transparent colour.
        /// </summary>
        private ImageList imageList;
        /// <summary>
        /// Tree state images: index 0 is the empty image and index 1 the attachment marker.
        /// </summary>
        private ImageList attachmentList;
        /// <summary>
        /// Receives add-project, add-premises and rename commands, plus edit commands from
        /// undoControl_Enter.
        /// </summary>
        private UndoCommandManager undoCommandManager = new UndoCommandManager();
        /// <summary>
        /// Context menu created in initBrowserContextMenu. It must exist before the CurrentBrowser
        /// setter runs, because the setter assigns its Browser.
        /// </summary>
        private BrowserContextMenuStrip browserContextMenuStrip;
        /// <summary>
        /// Restores the grid's column layout from settings at start-up; StoreUserSettings
        /// serializes it back.
        /// </summary>
        private DataGridViewSettings gridBrowserSettings;
        /// <summary>
        /// ApplianceId whose results are on screen, or -1 before any. worker_DoWork rebuilds the
        /// past-measurement list only when the appliance differs from this.
        /// </summary>
        private int shownResultsApplianceId = -1;
        /// <summary>
        /// Set true by MainForm_FormClosing and false when the user cancels the save prompt;
        /// exitItem_Click reads it after Close to decide whether to end the process.
        /// </summary>
        private bool isClosing = true;
        /// <summary>
        /// False shows current data, true shows archived data. switchDataView toggles it and passes
        /// it to Fill; the context menu and NodeAdded also read it.
        /// </summary>
        private bool showArchivedData;
        /// <summary>
        /// Sort direction from customization; it starts as Ascending, the enum's zero value.
        /// </summary>
        private ListSortDirection sortDirection;
        /// <summary>
        /// False until browser customization settings have been applied once; toggleFilter uses it
        /// to apply the dialog's settings on the first use of the filter button.
        /// </summary>
        private bool defaultFilterSet;
        /// <summary>
        /// Backing field for CurrentBrowser; null until MainForm_Load assigns a browser.
        /// </summary>
        private IBrowser currentBrowser;
        /// <summary>
        /// The newest BackgroundWorker started by displayTestResults. Older workers compare
        /// themselves to it and drop their results.
        /// </summary>
        private BackgroundWorker lastWorker;
        /// <summary>
        /// Tree expand and selection states for the current-data view, captured while the filter is
        /// on and merged when it is turned off, so each view keeps its own layout.
        /// </summary>
        private NodeStateCollection currentNodeStates;
        /// <summary>
        /// Same as currentNodeStates, for the archived-data view.
        /// </summary>
        private NodeStateCollection archivedNodeStates;

        #endregion

        #region Constructors

        /// <summary>
        /// The order matters. Settings are upgraded before any setting is read, report localization
        /// and culture are set before InitializeComponent loads its resources, InitializeComponent2
        /// needs the designer's controls, and licenses are set last from the settings.
        /// </summary>
        public MainForm()
        {
            // Upgrade runs once; the SettingsUpgraded flag keeps it from running on later starts.
            if (!Properties.Settings.Default.SettingsUpgraded)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.SettingsUpgraded = true;
            }
            LoadStiConfig();
            // Runs before InitializeComponent, whose ApplyResources calls read localized resources
            // for the thread's UI culture.
            Common.SetCurrentCulture();
            SplashScreen.StatusText = Res.Initializing;
            InitializeComponent();
            InitializeComponent2();
            LicenseValidator.SetLicenses(Properties.Settings.Default.LicenseKeys);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Switches between tree and grid by reference. Assigning the browser that is already
        /// active does nothing; null is rejected.
        /// </summary>
        private IBrowser CurrentBrowser
        {
            get
            {
                return currentBrowser;
            }
            set
            {
                if (currentBrowser == value)
                {
                    return;
                }

                if (value == null)
                {
                    throw new Exception("This value cannot be null.");
                }

                currentBrowser = value;
                // The shared context menu acts on whichever browser is active.
                browserContextMenuStrip.Browser = currentBrowser;
                // Persisted as ToString so MainForm_Load can compare it with
                // treeBrowser.ToString() on the next start.
                Properties.Settings.Default.MainForm_CurrentBrowser = currentBrowser.ToString();
                if (currentBrowser is GridBrowser)
                {
                    // The hidden tree stops following the shared binding sources; the else branch
                    // calls UpdateDataBinding to rebuild it when the tree comes back.
                    treeBrowser.SuspendDataBinding();

                    // The grid is bound only while it is the active browser, and unbound in the
                    // else branch.
                    gridBrowser.DataSource = appliancesBindingSource;
                    setProjectDataVisibility(gridBrowser.IsAnyApplianceSelected());
                }
                else
                {
                    gridBrowser.DataSource = null;
                    treeBrowser.UpdateDataBinding();
                    setProjectDataVisibility(treeBrowser.SelectedNode != null);
                }
                // Visibility is set after rebinding so that the browser appearing is already
                // populated.
                treeBrowser.Visible = currentBrowser is TreeBrowser;
                gridBrowser.Visible = currentBrowser is GridBrowser;
            }
        }

        /// <summary>
        /// Row behind the appliances binding source's current item. Null is returned when binding
        /// is suspended, there is no current item, or the tree is active with a project or premises
        /// node selected. An exception thrown while checking falls through to the cast below.
        /// </summary>
        private BrowserDataSet.AppliancesRow currentAppliance
        {
            get
            {
                try
                {
                    if ((appliancesBindingSource == null) ||
                        appliancesBindingSource.IsBindingSuspended ||
                        (appliancesBindingSource.Current == null) ||
                        (isTreeBrowserActive &&
                         (treeBrowser.SelectedNode != null) &&
                         (treeBrowser.SelectedNode.NodeType != NodeType.Appliance)))
                    {
                        return null;
                    }
                }

                catch (Exception)
                {

                }
                // The as-cast yields null if the current row is not an AppliancesRow.
                return ((DataRowView)appliancesBindingSource.Current).Row as BrowserDataSet.AppliancesRow;
            }
        }

        /// <summary>
        /// Premises row under the premises binding source's current item, or null.
        /// newApplianceItem_Click passes it to AddAppliance as the parent.
        /// </summary>
        private BrowserDataSet.PremisesRow currentPremises
        {
            get
            {
                if (premisesBindingSource.Current == null)
                {
                    return null;
                }
                return ((DataRowView)premisesBindingSource.Current).Row as BrowserDataSet.PremisesRow;
            }
        }

        private bool isTreeBrowserActive
        {
            get
            {
                // Compares references; it is false while no browser has been assigned.
                return CurrentBrowser == treeBrowser;
            }
        }

        /// <summary>
        /// A new premises needs the tree, exactly one selected node that is not an appliance, and a
        /// zero-based level below MaxNodeLevels - 2. For example, with MaxNodeLevels 4, nodes at
        /// levels 0 and 1 may take a child premises and level 2 may not.
        /// </summary>
        private bool isPremisesAllowed
        {
            get
            {
                if (!isTreeBrowserActive)
                {
                    return false;
                }

                DataboundTreeNode node = treeBrowser.SelectedNode;
                // When the selection count is not 1, the && stops before node is dereferenced.
                return ((treeBrowser.SelectedNodes.Count == 1) &&
                        (node.NodeType != NodeType.Appliance) &&
                        (node.Level < Properties.Settings.Default.MaxNodeLevels - 2));
            }
        }

        /// <summary>
        /// Appliances can be added only under a single selected premises node in the tree.
        /// </summary>
        private bool isApplianceAllowed
        {
            get
            {
                if (!isTreeBrowserActive)
                {
                    return false;
                }

                DataboundTreeNode node = treeBrowser.SelectedNode;
                return ((treeBrowser.SelectedNodes.Count == 1) &&
                        (node.NodeType == NodeType.Premise));
            }
        }

        #endregion

        #region Main private methods

        /// <summary>
        /// Runtime setup after the designer code. It sets the title, hides some menu entries, works
        /// around Mono sizing and binding, applies the branded images, starts the fade-in, builds
        /// the context menu, sets layout limits, formats the measurement list, finds the help file
        /// and prepares both browsers.
        /// </summary>
        private void InitializeComponent2()
        {
            // The title is the long name, version and tag, each preceded by a space.
            Text = string.Format(" {0} {1} {2}", BusinessLayer.Properties.Configuration.ApplicationCALongName, BusinessLayer.Properties.Configuration.ApplicationCAVersion, BusinessLayer.Properties.Configuration.ApplicationTag);

            // These menu entries are hidden here whatever the designer set, so turning a feature
            // back on means changing these lines.
            advancedFunctionsToolStripMenuItem.Enabled = false;
            advancedFunctionsToolStripMenuItem.Visible = false;
            testInstrumentRecordsToolStripMenuItem.Enabled = false;
            testInstrumentRecordsToolStripMenuItem.Visible = false;
            importFromAPATToolStripMenuItem.Visible = false;
            exportToMESMToolStripMenuItem.Visible = false;
            // Mono sizes a tool strip's text box to its text, which left the empty search box no width.
            quickSearchTextBox.Control.MinimumSize = new Size(140, 0);
            // Mono's binding does not show a changed row again, so the status set by the function's details or by a delete is read back.
            resultsDataGridView.EditFunctionClicked += delegate { testStatusValueLabel.DataBindings["Text"].ReadValue(); };
            resultsDataGridView.DeleteFunctionClicked += delegate { testStatusValueLabel.DataBindings["Text"].ReadValue(); };

            // Replaces the designer's images and icon with the variants whose resource names end
            // in "CA".
            aboutHelpMenuItem.Image = Properties.Resources.LogoSmallCA;
            aboutStripButton.Image = Properties.Resources.logo_very_smallCA;
            Icon = Properties.Resources.CAIcon;

            // {0} is a culture tag. The loop below takes the first existing file in
            // PluginHelper.CultureTags order; if none exists, HelpNamespace keeps the value from
            // the designer resources.
            string chmFilePattern = Application.StartupPath + @"\Doc\CALink_{0}.chm";
            // Starts the fade-in; the designer sets Opacity to 0.
            opacityTimer.Start();

            // Must run before MainForm_Load assigns CurrentBrowser, whose setter uses
            // browserContextMenuStrip.
            initBrowserContextMenu();

            // Keeps the right-hand details panel at least 200 pixels wide when the splitter is
            // dragged.
            container.Panel2MinSize = 200;
            projectBrowserToolStrip.Left = 5;
            projectBrowserToolStrip.Top = 24;

            // List items are MeasurementsRow objects added by worker_DoWork; each shows its
            // TestDate formatted with the DateFormat setting and the current culture's date info.
            measurementsListBox.ValueMember = "ApplianceId";
            measurementsListBox.DisplayMember = "TestDate";
            measurementsListBox.FormatString = Properties.Settings.Default.DateFormat;
            measurementsListBox.FormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;

            // Binds the compare box's visibility to the list's, so hiding the list also hides the
            // compare box.
            compareToCheckBox.DataBindings.Add("Visible", measurementsListBox, "Visible");

            foreach (string cultureTag in PluginHelper.CultureTags)
            {
                if (File.Exists(string.Format(chmFilePattern, cultureTag)))
                {
                    helpProvider.HelpNamespace = string.Format(chmFilePattern, cultureTag);
                    break;
                }
            }

            // The grid's column settings are restored before the tree gets its image lists.
            initGridBrowser();
            initTreeBrowser();

        }

        /// <summary>
        /// Calls to this method are compiled only when the RTM symbol is defined. It sets a fixed
        /// title and hides result transfer, reports, export, general data, the Edit menu, the add
        /// buttons and switching between current and archived data.
        /// </summary>
        [Conditional("RTM")]
        private void InitializeControlsforDealer()
        {
            Text = "Compressed Version PATLink PRO";

            getResultsToolStripMenuItem.Visible = false;
            getResultsStripButton.Visible = false;
			sendResultsStripButton.Visible = false;
            sendResultsToolStripMenuItem.Visible = false;

            createReportToolStripMenuItem.Visible = false;

            exportToolStripMenuItem.Visible = false;
            exportStripButton.Visible = false;

            reportStripButton.Visible = false;

            generalDataToolStripMenuItem.Visible = false;

            editToolStripMenuItem.Visible = false;

            addApplianceStripButton.Visible = false;
            addPremisesStripButton.Visible = false;
            addProjectStripButton.Visible = false;

            loadArchivedDataToolStripMenuItem.Visible = false;
            loadCurrentDataToolStripMenuItem.Visible = false;
        }

        /// <summary>
        /// Runs at the end of MainForm_Load. When UpcomingRetestsOnStartupCheckBox is false, it
        /// opens UpcomingRetests for appliances since the last start-up date on a separate thread,
        /// with the culture from the registry, so the main window is not blocked. The start time is
        /// then saved.
        /// </summary>
        private void showUpcomingRetestDates()
        {
            if (!Properties.Settings.Default.UpcomingRetestsOnStartupCheckBox)
            {
                DateTime startupForFilter = Properties.Settings.Default.LastStartupDate;
                UpcomingRetests upcomingRetests = new UpcomingRetests(browserDataSet.Appliances, startupForFilter);

                // The thread is a foreground thread, and ShowDialog there runs its own message
                // loop; exitItem_Click's Environment.Exit ends it along with the process.
                Thread thread = new Thread(new ParameterizedThreadStart(showForm));
                CultureInfo ci = new CultureInfo(RegistrySettings.GetCulture());
                thread.CurrentCulture = ci ?? new CultureInfo("en-US");
                thread.CurrentUICulture = ci ?? new CultureInfo("en-US");
                thread.Start(upcomingRetests);
            }
            // Saved whether or not the dialog was shown, so the next start filters from this
            // moment.
            Properties.Settings.Default.LastStartupDate = DateTime.Now;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Thread entry for showUpcomingRetestDates. An argument that is not a Form is ignored;
        /// ShowDialog blocks this thread until the dialog closes.
        /// </summary>
        private void showForm(object form)
        {
            Form nextForm = form as Form;

            if (nextForm != null)
            {
                nextForm.ShowDialog();
            }
        }

        /// <summary>
        /// The context menu items reuse the toolbar and menu handlers, so each action behaves the
        /// same whichever way it is started. MoveToCurrentData calls Archive(false).
        /// </summary>
        private void initBrowserContextMenu()
        {
            browserContextMenuStrip = new BrowserContextMenuStrip();
            browserContextMenuStrip.AddProjectMenuItem.Click += newProjectItem_Click;
            browserContextMenuStrip.AddPremisesMenuItem.Click += newPremisesItem_Click;
            browserContextMenuStrip.AddApplianceMenuItem.Click += newApplianceItem_Click;
            browserContextMenuStrip.CreateReportMenuItem.Click += createReportItem_Click;
            browserContextMenuStrip.RenameMenuItem.Click += renameItem_Click;
            browserContextMenuStrip.DeleteMenuItem.Click += deleteItem_Click;
            browserContextMenuStrip.MoveToCurrentDataMenuItem.Click += moveToCurrentDataMenuItem_Click;
            browserContextMenuStrip.InstrumentDataMenuItem.Click += instrumentDataToolStripMenuItem_Click;
            browserContextMenuStrip.ExportMenuItem.Click += exportItem_Click;
        }

        /// <summary>
        /// Image order must match the order the tree uses for node images: project, premises,
        /// appliance. Magenta pixels are transparent. State image 1 marks attachments.
        /// </summary>
        private void initTreeBrowser()
        {
            imageList = new ImageList();
            imageList.Images.Add(Properties.Resources.Project, Color.Magenta);
            imageList.Images.Add(Properties.Resources.Premises, Color.Magenta);
            imageList.Images.Add(Properties.Resources.Appliance, Color.Magenta);
            treeBrowser.ImageList = imageList;

            attachmentList = new ImageList();
            attachmentList.Images.Add(Properties.Resources.empty);
            attachmentList.Images.Add(Properties.Resources.attach);
            treeBrowser.StateImageList = attachmentList;
        }

        /// <summary>
        /// Loads the grid layout string from settings; StoreUserSettings writes GetSettings() back
        /// when the form closes.
        /// </summary>
        private void initGridBrowser()
        {
            gridBrowserSettings = new DataGridViewSettings(gridBrowser,
                                                           Properties.Settings.Default.GridBrowserSettings);

            gridBrowserSettings.SetSettings();
        }

        /// <summary>
        /// Builds the customization dialog without showing it and calls PerformApply, so its
        /// current settings reach form_ApplySettings and turn the filter on.
        /// </summary>
        private void ApplyDefaultFilter()
        {
            using (ProjectBrowserCustomization browserCustomization = new ProjectBrowserCustomization(gridBrowser.Columns))
            {
                browserCustomization.ApplySettings += form_ApplySettings;
                browserCustomization.PerformApply();
            }
        }

        /// <summary>
        /// Validates the commands collected while the control had focus.
        /// </summary>
        private void undoControl_Leave(object sender, EventArgs e)
        {
            undoCommandManager.ValidateCommands();
        }

        /// <summary>
        /// Records an EditCommand for the control that just got focus.
        /// </summary>
        private void undoControl_Enter(object sender, EventArgs e)
        {
            undoCommandManager.Add(new EditCommand(sender));
        }

        #region Browser events

        /// <summary>
        /// Commits pending edits before the selection moves. If the current appliance row then has
        /// errors, the move is cancelled and a warning shown, so the user stays on the invalid row.
        /// Nothing is checked while appliance binding is suspended, or when the tree is active with
        /// no selected node.
        /// </summary>
        private void databoundTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            endCurrentEdit();
            if (appliancesBindingSource.IsBindingSuspended)
            {
                return;
            }

            if (!isTreeBrowserActive || (treeBrowser.SelectedNode != null))
            {
                if ((currentAppliance != null) &&
                    (((DataRow)currentAppliance).HasErrors))
                {
                    e.Cancel = true;
                    UIHelper.MessageBoxWarning(Res.FieldContainInvalidValues);
                }
            }
        }

        /// <summary>
        /// Removes comparison highlights from the previous selection, refreshes toolbar and
        /// details, and shows the appliance count of a single selected node in the status bar; a
        /// multi-node selection clears it.
        /// </summary>
        private void databoundTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            treeBrowser.UnhighlightNodes();
            browser_AfterSelect();

            if (treeBrowser.SelectedNodes.Count == 1)
            {
                appliaceCountLabel.Text = string.Format("{0}: {1}", Res.ApplianceCount, getLeafNodeCount(e.Node as DataboundTreeNode));
            }
            else
            {
                appliaceCountLabel.Text = null;
            }
        }

        /// <summary>
        /// The grid is unbound and hidden while the tree is active, so its selection events are
        /// ignored then.
        /// </summary>
        private void gridBrowser_SelectionChanged(object sender, EventArgs e)
        {
            if (!isTreeBrowserActive)
            {
                endCurrentEdit();
                browser_AfterSelect();
            }
        }

        /// <summary>
        /// Shared path after a selection change in either browser.
        /// </summary>
        private void browser_AfterSelect()
        {
            updateToolbar();
            showApplianceData();
        }

        /// <summary>
        /// Starts loading results only when exactly one appliance is selected and currentAppliance
        /// resolves. The project, appliance and results panels are then shown according to the
        /// selection. An exception in these steps is caught and ignored.
        /// </summary>
        private void showApplianceData()
        {
            try
            {
                // Read once, so the three visibility calls below agree.
                bool singleApplianceSelected = CurrentBrowser.SingleApplianceSelected;
                if (singleApplianceSelected && currentAppliance != null)
                {
                    displayTestResults();
                }
                // Project data is shown only when the whole selection lies in one project.
                setProjectDataVisibility(CurrentBrowser.SelectionInSingleProject);
                setApplianceDataVisibility(singleApplianceSelected);
                setTestResultsVisibility(singleApplianceSelected);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Chooses the confirmation text. If any node is a project or premises, the parent question
        /// is used; if all are appliances, the appliance question. An empty node list sets neither
        /// flag, so nothing is asked and the delete goes on.
        /// </summary>
        private void treeBrowser_NodeDeleting(object sender, DataboundTreeViewEventArgs args)
        {
            bool isAppliance = false;
            bool isParent = false;

            foreach (DataboundTreeNode node in args.Nodes)
            {
                if (node.NodeType != NodeType.Appliance)
                {
                    isParent = true;
                    isAppliance = false;
                    break;
                }

                isAppliance = true;
            }

            // Both operands are plain bools, so the non-short-circuit | gives the same result as
            // ||.
            if (isAppliance | isParent)
            {
                if (!UIHelper.MessageBoxQuestion(isAppliance ? Res.WantToDeleteAppliance : Res.WantToDeleteParentNode))
                {
                    args.Cancel = true;
                }
            }

            // Note: When filter is on cascading delete would cause error, so we need to disable the constraints
            if (!args.Cancel && !string.IsNullOrEmpty(appliancesBindingSource.Filter))
            {
                // EnforceConstraints is switched back on in treeBrowser_NodeDeleted after the
                // write.
                browserDataSet.EnforceConstraints = false;
            }

            if (!args.Cancel)
            {
                // Shown only for a delete that goes ahead; treeBrowser_NodeDeleted hides it.
                UIHelper.PleaseWaitShow(this);
            }

        }

        /// <summary>
        /// Runs after the tree removed the rows. checkConstraints first restores premises that
        /// still hold appliances, then the changes are written, constraints are re-enabled and the
        /// wait dialog opened in NodeDeleting is closed.
        /// </summary>
        private void treeBrowser_NodeDeleted(object sender, DataboundTreeViewEventArgs args)
        {
            checkConstraints();
            browserDataSet.Update();
            browserDataSet.EnforceConstraints = true;
            UIHelper.PleaseWaitHide();
            updateToolbar();
        }

        /// <summary>
        /// New nodes take the Archived value of the view they were added in, with
        /// MarkedForArchiveChange false, so they stay visible under the MarkedForArchiveChange =
        /// false filter.
        /// </summary>
        private void treeBrowser_NodeAdded(object sender, DataboundTreeViewEventArgs args)
        {
            setArchivedAttribute(args.Nodes, showArchivedData, false);
        }

        /// <summary>
        /// Every selected node is moved onto the drop node, not only the dragged one, and the
        /// result is written to the database at once.
        /// </summary>
        private void treeBrowser_DragDrop(object sender, DragEventArgs e)
        {
            DataboundTreeNode node = (DataboundTreeNode)e.Data.GetData(typeof(DataboundTreeNode));

            DataboundTreeNode dropNode = treeBrowser.DropNode;

            // Note: dropNode == null means that user did not hit any node on drop so moving is skipped
            foreach (DataboundTreeNode selectedNode in treeBrowser.SelectedNodes)
            {
                setNodeChanges(selectedNode, dropNode);
            }

            UpdateDatabase();
        }

        /// <summary>
        /// Only appliance labels are handled here, and a null Label means the edit was cancelled.
        /// The new text goes into the appliances binding source's current row, cut to 25
        /// characters: a 30-character label keeps its first 25.
        /// </summary>
        private void treeBrowser_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            DataboundTreeNode node = e.Node as DataboundTreeNode;

            if ((e.Label != null) && (node.NodeType == NodeType.Appliance))
            {
                BrowserDataSet.AppliancesRow row = ((DataRowView)appliancesBindingSource.Current).Row as BrowserDataSet.AppliancesRow;

                if (e.Label.Length > 25)
                {
                    row.ApplianceTag = e.Label.Substring(0, 25);
                }
                else
                {
                    row.ApplianceTag = e.Label;
                }

                row.EndEdit();
            }
        }

        /// <summary>
        /// Reparents one dragged node. A drop on a premises takes that premises row as the new
        /// parent; any other target is looked up as a project row. A null drop node leaves the data
        /// unchanged.
        /// </summary>
        private void setNodeChanges(DataboundTreeNode startNode, DataboundTreeNode dropNode)
        {
            if (dropNode == null)
            {
                return;
            }

            DataRow dropNodeParent;
            // New parent is the premises the node was dropped on, otherwise the project.
            if (dropNode.NodeType == NodeType.Premise)
            {
                dropNodeParent = browserDataSet.Premises.FindByPremisesId(dropNode.Id);
            }
            else
            {
                dropNodeParent = browserDataSet.Projects.FindByProjectId(dropNode.Id);
            }

            switch (startNode.NodeType)
            {
                // A moved premises takes the project of the drop target; its direct child premises
                // found through FK_Premises_Premises1 get the same ProjectId. ParentId is not
                // changed here.
                case NodeType.Premise:
                    BrowserDataSet.PremisesRow premises = browserDataSet.Premises.FindByPremisesId(startNode.Id);
                    if (dropNode.NodeType == NodeType.Premise)
                    {
                        premises.ProjectId = ((BrowserDataSet.PremisesRow)dropNodeParent).ProjectId;
                    }
                    else
                    {
                        premises.ProjectId = ((BrowserDataSet.ProjectsRow)dropNodeParent).ProjectId;
                    }

                    foreach (BrowserDataSet.PremisesRow childRow in premises.GetPremisesRowsByFK_Premises_Premises1())
                    {
                        childRow.ProjectId = premises.ProjectId;
                    }

                    premises.EndEdit();
                    break;
                case NodeType.Appliance:
                    DataRow applianceRow = browserDataSet.Appliances.FindByApplianceId(startNode.Id);
                    // SetParentRow uses the relation between the appliance table and the table of
                    // dropNodeParent.
                    applianceRow.SetParentRow(dropNodeParent);
                    applianceRow.EndEdit();

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// F2 starts a rename through the undo manager, like the Rename button.
        /// </summary>
        private void treeBrowser_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                undoCommandManager.Add(new RenameNodeCommand(treeBrowser));
            }
        }

        /// <summary>
        /// The designer sets KeyPreview, so these keys reach the form even when a child control has
        /// focus. Ctrl+S saves; F1 opens the about box through showHelp.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {

                case Keys.S:
                    if (e.Control)
                    {
                        UpdateDatabase();
                    }
                    break;
                case Keys.F1:
                    showHelp();
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region TestResults

        /// <summary>
        /// Starts a new BackgroundWorker for each call and makes it lastWorker, so results from
        /// older requests are dropped. The parameters capture currentAppliance at call time; null
        /// pastAppliances means no comparison.
        /// </summary>
        private void displayTestResults(ApplianceRowCollection pastAppliances)
        {
            BackgroundWorker worker = new BackgroundWorker();
            lastWorker = worker;
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            TestResultsParameters par = new TestResultsParameters(currentAppliance, pastAppliances);
            worker.RunWorkerAsync(par);
        }

        private void displayTestResults()
        {
            displayTestResults(null);
        }

        /// <summary>
        /// Each worker is disposed once its run finishes.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            (sender as BackgroundWorker).Dispose();
        }

        /// <summary>
        /// Runs on a pool thread and gives it the application culture. The grid and list work is
        /// done on the UI thread through Invoke, which blocks this thread until that work finishes.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Common.SetCurrentCulture();
            TestResultsParameters par = e.Argument as TestResultsParameters;

            // A newer call has replaced lastWorker, so this result is no longer wanted.
            if (sender != lastWorker)
            {
                return;
            }

            // An empty comparison list is treated the same as no comparison.
            if ((par.PastAppliances != null) && (par.PastAppliances.Count == 0))
                par.PastAppliances = null;

            if (sender != lastWorker)
            {
                return;
            }
            try
            {
                // Invoke throws if the form's handle is gone, for example while closing; the catch
                // below drops the job.
                Invoke(new EventHandler((p, i) =>
                {

                    // Inside the UI callback, currentAppliance is read again at run time, while
                    // par.Appliance is the row captured when the worker started.
                    if (currentAppliance.TestResultCollection.Count == 0)
                    {
                        setTestResultsVisibility(false);
                        return;
                    }

                    setTestResultsVisibility(true);

                    TestResultCollectionView collection = new TestResultCollectionView(par.Appliance, par.PastAppliances);
                    // The view being replaced is detached before the grid takes the new one.
                    TestResultCollectionView shown = resultsDataGridView.DataSource as TestResultCollectionView;
                    if (shown != null)
                    {
                        shown.Detach();
                    }

                    resultsDataGridView.DataSource = collection;

                    // Checked again after the grid update, because a newer request may have
                    // started meanwhile.
                    if (sender != lastWorker)
                    {
                        return;
                    }
                    else if (par.Appliance.ApplianceId != shownResultsApplianceId)
                    {
                        // The past-measurement list and the compare box are reset only when a
                        // different appliance is shown; re-displays for comparison keep the user's
                        // checks.
                        measurementsListBox.Items.Clear();
                        foreach (DataRowView row in currentAppliance.PastAppliances)
                        {
                            measurementsListBox.Items.Add(row.Row);
                        }
                        compareToCheckBox.Checked = false;
                    }

                    // Comparison is possible only when past measurements exist, and the list is
                    // editable only while the compare box is checked.
                    compareToCheckBox.Enabled = (measurementsListBox.Items.Count > 0);
                    measurementsListBox.Enabled = compareToCheckBox.Checked;
                    measurementsListBox.BackColor = compareToCheckBox.Enabled ? SystemColors.Window : SystemColors.Control;
                    shownResultsApplianceId = par.Appliance.ApplianceId;
                }));
            }
            catch
            {
                // no need for pending jobs
                return;
            }
        }
        #endregion

        /// <summary>
        /// Commits edits and clears the quick search, then flips to the other browser. Visible
        /// details are refreshed and an active filter is applied again, because tree and grid apply
        /// the filter differently.
        /// </summary>
        private void SwitchBrowser()
        {
            Misc.SetWaitCursor(this, true);
            endCurrentEdit();
            quickSearchTextBox.Text = string.Empty;
            if (CurrentBrowser is GridBrowser)
            {
                CurrentBrowser = treeBrowser;
            }
            else
            {
                CurrentBrowser = gridBrowser;
            }
            showApplianceData();
            if (filterToggleButton.Checked)
            {
                setFilter(true);
            }
            updateToolbar();
            Misc.SetDefaultCursor(this);
        }

        private void setProjectDataVisibility(bool visible)
        {
            applianceInfoControl.ShowProjectData(visible);
        }

        private void setApplianceDataVisibility(bool show)
        {
            applianceInfoControl.ShowApplianceData(show);
        }

        /// <summary>
        /// Shows or hides the result controls. Nothing is shown without a current appliance. If the
        /// instrument's PATS row has the Name literal compared here or the Type "MULTI", the
        /// comparison controls are hidden, and the add-function button appears only for that Name.
        /// For example, Type "MULTI" with another name hides both comparison and the add button.
        /// </summary>
        private void setTestResultsVisibility(bool show)
        {
            bool isMultiserv = false;
            bool isMulti2 = false;

            show = (show && currentAppliance != null);

            if (currentAppliance != null && currentAppliance.PATSRow != null && !string.IsNullOrEmpty(currentAppliance.PATSRow.Name))
            {
                isMultiserv = currentAppliance.PATSRow.Name.Equals("Multiservicer");

                if (!currentAppliance.PATSRow.IsTypeNull())
                    isMultiserv = currentAppliance.PATSRow.Type.Equals("MULTI") ? true : isMultiserv;

            }
            if (currentAppliance != null && currentAppliance.PATSRow != null && !string.IsNullOrEmpty(currentAppliance.PATSRow.Name))
            {
                isMulti2 = currentAppliance.PATSRow.Name.Equals("Multiservicer");
            }


            resultsDataGridView.Visible = show;
            testStatusValueLabel.Visible = show;
            testStatusLabel.Visible = show;
            testStatusValueLabel.Visible = show;
            compareToCheckBox.Visible = show && !isMultiserv;
            measurementsListBox.Visible = show && !isMultiserv;
            resultsDataGridView.AddFunctionButtonVisible = isMulti2;
            // The "no results" text appears only when one appliance is selected but its results
            // are hidden.
            noResultsLabel.Visible = !show && currentBrowser.SingleApplianceSelected;
            // Reset here; worker_DoWork sets the Window colour when comparison is available.
            measurementsListBox.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Add project and rename need the tree, adding premises or appliances follows
        /// isPremisesAllowed and isApplianceAllowed, and delete needs any selection. Export, report
        /// and send need at least one appliance. Customize and filter buttons appear only with the
        /// grid.
        /// </summary>
        private void updateToolbar()
        {
            addProjectStripButton.Enabled = isTreeBrowserActive;
            addPremisesStripButton.Enabled = isPremisesAllowed;
            addApplianceStripButton.Enabled = isApplianceAllowed;
            renameStripButton.Enabled = isTreeBrowserActive && (treeBrowser.SelectedNodes.Count == 1);
            deleteStripButton.Enabled = CurrentBrowser.IsAnyElementSelected();

            bool anyApplianceSelected = CurrentBrowser.IsAnyApplianceSelected();
            exportStripButton.Enabled = anyApplianceSelected;
            exportToolStripMenuItem.Enabled = anyApplianceSelected;
            reportStripButton.Enabled = anyApplianceSelected;
            createReportToolStripMenuItem.Enabled = anyApplianceSelected;
            sendResultsStripButton.Enabled = anyApplianceSelected;
            sendResultsToolStripMenuItem.Enabled = anyApplianceSelected;

            customizeViewButton.Visible = !isTreeBrowserActive;
            filterToggleButton.Visible = !isTreeBrowserActive;
        }

        /// <summary>
        /// Commits pending edits and returns true at once when nothing changed. Otherwise it writes
        /// under a wait dialog and returns the result of browserDataSet.Update, which saveChanges
        /// passes on to its caller.
        /// </summary>
        public bool UpdateDatabase()
        {
            endCurrentEdit();
            if (!browserDataSet.HasChanges())
            {
                return true;
            }

            UIHelper.PleaseWaitShow(this);
            bool updated = browserDataSet.Update();
            UIHelper.PleaseWaitHide();
            return updated;
        }

        /// <summary>
        /// Pushes values still held by bound controls into their rows for every binding source, so
        /// that HasChanges and Update see them.
        /// </summary>
        private void endCurrentEdit()
        {
            projectsBindingSource.CurrencyManager.EndCurrentEdit();
            premisesBindingSource.CurrencyManager.EndCurrentEdit();
            usersBindingSource.CurrencyManager.EndCurrentEdit();
            appliancesBindingSource.CurrencyManager.EndCurrentEdit();
            activitiesBindingSource.CurrencyManager.EndCurrentEdit();
            customersBindingSource.CurrencyManager.EndCurrentEdit();
            validatorsBindingSource.CurrencyManager.EndCurrentEdit();
            measurementsBindingSource.CurrencyManager.EndCurrentEdit();
        }

        /// <summary>
        /// Undoes deletions that would orphan appliances. A deleted premises that still has any
        /// appliance not deleted gets its deletion rejected, together with its parent rows. For
        /// example, if premises P is deleted with appliances A1 and A2 but only A1 was deleted, P
        /// and its parents are restored and A1 stays deleted.
        /// </summary>
        private void checkConstraints()
        {
            foreach (BrowserDataSet.PremisesRow premises in DataTableHelper.GetDeletedRows(browserDataSet.Premises))
            {
                if (!hasNotDeletedAppliances(premises))
                {
                    continue;
                }

                // Premises that still hold appliances are restored together with their parents.
                premises.RejectChanges();
                foreach (DataRelation relation in browserDataSet.Premises.ParentRelations)
                {
                    foreach (DataRow parentRow in premises.GetParentRows(relation, DataRowVersion.Original))
                    {
                        parentRow.RejectChanges();
                    }
                }
            }
        }

        private bool hasNotDeletedAppliances(BrowserDataSet.PremisesRow row)
        {
            // Uses the Original row version, because a deleted premises row only has original
            // values for walking its relation.
            foreach (DataRow applianceRow in row.GetChildRows("FK_Appliances_Premises", DataRowVersion.Original))
            {
                if (((BrowserDataSet.AppliancesRow)applianceRow).RowState != DataRowState.Deleted)
                {
                    return true;
                }
            }
            return false;
        }

        #region Toolbar and menu methods

        /// <summary>
        /// Syncs the check marks with the current panel and browser state each time the menu opens.
        /// </summary>
        private void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            viewApplianceDataMenuItem.Checked = !containerRight.Panel1Collapsed;
            viewResultsMenuItem.Checked = !containerRight.Panel2Collapsed;
            viewTreeMenuItem.Checked = isTreeBrowserActive;
            viewTableMenuItem.Checked = !viewTreeMenuItem.Checked;
        }

        private void licenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            using (ManageLicenses manageLicenses = new ManageLicenses())
            {
                manageLicenses.ShowDialog();
            }
            Misc.SetDefaultCursor(this);
        }

        /// <summary>
        /// Close runs MainForm_FormClosing first. If the user cancelled the save prompt, isClosing
        /// is false and the process stays alive; otherwise Environment.Exit also ends other
        /// foreground threads, such as the upcoming-retests dialog.
        /// </summary>
        private void exitItem_Click(object sender, EventArgs e)
        {
            Close();
            if (isClosing)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Both load entries toggle the view; switchDataView enables only the entry that leads to
        /// the other view.
        /// </summary>
        private void loadArchivedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            switchDataView();
        }

        private void loadCurrentDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            switchDataView();
        }

        /// <summary>
        /// Toggles between current and archived data. It stops if the user cancels the save prompt
        /// or the save fails. Then it updates the menu entries and the red or normal label, refills
        /// the data set and rebinds whichever browser is active.
        /// </summary>
        private void switchDataView()
        {
            if (!saveChanges())
            {
                return;
            }

            UIHelper.PleaseWaitShow(this);
            showArchivedData = !showArchivedData;

            loadCurrentDataToolStripMenuItem.Enabled = showArchivedData;
            loadArchivedDataToolStripMenuItem.Enabled = !showArchivedData;
            dataViewLabel.Text = showArchivedData ? Res.ArchivedData : Res.CurrentData;
            dataViewLabel.ForeColor = showArchivedData ? Color.Red : SystemColors.ControlText;

            if (CurrentBrowser == gridBrowser)
            {
                // The grid selection is cleared before the refill replaces the rows it points to.
                gridBrowser.ClearSelection();
            }

            browserDataSet.Fill(showArchivedData);
            // The instrument list is taken again from the refilled PATS table.
            instrumentFilterCombo.DataSource = browserDataSet.PATS.PATNames;

            if (CurrentBrowser == treeBrowser)
            {
                treeBrowser.UpdateDataBinding();
            }
            else
            {
                gridBrowser.DataSource = appliancesBindingSource;
            }
            UIHelper.PleaseWaitHide();
        }

        /// <summary>
        /// Yes saves and returns whether the save succeeded; No goes on without saving and returns
        /// true. Cancel returns false, and the caller must stop.
        /// </summary>
        private bool saveChanges()
        {
            endCurrentEdit();
            if (!browserDataSet.HasChanges())
            {
                return true;
            }

            switch (UIHelper.MessageBoxQuestionCancel(Res.WantToSaveChanges))
            {
                case DialogResult.Yes:
                    return UpdateDatabase();
                case DialogResult.No:
                    return true;
                default:
                    return false;
            }
        }

        private void saveItem_Click(object sender, EventArgs e)
        {
            UpdateDatabase();
        }

        private void aboutHelpMenuItem_Click(object sender, EventArgs e)
        {
            showHelp();
        }

        /// <summary>
        /// F1 and the About entries both come here. Refresh repaints the main window before the
        /// modal about box opens.
        /// </summary>
        private void showHelp()
        {
            Refresh();
            using (AboutBox aboutBox = new AboutBox())
            {
                aboutBox.ShowDialog();
            }
        }

        /// <summary>
        /// Edits users from ListsDataSet in ListManagerForm, with browserDataSet.Users passed as
        /// the browser table. The form is disposed after its modal run.
        /// </summary>
        private void generalDataEditUsersMenuItem_Click(object sender, EventArgs e)
        {
            Refresh();
            endCurrentEdit();

            BindingSource bindingSource = new BindingSource(ListsDataSet.GetUsers(), null);
            ListManagerForm editForm = new ListManagerForm(Res.EditUsers)
            {
                DataSource = bindingSource,
                BrowserDataTable = browserDataSet.Users
            };
            editForm.ShowDialog();
            editForm.Dispose();
        }

        private void instrumentDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowInstrumentData();
        }

        /// <summary>
        /// Shows the PATS rows referenced by the selected appliances.
        /// </summary>
        private void ShowInstrumentData()
        {
            Misc.SetWaitCursor(this, true);
            using (ShowPats showPats = new ShowPats(CurrentBrowser.GetSelectedAppliances(false).FindReferencedPats()))
            {
                showPats.ShowDialog();
            }
            Misc.SetDefaultCursor(this);
        }

        private void editCompanyDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Refresh();
            using (EditCompanyData editCompanyData = new EditCompanyData())
            {
                editCompanyData.ShowDialog();
            }
        }

        /// <summary>
        /// Same pattern as the users editor, for customers.
        /// </summary>
        private void generalDataEditCustomersMenuItem_Click(object sender, EventArgs e)
        {
            Refresh();
            endCurrentEdit();

            BindingSource bindingSource = new BindingSource(ListsDataSet.GetCustomers(), null);
            ListManagerForm editForm = new ListManagerForm(Res.EditCustomers)
            {
                DataSource = bindingSource,
                BrowserDataTable = browserDataSet.Customers
            };
            editForm.ShowDialog();
            editForm.Dispose();
        }

        /// <summary>
        /// Same pattern as the users editor, for validators.
        /// </summary>
        private void generalDataEditValidatorsMenuItem_Click(object sender, EventArgs e)
        {
            Refresh();
            endCurrentEdit();

            BindingSource bindingSource = new BindingSource(ListsDataSet.GetValidators(), null);
            ListManagerForm editForm = new ListManagerForm(Res.EditValidators)
            {
                DataSource = bindingSource,
                BrowserDataTable = browserDataSet.Validators
            };
            editForm.ShowDialog();
            editForm.Dispose();
        }

        private void optionsItem_Click(object sender, EventArgs e)
        {
            Refresh();
            using (Options options = new Options())
            {
                options.ShowDialog();
            }
        }

        /// <summary>
        /// Edits the Activities table through a new binding source; pending edits are committed
        /// first.
        /// </summary>
        private void editActivityCodeMenuItem_Click(object sender, EventArgs e)
        {
            Refresh();
            endCurrentEdit();
            using (EditActivities editActivities = new EditActivities(new BindingSource(browserDataSet.Activities, "")))
            {
                editActivities.ShowDialog();
            }
        }

        private void viewApplianceDataMenuItem_Click(object sender, EventArgs e)
        {
            HandleViewMenuClick(sender);
        }

        private void viewResultsMenuItem_Click(object sender, EventArgs e)
        {
            HandleViewMenuClick(sender);
        }

        /// <summary>
        /// Toggles the appliance-info panel or the results panel and syncs the menu check.
        /// EndCurrentEdit on each binding manager pushes the new collapsed values into the bound
        /// settings ApplianceInfoCollapsed and TestResultsCollapsed.
        /// </summary>
        private void HandleViewMenuClick(object sender)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == viewApplianceDataMenuItem)
            {
                containerRight.Panel1Collapsed = !containerRight.Panel1Collapsed;
                menuItem.Checked = !containerRight.Panel1Collapsed;
            }
            else
            {
                containerRight.Panel2Collapsed = !containerRight.Panel2Collapsed;
                menuItem.Checked = !containerRight.Panel2Collapsed;
            }

            containerRight.DataBindings["Panel1Collapsed"].BindingManagerBase.EndCurrentEdit();
            containerRight.DataBindings["Panel2Collapsed"].BindingManagerBase.EndCurrentEdit();
        }

        private void viewTreeMenuItem_Click(object sender, EventArgs e)
        {
            ToggleViewProjects(sender);
        }

        private void viewTableMenuItem_Click(object sender, EventArgs e)
        {
            ToggleViewProjects(sender);
        }

        /// <summary>
        /// Clicking the entry for the active browser does nothing. Clicking the other entry moves
        /// the check to it and calls SwitchBrowser, which flips the browser. For example, with the
        /// tree active, clicking Table switches to the grid and clicking Tree does nothing.
        /// </summary>
        private void ToggleViewProjects(object sender)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem.Checked)
            {
                return;
            }

            ToolStripMenuItem otherItem = (menuItem == viewTreeMenuItem) ? viewTableMenuItem : viewTreeMenuItem;
            menuItem.Checked = true;
            menuItem.CheckState = CheckState.Indeterminate;
            otherItem.Checked = false;
            SwitchBrowser();
        }

        /// <summary>
        /// Enables the Edit commands for the text box that is editing in the appliance property
        /// grid. Cut and copy need selected text, paste needs a writable box and text on the
        /// clipboard, and delete needs both a writable box and a selection. With no active text
        /// box, all four are disabled.
        /// </summary>
        private void editToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            endCurrentEdit();

            bool isReadOnly = true;
            bool anyTextSelected = false;

            TextBox textbox = activeGridTextBox;

            if (textbox != null)
            {
                isReadOnly = textbox.ReadOnly;
                anyTextSelected = !string.IsNullOrEmpty(textbox.SelectedText);
            }

            cutToolStripMenuItem.Enabled = anyTextSelected;
            copyToolStripMenuItem.Enabled = anyTextSelected;
            pasteToolStripMenuItem.Enabled = !isReadOnly && !string.IsNullOrEmpty(Clipboard.GetText());
            deleteToolStripMenuItem.Enabled = !isReadOnly & anyTextSelected;
        }

        /// <summary>
        /// Reports need at least one selected appliance.
        /// </summary>
        private void toolsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            createReportToolStripMenuItem.Enabled = CurrentBrowser.IsAnyApplianceSelected();
        }

        /// <summary>
        /// Instrument data and sending share one condition: at least one selected appliance.
        /// </summary>
        private void instrumentToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            instrumentDataToolStripMenuItem.Enabled = CurrentBrowser.IsAnyApplianceSelected();
            sendResultsToolStripMenuItem.Enabled = instrumentDataToolStripMenuItem.Enabled;
        }

        /// <summary>
        /// Clears the selected text; does nothing when no property-grid text box is active.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBox textbox = activeGridTextBox;
            if (textbox != null)
            {
                textbox.SelectedText = string.Empty;
            }
        }

        /// <summary>
        /// Copies, then clears. The menu enables Cut and Copy only with a selection, and
        /// Clipboard.SetText rejects empty text.
        /// </summary>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBox textbox = activeGridTextBox;
            if (textbox != null)
            {
                Clipboard.SetText(textbox.SelectedText);
                textbox.SelectedText = string.Empty;
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBox textbox = activeGridTextBox;
            if (textbox != null)
            {
                Clipboard.SetText(textbox.SelectedText);
            }
        }

        /// <summary>
        /// Replaces the selection with clipboard text, or inserts it at the caret when nothing is
        /// selected.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextBox textbox = activeGridTextBox;
            if (textbox != null)
            {
                textbox.SelectedText = Clipboard.GetText();
            }
        }

        /// <summary>
        /// The text box in which the appliance property grid is editing, or null when the grid or
        /// its editor is not active.
        /// </summary>
        private TextBox activeGridTextBox
        {
            get
            {
                PropertyGridEx.PropertyGridEx propertyGridControl = applianceInfoControl.ActiveControl as PropertyGridEx.PropertyGridEx;
                if (propertyGridControl == null)
                {
                    return null;
                }
                // Mono's grid keeps its edit box inside a user control of its own.
                ContainerControl editor = propertyGridControl.ActiveControl as ContainerControl;
                return (editor != null ? editor.ActiveControl : propertyGridControl.ActiveControl) as TextBox;
            }
        }

        /// <summary>
        /// Opens the help file found in InitializeComponent2; Refresh repaints before the help
        /// viewer takes focus.
        /// </summary>
        private void helpContentItem_Click(object sender, EventArgs e)
        {
            Refresh();
            Help.ShowHelp(this, helpProvider.HelpNamespace);
        }

        private void helpIndexItem_Click(object sender, EventArgs e)
        {
            Refresh();
            Help.ShowHelpIndex(this, helpProvider.HelpNamespace);
        }

        #endregion

        /// <summary>
        /// On a right click, the active browser's context menu is set up for the point and for the
        /// archived or current view. If its attachments entry is visible, one item is built per
        /// ';'-separated path in the current appliance's Attachments. The text starts at the last
        /// '/', so "docs/report.pdf" shows "/report.pdf", and the Tag keeps the full path for
        /// item_Click.
        /// </summary>
        private void projectBrowser_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {

                CurrentBrowser.ContextMenuStrip.SetContextMenu(e.X, e.Y, showArchivedData);

                if (CurrentBrowser.ContextMenuStrip.AttachmentsMenuItem.Visible)
                {

                    string[] attachments = (((DataRowView)appliancesBindingSource.Current).Row as BrowserDataSet.AppliancesRow).Attachments.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    ToolStripMenuItem attachMenu = CurrentBrowser.ContextMenuStrip.AttachmentsMenuItem;
                    attachMenu.DropDownItems.Clear();
                    ToolStripItem item = null;
                    foreach (string attachment in attachments)
                    {
                        item = new ToolStripMenuItem();
                        item.Tag = attachment;
                        item.Text = attachment.Substring(attachment.LastIndexOf("/"));
                        item.Click += new EventHandler(item_Click);
                        attachMenu.DropDownItems.Add(item);
                    }
                }
            }
        }

        #region Project browser context menu

        /// <summary>
        /// The undo command adds the project node itself.
        /// </summary>
        private void newProjectItem_Click(object sender, EventArgs e)
        {
            UndoCommand part = new AddTopLevelNodeCommand(treeBrowser);
            undoCommandManager.Add(part);
        }

        /// <summary>
        /// The undo command adds a premises node under the selected tree node.
        /// </summary>
        private void newPremisesItem_Click(object sender, EventArgs e)
        {
            UndoCommand part = new AddNodeCommand(treeBrowser, NodeType.Premise);
            undoCommandManager.Add(part);
        }

        /// <summary>
        /// Opens AddAppliance for the current premises and rebuilds the tree when it returns OK.
        /// This add does not go through the undo manager.
        /// </summary>
        private void newApplianceItem_Click(object sender, EventArgs e)
        {
            AddAppliance addAppliance = new AddAppliance(browserDataSet, currentPremises);
            if (addAppliance.ShowDialog() == DialogResult.OK)
            {
                treeBrowser.UpdateDataBinding();
            }
        }

        /// <summary>
        /// Pending edits are committed first so the export sees them.
        /// </summary>
        private void exportItem_Click(object sender, EventArgs e)
        {

            Misc.SetWaitCursor(this, true);
            endCurrentEdit();
            Export frm = new Export(new ExportDataTableCreator(CurrentBrowser.GetSelectedAppliances(false)));

            frm.ShowDialog();

            GC.Collect();  // This tweak has been added to release RAM memory after DataGridView is disposed... 

            Misc.SetDefaultCursor(this);
        }

        /// <summary>
        /// Opens an attachment from the Attachments folder under the common application data
        /// folder, using the menu item's Tag as the relative path. An existing file is opened with
        /// its default program; otherwise a file-not-found message shows the full path.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            FileInfo info = new FileInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                "//Elsalix//Attachments//" + item.Tag.ToString());
            if (info.Exists)
                Process.Start(info.FullName);
            else
                MessageBox.Show(Res.FileNotFoundFormat(info.FullName), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        #endregion

        /// <summary>
        /// Reads a chosen file into a DatabaseDataSet, imports it, and reports success or failure
        /// after closing the wait dialog.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                UIHelper.PleaseWaitShow(this);
                DatabaseDataSet databaseDataSet = new DatabaseDataSet();
                GarreBexFile.Read(openFileDialog.FileName, out databaseDataSet);
                bool success = databaseDataSet.ImportToDatabase();
                UIHelper.PleaseWaitHide();
                if (success)
                {
                    UIHelper.MessageBoxInfo(Res.ImportSuccessful);
                }
                else
                {
                    UIHelper.MessageBoxError(Res.CannotImportData);
                }
            }
        }

        private void renameItem_Click(object sender, EventArgs e)
        {
            undoCommandManager.Add(new RenameNodeCommand(treeBrowser));
        }

        /// <summary>
        /// Deletion runs through the browser; for the tree, the NodeDeleting and NodeDeleted
        /// handlers above ask for confirmation and save.
        /// </summary>
        private void deleteItem_Click(object sender, EventArgs e)
        {
            CurrentBrowser.DeleteSelected();
            updateToolbar();
        }

        /// <summary>
        /// Pending edits are committed so the report uses current values.
        /// </summary>
        private void createReportItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            endCurrentEdit();
            ReportSelection report = new ReportSelection(CurrentBrowser.GetSelectedAppliances(false));
            report.ShowDialog();
            Misc.SetDefaultCursor(this);
        }

        private void moveToArchiveMenuItem_Click(object sender, EventArgs e)
        {
            Archive(true);
        }

        private void moveToCurrentDataMenuItem_Click(object sender, EventArgs e)
        {
            Archive(false);
        }

        /// <summary>
        /// Marks the selection as archived (true) or current (false). In the grid only selected
        /// appliance rows change; in the tree each selected node is changed with all its
        /// descendants. Rows get MarkedForArchiveChange true, and ApplyBrowserFilter then hides
        /// them, since its filter keeps only MarkedForArchiveChange = false.
        /// </summary>
        private void Archive(bool isArchived)
        {
            endCurrentEdit();
            if (CurrentBrowser == gridBrowser)
            {
                foreach (BrowserDataSet.AppliancesRow row in gridBrowser.GetSelectedAppliances(false))
                {
                    row.Archived = isArchived ? (byte)1 : (byte)0;
                    row.MarkedForArchiveChange = true;
                }
            }
            else
            {
                // BeginDataChange and EndDataChange bracket the row edits for the tree.
                treeBrowser.BeginDataChange();
                foreach (DataboundTreeNode node in treeBrowser.SelectedNodes)
                {
                    setArchivedAttribute(node, isArchived, true);
                }
                treeBrowser.EndDataChange();
            }

            ApplyBrowserFilter();
        }

        /// <summary>
        /// Sets Archived and the MarkedForArchiveChange flag on this node's row and all its
        /// descendants, children first. For example, a project with one premises holding two
        /// appliances updates four rows.
        /// </summary>
        private void setArchivedAttribute(DataboundTreeNode startNode, bool isArchived, bool isMarkedForArchiveChange)
        {
            if (startNode.Nodes.Count > 0)
            {
                foreach (DataboundTreeNode childNode in startNode.Nodes)
                {
                    setArchivedAttribute(childNode, isArchived, isMarkedForArchiveChange);
                }
            }

            switch (startNode.NodeType)
            {
                case NodeType.Project:
                    BrowserDataSet.ProjectsRow project = browserDataSet.Projects.FindByProjectId(startNode.Id);
                    project.Archived = isArchived ? 1 : 0;
                    project.MarkedForArchiveChange = isMarkedForArchiveChange;
                    project.EndEdit();
                    break;
                case NodeType.Premise:
                    BrowserDataSet.PremisesRow premises = browserDataSet.Premises.FindByPremisesId(startNode.Id);
                    premises.Archived = isArchived ? 1 : 0;
                    premises.MarkedForArchiveChange = isMarkedForArchiveChange;
                    premises.EndEdit();
                    break;
                case NodeType.Appliance:
                    BrowserDataSet.AppliancesRow appliance = browserDataSet.Appliances.FindByApplianceId(startNode.Id);
                    appliance.Archived = isArchived ? 1 : 0;
                    appliance.MarkedForArchiveChange = isMarkedForArchiveChange;
                    appliance.EndEdit();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Applies the same update to each node of a collection, as NodeAdded needs.
        /// </summary>
        private void setArchivedAttribute(MCollection<DataboundTreeNode> startNodes, bool isArchived, bool isMarkedForArchiveChange)
        {
            foreach (DataboundTreeNode node in startNodes)
            {
                setArchivedAttribute(node, isArchived, isMarkedForArchiveChange);
            }
        }

        /// <summary>
        /// Loads data and restores state. Fill runs on a separate thread with the current UI
        /// culture, and Join blocks until it finishes. Old data is cleaned up, rows marked for an
        /// archive change are filtered out, the saved browser is chosen, and then layout and filter
        /// are restored. LoadUserSettings must follow the browser choice, because setFilter uses
        /// CurrentBrowser.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            SplashScreen.StatusText = Res.ConnectingToDatabase;

            Thread t = new Thread(() => { BrowserDatasetFill(showArchivedData); }) { CurrentUICulture = CultureInfo.CurrentUICulture };
            t.Start();
            t.Join();

            try
            {
                browserDataSet.DoDataSetCleanup(UpcomingRetests.DaysAhead);//Note Added 30 days to upcoming retest to prevent removeing of measurements when closing the program after retest notification
            }
            catch
            {
                // If cleanup with UpcomingRetests.DaysAhead throws, it runs again with 10 days.
                browserDataSet.DoDataSetCleanup(10);
            }
            instrumentFilterCombo.DataSource = browserDataSet.PATS.PATNames;
            // Rows moved to the other view are hidden until the data is filled again;
            // SetSourceFilter keeps this condition in every later filter.
            appliancesBindingSource.Filter = "MarkedForArchiveChange = false";
            premisesBindingSource.Filter = "MarkedForArchiveChange = false";
            projectsBindingSource.Filter = "MarkedForArchiveChange = false";
            if (Properties.Settings.Default.MainForm_CurrentBrowser.Equals(treeBrowser.ToString()))
            {
                CurrentBrowser = treeBrowser;
            }
            else
            {
                CurrentBrowser = gridBrowser;
            }
            LoadUserSettings();

            setApplianceDataVisibility(false);
            setTestResultsVisibility(false);
            updateToolbar();
            Misc.SetDefaultCursor(this);

            showUpcomingRetestDates();
        }

        /// <summary>
        /// Calls compile only in DEBUG builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void setupDatabase()
        {
            DatabaseSetup.Setup();
        }

        /// <summary>
        /// Fill errors go to the console and are not rethrown, so loading continues with whatever
        /// was read.
        /// </summary>
        private void BrowserDatasetFill(bool showArchivedData)
        {
            try
            {
                browserDataSet.Fill(showArchivedData);
            }
            catch (DataException excepetion)
            {
                Console.WriteLine(excepetion.Message);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Saves the client size only when it changed, after the user finishes resizing.
        /// </summary>
        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.MainForm_ClientSize != ClientSize)
            {
                Properties.Settings.Default.MainForm_ClientSize = ClientSize;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Saves the window state whenever the client size changes, which includes minimizing and
        /// maximizing.
        /// </summary>
        private void MainForm_ClientSizeChanged(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.MainForm_WindowState != WindowState)
            {
                Properties.Settings.Default.MainForm_WindowState = WindowState;
                Properties.Settings.Default.Save();
            }
        }

        private void MainForm_Layout(object sender, LayoutEventArgs e)
        {
            // Activates the form on each layout pass.
            Activate();
        }

        /// <summary>
        /// Settings are stored after the close has been confirmed and not cancelled.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            StoreUserSettings();
        }

        /// <summary>
        /// Restoring a minimized window changes its client size, so MainForm_ClientSizeChanged
        /// saves Normal rather than Minimized. If the user cancels the save prompt, the close is
        /// cancelled and isClosing is cleared for exitItem_Click.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            isClosing = true;
            WindowState = WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState;
            if (!saveChanges())
            {
                e.Cancel = true;
                isClosing = false;
            }
        }

        /// <summary>
        /// Restores window state, size and both splitter positions; a setting that cannot be
        /// applied (for example a splitter distance out of range) stops the rest silently.
        /// setFilter(false) runs afterwards in every case, clearing the filter label and applying
        /// the base filter.
        /// </summary>
        private void LoadUserSettings()
        {
            try
            {
                WindowState = Properties.Settings.Default.MainForm_WindowState;
                ClientSize = Properties.Settings.Default.MainForm_ClientSize;

                containerRight.SplitterDistance = Properties.Settings.Default.MainHorizontalSplitterDistance;
                container.SplitterDistance = Properties.Settings.Default.MainVerticalSplitterDistance;
            }
            catch (Exception)
            {
            }
            setFilter(false);
        }

        /// <summary>
        /// DEBUG-only helper that forces the vertical splitter distance to 250 and stores it.
        /// </summary>
        [Conditional("DEBUG")]
        private void setSplitterDistance()
        {
            Properties.Settings.Default.MainVerticalSplitterDistance = 250;
            StoreUserSettings();
        }

        /// <summary>
        /// Reads splitter positions and grid layout back into settings and saves them.
        /// </summary>
        private void StoreUserSettings()
        {
            Properties.Settings.Default.MainHorizontalSplitterDistance = containerRight.SplitterDistance;
            Properties.Settings.Default.MainVerticalSplitterDistance = container.SplitterDistance;
            Properties.Settings.Default.GridBrowserSettings = gridBrowserSettings.GetSettings();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Raises opacity by opacityIncrement until it reaches 1, then stops the timer.
        /// </summary>
        private void opacityTimer_Tick(object sender, EventArgs e)
        {
            if (Opacity < 1)
            {
                Opacity += (double)opacityIncrement;
            }
            else
            {
                opacityTimer.Stop();
            }
        }

        /// <summary>
        /// The designer wires both the text change and the search button here, so each button click
        /// searches for the next match of the same text.
        /// </summary>
        private void quickSearchTextBox_TextChanged(object sender, EventArgs e)
        {
            CurrentBrowser.FindAndSelectNextResult(quickSearchTextBox.Text);
        }

        /// <summary>
        /// Shows the customization dialog; applying settings there calls form_ApplySettings.
        /// </summary>
        private void customizeViewButton_Click(object sender, EventArgs e)
        {
            using (ProjectBrowserCustomization browserCustomization = new ProjectBrowserCustomization(gridBrowser.Columns))
            {
                browserCustomization.ApplySettings += form_ApplySettings;
                browserCustomization.ShowDialog();
            }
        }

        /// <summary>
        /// Stores the query and sort, turns the filter on and marks the settings as applied, so
        /// toggleFilter later just switches the filter.
        /// </summary>
        private void form_ApplySettings(object sender, BrowserCustomizationEventArgs e)
        {
            filter = e.SearchQuery;
            sortColumn = e.SortColumn;
            sortDirection = e.SortDirection;

            setFilter(true);

            defaultFilterSet = true;
        }

        /// <summary>
        /// Empty query and sort: the filter is reduced to the archive-flag and instrument
        /// conditions, and the grid sort is left as is, because no column has an empty name.
        /// </summary>
        private void ClearBrowserFilter()
        {
            ApplyBrowserFilter(string.Empty, string.Empty, ListSortDirection.Ascending);
        }

        private void ApplyBrowserFilter()
        {
            ApplyBrowserFilter(filter, sortColumn, sortDirection);
        }

        /// <summary>
        /// Applies the filter and sort with appliance binding suspended; the finally block resumes
        /// it even after the early returns.
        /// </summary>
        private void ApplyBrowserFilter(string applianceFilter, string sortColumn, ListSortDirection sortDirection)
        {
            try
            {
                appliancesBindingSource.SuspendBinding();
                SetSourceFilter(appliancesBindingSource, applianceFilter);

                if (CurrentBrowser == treeBrowser)
                {
                    NodeStateCollection nodeStates = null;
                    try
                    {
                        // The tree branch clears the sort, so the tree is not sorted by the
                        // binding source.
                        appliancesBindingSource.Sort = null;
                        nodeStates = treeBrowser.GetNodeStates();

                        // With the filter on, the snapshot becomes the saved node state for the
                        // current view; with it off, the snapshot is merged into the saved state.
                        // The merged or saved state is restored after rebinding.
                        if (filterToggleButton.Checked)
                        {
                            if (showArchivedData)
                            {
                                archivedNodeStates = nodeStates;
                            }
                            else
                            {
                                currentNodeStates = nodeStates;
                            }
                        }
                        else
                        {
                            if (showArchivedData)
                            {
                                NodeStateCollection.Merge(archivedNodeStates, nodeStates);
                            }
                            else
                            {
                                NodeStateCollection.Merge(currentNodeStates, nodeStates);
                            }
                        }

                        treeBrowser.UpdateDataBinding();

                        treeBrowser.SetNodeStates(showArchivedData ? archivedNodeStates : currentNodeStates);
                    }
                    catch (Exception error)
                    {
                        logger.Error("Cannot apply the filter to tree browser.", error);
                        throw;
                    }
                }
                else
                {
                    // The grid branch sorts only when the requested column exists and differs from
                    // the current column or direction.
                    if (sortColumn == null || !gridBrowser.Columns.Contains(sortColumn))
                    {
                        return;
                    }

                    // An unsorted grid reports SortOrder.None, read here as Descending, but
                    // SortedColumn is then null, so the sort still runs.
                    ListSortDirection currentDirection = gridBrowser.SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
                    if ((gridBrowser.SortedColumn != null) && (gridBrowser.SortedColumn.Name == sortColumn) && (currentDirection == sortDirection))
                    {
                        return;
                    }
                    else
                    {
                        try
                        {
                            gridBrowser.Sort(gridBrowser.Columns[sortColumn], sortDirection);
                        }
                        catch (Exception e)
                        {
                            logger.Error("Sorting failed.", e);
                        }
                    }
                }
            }
            finally
            {
                appliancesBindingSource.ResumeBinding();
            }
        }

        /// <summary>
        /// Builds the filter for a binding source. The query, "MarkedForArchiveChange = false" and
        /// the instrument filter are joined with AND. For example, query "Status = 1" with an
        /// instrument chosen gives "Status = 1 AND MarkedForArchiveChange = false AND
        /// &lt;instrument filter&gt;"; an empty query gives only the archive condition and the
        /// instrument part.
        /// </summary>
        private void SetSourceFilter(BindingSource bindingSource, string filter)
        {
            treeBrowser.BeginDataChange();
            try
            {
                filter += string.IsNullOrEmpty(filter) ? "" : " AND ";
                filter += "MarkedForArchiveChange = false";

                // Combo index 0 passes no instrument name; any higher index passes the selected
                // item's text.
                string instrumentName = instrumentFilterCombo.SelectedIndex > 0
                    ? instrumentFilterCombo.SelectedItem.ToString()
                    : null;

                string instrumentFilter = browserDataSet.PATS.GetInstrumentFilter(instrumentName);

                if (!string.IsNullOrEmpty(instrumentFilter))
                {
                    filter += " AND " + instrumentFilter;
                }

                // Setting the filter can throw on a bad expression; the catch logs and rethrows,
                // and EndDataChange runs in every case.
                bindingSource.Filter = filter;
            }
            catch (Exception e)
            {
                logger.Error("Cannot apply the filter.", e);
                throw;
            }
            finally
            {
                treeBrowser.EndDataChange();
            }
        }

        /// <summary>
        /// Saves, then switches to current data if the archived view is shown. After the save,
        /// saveChanges finds no changes and does not ask. Then the download dialog runs and the
        /// instrument list is read again, since new instruments may have been added.
        /// </summary>
        private void getResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            UpdateDatabase();
            if (showArchivedData)
            {
                switchDataView();
            }
            CommunicationDialog dialog = new CommunicationDialog(new ApplianceDownloadSequence(browserDataSet))
            {
                Text = Res.ReadingMeasurements,
                InstrumentPlugins = InstrumentPluginManager.findShowablePlugins()
            };
            dialog.ShowDialog();
            dialog.Dispose();

            // Note: If browser filter is set and you make readings all new records 
            // won't show but will be after you filter is disabled
            instrumentFilterCombo.DataSource = browserDataSet.PATS.PATNames;
            Misc.SetDefaultCursor(this);
        }

        /// <summary>
        /// Sending needs at least one selected appliance with upload plugins and at least one
        /// plugin that supports upload; otherwise a warning form is shown.
        /// </summary>
        private void sendResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            ApplianceRowCollection pastAppliances = CurrentBrowser.GetSelectedAppliances(false);


            BrowserDataSet.AppliancesRow tempPATSRow = pastAppliances.Find(row => row.UploadPlugins.Count > 0);

            InstrumentPluginCollection instrumentPluginCollection = InstrumentPluginManager.Plugins.FindAll(plugin => plugin.SupportsDataUpload);

            if ((tempPATSRow != null) && (instrumentPluginCollection != null) && (instrumentPluginCollection.Count != 0))
            {
                CommunicationDialog dialog = new CommunicationDialog(new ApplianceUploadSequence(pastAppliances) { CutTextCkeckBoxChecked = Properties.Settings.Default.CutTextMessage })
                {
                    Text = Res.SendingMeasurements,
                    InstrumentPlugins = instrumentPluginCollection
                };
                dialog.ShowDialog();
                dialog.Dispose();
            }
            else
            {
                SendApplianceWarning sendApplianceWarning = new SendApplianceWarning();
                sendApplianceWarning.ShowDialog();
            }
            Misc.SetDefaultCursor(this);

        }

        /// <summary>
        /// ItemCheck fires before CheckedItems changes, so the collected list still reflects the
        /// old state. The changed row is added or removed here; a removed row also loses its tree
        /// highlight. The remaining rows are highlighted and the results are shown again with them
        /// for comparison.
        /// </summary>
        private void measurementsListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ApplianceRowCollection checkedMeasurements = getCheckedMeasurements();
            TestResultsDataSet.MeasurementsRow measurementRow = measurementsListBox.Items[e.Index] as TestResultsDataSet.MeasurementsRow;
            // If checkedMeasurements does not contain measurement then measurement was not checked so add it, else remove.
            if (e.NewValue == CheckState.Checked)
            {
                checkedMeasurements.Add(getApplianceRow(measurementRow.ApplianceId));
            }
            else
            {
                checkedMeasurements.Remove(getApplianceRow(measurementRow.ApplianceId));

                DataboundTreeNode node = treeBrowser.FindNode(measurementRow.ApplianceId, NodeType.Appliance);
                if (node != null)
                {
                    treeBrowser.HighlightedNodes.Remove(node);
                }
            }
            highlightNodes(checkedMeasurements);
            displayTestResults(checkedMeasurements);
        }

        /// <summary>
        /// Collects the appliance rows behind the checked past measurements.
        /// </summary>
        private ApplianceRowCollection getCheckedMeasurements()
        {
            ApplianceRowCollection pastAppliances = new ApplianceRowCollection();
            foreach (object item in measurementsListBox.CheckedItems)
            {
                TestResultsDataSet.MeasurementsRow measurementRow = item as TestResultsDataSet.MeasurementsRow;
                pastAppliances.Add(getApplianceRow(measurementRow.ApplianceId));
            }
            return pastAppliances;
        }

        private BrowserDataSet.AppliancesRow getApplianceRow(int applianceId)
        {
            // FindByApplianceId returns null when no row has that id.
            return browserDataSet.Appliances.FindByApplianceId(applianceId);
        }

        /// <summary>
        /// Highlights the tree node of each given appliance; appliances with no node in the tree,
        /// for example while the grid is active, are skipped.
        /// </summary>
        private void highlightNodes(ApplianceRowCollection list)
        {
            list.ForEach(row =>
            {
                DataboundTreeNode node = treeBrowser.FindNode(row.ApplianceId, NodeType.Appliance);
                if (node != null)
                {
                    treeBrowser.HighlightedNodes.Add(node);
                }
            });
        }

        /// <summary>
        /// Without a licence, checking the box is undone and a warning shown; the reset raises this
        /// event again, which returns at once. With a licence, the past-measurement list is enabled
        /// and the delete column hidden while comparing. A single past measurement is checked
        /// automatically. Highlights and results follow the checked rows, or are cleared when
        /// comparison ends.
        /// </summary>
        private void compareTocheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!currentAppliance.IsLicensed)
            {
                if (compareToCheckBox.Checked)
                {
                    compareToCheckBox.Checked = false;
                    // Warning for PRO Version
                    ProVersionWarning proVersionWarning = new ProVersionWarning();
                    proVersionWarning.ShowDialog();
                }
                return;
            }

            measurementsListBox.Enabled = compareToCheckBox.Checked;
            resultsDataGridView.SetDeleteColumnVisible(!compareToCheckBox.Checked);

            ApplianceRowCollection checkedMeasurements = null;
            if (measurementsListBox.Enabled)
            {
                if (measurementsListBox.Items.Count == 1)
                {
                    // Checking the item raises ItemCheck, which starts its own results load; the
                    // call below then replaces it as lastWorker.
                    measurementsListBox.SetItemChecked(0, true);
                }
                checkedMeasurements = getCheckedMeasurements();
                highlightNodes(checkedMeasurements);
            }
            else
            {
                treeBrowser.UnhighlightNodes();
            }
            displayTestResults(checkedMeasurements);
        }

        private void filterToggleButton_Click(object sender, EventArgs e)
        {
            toggleFilter();
        }

        /// <summary>
        /// Flips the button. On the first use with no settings applied, the customization dialog's
        /// current settings are applied through form_ApplySettings, which turns the filter on.
        /// Later uses alternate between on and off.
        /// </summary>
        private void toggleFilter()
        {
            endCurrentEdit();
            filterToggleButton.Checked = !filterToggleButton.Checked;
            if (defaultFilterSet)
            {
                setFilter(filterToggleButton.Checked);
            }
            else
            {
                ApplyDefaultFilter();
                defaultFilterSet = true;
            }
        }

        /// <summary>
        /// Sets the button state, its text and the green filter label, then applies the full filter
        /// or only the base conditions.
        /// </summary>
        private void setFilter(bool filterOn)
        {
            Misc.SetWaitCursor(this, true);

            filterToggleButton.Checked = filterOn;
            filterToggleButton.Text = filterOn ? Res.FilterEnabled : Res.FilterDisabled;
            filterLabel.Text = filterOn ? Res.Filter.ToUpper() : String.Empty;

            if (filterOn)
            {
                ApplyBrowserFilter();
            }
            else
            {
                ClearBrowserFilter();
            }

            Misc.SetDefaultCursor(this);
        }

        /// <summary>
        /// Resets the splitter of the split container that opened the context menu.
        /// </summary>
        private void resetSplitterContextMenuStrip_Click(object sender, EventArgs e)
        {
            SplitContainer container = Misc.GetToolStripMenuItemSourceControl(sender) as SplitContainer;
            ResetSplitterDistance(container);
        }

        /// <summary>
        /// Re-applies the designer resources stored under the container's name, which brings its
        /// splitter back to the layout in the resources.
        /// </summary>
        private void ResetSplitterDistance(SplitContainer container)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            if (resources == null || container == null)
            {
                return;
            }

            resources.ApplyResources(container, container.Name);
        }

        /// <summary>
        /// A right click within one splitter width of the splitter attaches the splitter menu, and
        /// splitterContextMenuStrip_Closed detaches it. For example, with distance 250 and width 4,
        /// positions 246 to 254 qualify. The X position is used for vertical splitters and Y for
        /// horizontal ones.
        /// </summary>
        private void splitContainer_MouseDown(object sender, MouseEventArgs e)
        {
            SplitContainer container = sender as SplitContainer;
            if (container == null)
                throw new ArgumentException();

            if (e.Button == MouseButtons.Right)
            {
                int splitterDistance = container.SplitterDistance;
                int splitterWidth = container.SplitterWidth;

                int position = container.Orientation == Orientation.Vertical ? e.X : e.Y;
                if (position >= splitterDistance - splitterWidth && position <= splitterDistance + splitterWidth)
                {
                    container.ContextMenuStrip = splitterContextMenuStrip;
                }
            }
        }

        /// <summary>
        /// Removes the menu again, so right clicks elsewhere on the container show nothing.
        /// </summary>
        private void splitterContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ContextMenuStrip strip = sender as ContextMenuStrip;
            if (strip != null && strip.SourceControl != null)
            {
                strip.SourceControl.ContextMenuStrip = null;
            }
        }

        /// <summary>
        /// Double-clicking the data-view label switches between current and archived data.
        /// </summary>
        private void dataViewLabel_DoubleClick(object sender, EventArgs e)
        {
            switchDataView();
        }

        /// <summary>
        /// Double-clicking the filter label toggles the filter, like the toolbar button.
        /// </summary>
        private void filterLabel_DoubleClick(object sender, EventArgs e)
        {
            toggleFilter();
        }

        /// <summary>
        /// Adds a function from the EditZLoop dialog to the current appliance. A null fuse or a
        /// failed append shows an error. On success, the cached results are cleared so the reload
        /// rebuilds them.
        /// </summary>
        private void resultsDataGridView_AddFunctionClicked(object sender, EventArgs e)
        {
            EditZLoop functionForm = new EditZLoop();
            functionForm.ShowDialog();

            if (functionForm.DialogResult != DialogResult.OK)
                return;

            FuseFunction fuse = functionForm.FuseFunction;
            bool fuseAdded = false;

            if (fuse != null)
            {
                fuseAdded = new ApplianceDataStorer(browserDataSet).AppendFunction(fuse.GetFunction(), currentAppliance.ApplianceId);
            }
            if (fuseAdded)
            {
                TestResultCollectionCache.ClearCollection(currentAppliance);
                displayTestResults();
            }
            else
            {
                UIHelper.MessageBoxError(Res.FailedToCreateFunction);
            }
        }

        /// <summary>
        /// Deletes a function after confirmation. If the delete throws, an error is shown, but the
        /// cache is still cleared and the results reloaded.
        /// </summary>
        private void resultsDataGridView_DeleteFunctionClicked(object sender, EventArgs<IFunction> e)
        {
            bool deleteConfirmed = UIHelper.MessageBoxQuestion(Res.WantToDeleteFunction);

            if (!deleteConfirmed)
            {
                return;
            }
            try
            {
                currentAppliance.DeleteFunction(e.Value);
            }
            catch { UIHelper.MessageBoxError(Res.CannotDeleteData); }

            TestResultCollectionCache.ClearCollection(currentAppliance);
            displayTestResults();
        }

        /// <summary>
        /// The instrument condition is part of both paths, so changing the combo filters the
        /// browser whether or not the query filter is on.
        /// </summary>
        private void instrumentFilterCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (filterToggleButton.Checked)
            {
                ApplyBrowserFilter();
            }
            else
            {
                ClearBrowserFilter();
            }
        }

        private void manageDataListsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            using (DataListsManager manager = new DataListsManager())
            {
                manager.ShowDialog();
            }
            Misc.SetDefaultCursor(this);
        }
        private void testInstrumentRecordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            using (CheckBoxManager checkBoxManager = new CheckBoxManager(DataListManagerMode.Edit, (DataListType)NewDataListType.CheckBoxes))
            {
                checkBoxManager.ShowDialog();
            }
            Misc.SetDefaultCursor(this);
        }

        /// <summary>
        /// Counts appliance leaves under a node. A node with children is recursed into whatever its
        /// type; a childless node counts only if it is an appliance, and an appliance start node
        /// counts itself. For example, a project with premises A (two appliances) and an empty
        /// premises B gives 2.
        /// </summary>
        private int getLeafNodeCount(DataboundTreeNode startNode)
        {
            int leafNodeCount = 0;

            foreach (DataboundTreeNode node in startNode.Nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    leafNodeCount += getLeafNodeCount(node);
                }
                else if (node.NodeType == NodeType.Appliance)
                {
                    leafNodeCount++;
                }
            }

            if (startNode.NodeType == NodeType.Appliance)
            {
                leafNodeCount++;
            }

            return leafNodeCount;
        }
        /// <summary>
        /// Edits business subjects against the customer and validator tables;
        /// listSubjectForm_FormClosing writes the data set when the form closes.
        /// </summary>
        private void editBusinessObjectsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            Refresh();
            endCurrentEdit();

            BindingSource bindingSource = new BindingSource(ListsDataSet.GetBusinessSubjects(), null);

            ListSubjectForm editForm = new ListSubjectForm("Business Subjects")
            {
                DataSource = bindingSource,
                BrowserDataTable = browserDataSet.Customers,
                BrowserDataTableValidators = browserDataSet.Validators
            };
            editForm.FormClosing += listSubjectForm_FormClosing;
            editForm.ShowDialog();
            editForm.Dispose();
            Misc.SetDefaultCursor(this);
        }

        private void listSubjectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Writes the browser data set back while the subjects form closes.
            browserDataSet.Update();
        }


        private void resultsDataGridView_DeleteFunctionClicked(object sender)
        {

        }

        /// <summary>
        /// Loads report localization. The file is picked from the first two letters of the registry
        /// culture, so "sl-SI" looks for "sl.xml", with en.xml as the fallback. If neither load
        /// succeeds, en.xml is tried once more and errors are logged. Afterwards the e-mail button
        /// is hidden and every export service except PDF, JPEG and GIF is disabled.
        /// </summary>
        private void LoadStiConfig()
        {
            bool cultureLoaded = false;
            try
            {
                if (File.Exists(Application.StartupPath + @"\Images\Report\Localization\" + RegistrySettings.GetCulture().Substring(0, 2) + ".xml"))
                {
                    StiConfig.LoadLocalization(Application.StartupPath + @"\Images\Report\Localization\" + RegistrySettings.GetCulture().Substring(0, 2) + ".xml");
                    cultureLoaded = true;
                }
                else if (File.Exists(Application.StartupPath + @"\Images\Report\Localization\en.xml"))
                {
                    StiConfig.LoadLocalization(Application.StartupPath + @"\Images\Report\Localization\en.xml");
                    cultureLoaded = true;
                }

            }
            catch (Exception e)
            {
                logger.Debug("Can not find appropriate culture for reports!", e);
            }
            if (!cultureLoaded)
            {
                try
                {
                    StiConfig.LoadLocalization(Application.StartupPath + @"\Images\Report\Localization\en.xml");
                    cultureLoaded = true;
                }
                catch (Exception ex)
                {
                    logger.Debug("Can not find appropriate culture for reports!", ex);
                }
            }

            try
            {
                StiOptions.Viewer.Windows.ShowSendEMailButton = false;
                foreach (StiService service in StiConfig.Services.GetServices(typeof(StiExportService)))
                {
                    if (!(service is StiPdfExportService) && !(service is StiJpegExportService) && !(service is StiGifExportService))
                    {
                        service.ServiceEnabled = false;
                    }
                }
            }
            catch (Exception exception)
            {
                logger.Error("Can not set all Report settings !", exception);
            }
        }

        #endregion

        /// <summary>
        /// Sends a fixed command through the communication dialog, letting the user pick one of the
        /// plugins that support clearing check boxes.
        /// </summary>
        private void clearCheckboxDataToolStripMenuItem_Click(object sender, EventArgs e)
        {


            CommunicationDialog dialog = new CommunicationDialog(new SendCommandSequence("~~MCC\r"))
            {
                Text = Res.DeleteCheckBoxResult,
                EnableInstrumentSelection = true,
                InstrumentPlugins = new InstrumentPluginCollection(InstrumentPluginManager.findPluginsWithClearCheckBoxes())
            };
            dialog.ShowDialog();
        }

        private void showUpcomingRestestsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            // Lists upcoming retests from today, unlike the start-up check, which uses the last
            // start date.
            using (UpcomingRetests upcomingForm = new UpcomingRetests(browserDataSet.Appliances, DateTime.Today))
            {
                upcomingForm.ShowDialog();
            }
            Misc.SetDefaultCursor(this);

        }

        /// <summary>
        /// Saves and switches to current data first, then runs the import form and reads the
        /// instrument list again.
        /// </summary>
        private void ImportItem_Click(object sender, EventArgs e)
        {
            UpdateDatabase();
            if (showArchivedData)
            {
                switchDataView();
            }
            using (ImportForm form = new ImportForm(browserDataSet))
            {
                form.ShowDialog();
            }
            instrumentFilterCombo.DataSource = browserDataSet.PATS.PATNames;
        }



        /// <summary>
        /// Wired to the "only selected" export entry. The export data is built under a wait cursor
        /// before asking for a file; Cancel returns without writing; otherwise the data set is
        /// written as XML with the .pxml extension.
        /// </summary>
        private void exportToMESMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = "";
            ExportDataTableMESMCreator exportDataTableCreator = null;
            using (new WaitCursor())
                exportDataTableCreator = new ExportDataTableMESMCreator(CurrentBrowser.GetSelectedAppliances(false));
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DefaultExt = ".pxml";
                saveFileDialog.AddExtension = true;
                saveFileDialog.Filter = String.Format("Data Files ({0})|*.{0}", "pxml");
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return;
                fileName = saveFileDialog.FileName;
            }
            using (new WaitCursor())
            {
                exportDataTableCreator.DataSet.WriteXml(fileName);
            }
        }

        /// <summary>
        /// Same as exportToMESMToolStripMenuItem_Click, but with all appliances of the active
        /// browser.
        /// </summary>
        private void exportAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = "";
            ExportDataTableMESMCreator exportDataTableCreator = null;
            using (new WaitCursor())
                exportDataTableCreator = new ExportDataTableMESMCreator(CurrentBrowser.GetAllAppliances(false));
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.DefaultExt = ".pxml";
                saveFileDialog.AddExtension = true;
                saveFileDialog.Filter = String.Format("Data Files ({0})|*.{0}", "pxml");
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return;
                fileName = saveFileDialog.FileName;
            }
            using (new WaitCursor())
            {
                exportDataTableCreator.DataSet.WriteXml(fileName);
            }
        }

        /// <summary>
        /// DEBUG-only menu for log files, licence, reports, clients and the CRT export; each entry
        /// reuses the handlers below.
        /// </summary>
        [Conditional("DEBUG")]
        private void addDebugMenus()
        {
            ToolStripMenuItem debugMenu = mainMenu.Items.Add("*** Debug ***") as ToolStripMenuItem;
            ToolStripMenuItem testInstrumentRecordsItem = debugMenu.DropDownItems.Add("Test Instrument Records") as ToolStripMenuItem;
            ToolStripMenuItem transferLogItem = debugMenu.DropDownItems.Add("View transfer log") as ToolStripMenuItem;
            ToolStripMenuItem errorLogItem = debugMenu.DropDownItems.Add("View error log") as ToolStripMenuItem;
            ToolStripMenuItem traceLogItem = debugMenu.DropDownItems.Add("View trace log") as ToolStripMenuItem;

            debugMenu.DropDownItems.Add("-");
            ToolStripMenuItem openLogFolderItem = debugMenu.DropDownItems.Add("Open log folder") as ToolStripMenuItem;

            debugMenu.DropDownItems.Add("-");
            ToolStripMenuItem deleteTodaysFilesItem = debugMenu.DropDownItems.Add("Delete today's files") as ToolStripMenuItem;

            debugMenu.DropDownItems.Add("-");
            ToolStripMenuItem setLicenseItem = debugMenu.DropDownItems.Add("Set license") as ToolStripMenuItem;

            ToolStripMenuItem printProtocol = debugMenu.DropDownItems.Add("Print protocol") as ToolStripMenuItem;

            ToolStripMenuItem reportProtocol = debugMenu.DropDownItems.Add("Stimulsoft Report") as ToolStripMenuItem;

            ToolStripMenuItem addClient = debugMenu.DropDownItems.Add("Add Client") as ToolStripMenuItem;

            ToolStripMenuItem exportToCRT = debugMenu.DropDownItems.Add("Export to CRT") as ToolStripMenuItem;



            transferLogItem.Click += new EventHandler(debugViewTransferItem_Click);
            errorLogItem.Click += new EventHandler(debugViewErrorItem_Click);
            traceLogItem.Click += new EventHandler(debugViewTraceItem_Click);
            openLogFolderItem.Click += new EventHandler(debugOpenFolderItem_Click);
            deleteTodaysFilesItem.Click += new EventHandler(debugDeleteFilesItem_Click);
            setLicenseItem.Click += new EventHandler(debugSetLicenseItem_Click);
            setLicenseItem.Click += new EventHandler(debugPrintProtocol_Click);
            reportProtocol.Click += new EventHandler(debugReportProtocol_Click);
            addClient.Click += new EventHandler(debugAddClient_Click);
            testInstrumentRecordsItem.Click += new EventHandler(testInstrumentRecordsToolStripMenuItem_Click);
            exportToCRT.Click += new EventHandler(debugExportToCRT_Click);
        }


        /// <summary>
        /// Writes the selected appliances to a fixed XML file as Database/Data with Project,
        /// Building, Room and Appliance elements. Database ids are replaced with keys from
        /// GetUniqueKey, and parents are referenced through ParentID keys from the dictionaries,
        /// with "-1" when none is found. Each project and premises is written once, the first time
        /// an appliance needs it. Errors are logged and the file may be left partly written.
        /// </summary>
        private void debugExportToCRT_Click(object sender, EventArgs e)
        {

            appliances = CurrentBrowser.GetSelectedAppliances(false);
            
            applDict = new Dictionary<int, string>();
            premisesDict = new Dictionary<int, string>();
            projectDict = new Dictionary<int, string>();
            validatorsDict = new Dictionary<int, string>();


            pats = new List<BrowserDataSet.PATSRow>();

            // Dictionaries and the key are reset, so each export builds its own keys.
            uniqueCode = "-1";

            try
            {
                using (XmlWriter writer = XmlWriter.Create(@"c:\temp.xml"))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Database");

                    // Database start
                    writer.WriteStartElement("Data");
                    // Data start

                    foreach (BrowserDataSet.AppliancesRow row in appliances)
                    {

                        // Each instrument row is collected once.
                        if (!pats.Contains(row.PATSRow))
                        {
                            pats.Add(row.PATSRow);

                        }
                        //------------Project row------------
                        if (!projectDict.ContainsKey(row.PremisesRow.ProjectsRow.ProjectId))
                        {
                            writer.WriteStartElement("Project");

                            writer.WriteAttributeString("Name", row.PremisesRow.ProjectsRow.Name);
                            uniqueCode = Util.Ambivalence.GetUniqueKey();

                            writer.WriteAttributeString("ID", uniqueCode);
                            writer.WriteAttributeString("ParentID", "-1"); //Always top level
                            projectDict.Add(row.PremisesRow.ProjectsRow.ProjectId, uniqueCode);

                            writer.WriteString("\r\t");

                            writer.WriteStartElement("Properties");
                            writer.WriteString("\r\t");

                            if (!row.PremisesRow.ProjectsRow.IsValidatorIdNull())
                            {
                                writer.WriteStartElement("Property");
                                writer.WriteAttributeString("Name", "Validator");
                                // A validator already seen reuses its key.
                                if (!validatorsDict.TryGetValue(row.PremisesRow.ProjectsRow.ValidatorId, out uniqueCode))
                                {
                                    uniqueCode = Util.Ambivalence.GetUniqueKey();
                                    validatorsDict.Add(row.PremisesRow.ProjectsRow.ValidatorId, uniqueCode);
                                }
                                    writer.WriteAttributeString("Key", uniqueCode);
                                writer.WriteValue(row.PremisesRow.ProjectsRow.ValidatorsRow.Name);
                                writer.WriteEndElement(); 
                                writer.WriteString("\r\n");
                            }
                            if (!row.PremisesRow.ProjectsRow.IsCustomerIdNull())
                            {
                                writer.WriteStartElement("Property");
                                writer.WriteAttributeString("Name", "Client");
                                if (!validatorsDict.TryGetValue(row.PremisesRow.ProjectsRow.ValidatorId, out uniqueCode))  // Use ValidatorId for Client to not add customer to dictionary
                                {
                                    uniqueCode = Util.Ambivalence.GetUniqueKey();
                                    validatorsDict.Add(row.PremisesRow.ProjectsRow.ValidatorId, uniqueCode);
                                }
                                writer.WriteAttributeString("Key", uniqueCode); 
                                writer.WriteValue(row.PremisesRow.ProjectsRow.ValidatorsRow.Name);
                                writer.WriteEndElement();
                                writer.WriteString("\r\n");
                            }



                            writer.WriteEndElement(); // /Properties
                            writer.WriteEndElement(); // /Project
                            writer.WriteString("\r\n");
                        }
                        //------------Project row------------

                        //------------Building row------------
                        if (row.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                        {
                            if (!premisesDict.ContainsKey(row.PremisesRow.PremisesRowParentByFK_Premises_Premises1.PremisesId))
                            {
                                writer.WriteStartElement("Building");

                                writer.WriteAttributeString("Name", row.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name);
                                uniqueCode = Util.Ambivalence.GetUniqueKey();
                                writer.WriteAttributeString("ID", uniqueCode);

                                premisesDict.Add(row.PremisesRow.PremisesRowParentByFK_Premises_Premises1.PremisesId, uniqueCode);

                                if (!projectDict.TryGetValue(row.PremisesRow.PremisesRowParentByFK_Premises_Premises1.ProjectId, out uniqueCode))
                                {
                                    uniqueCode = "-1";
                                }
                                writer.WriteAttributeString("ParentID", uniqueCode);
                                    writer.WriteEndElement(); // /Building
                                writer.WriteString("\r\n");
                            }
                        }
                        //------------Building row------------

                        //------------Room row------------
                        if (row.PremisesRow != null)
                        {
                            // The appliance's own premises is written as a Room. Its parent is the
                            // building's key when ParentId is set, otherwise its project's key;
                            // the Building block above has already added that key.
                            if (!premisesDict.ContainsKey(row.PremisesRow.PremisesId))
                            {
                                writer.WriteStartElement("Room");

                                writer.WriteAttributeString("Name", row.PremisesRow.Name);
                                uniqueCode = Util.Ambivalence.GetUniqueKey();
                                writer.WriteAttributeString("ID", uniqueCode);

                                premisesDict.Add(row.PremisesRow.PremisesId, uniqueCode);

                                if (!row.PremisesRow.IsParentIdNull())
                                {
                                    if (!premisesDict.TryGetValue(row.PremisesRow.ParentId, out uniqueCode))
                                    {
                                        uniqueCode = "-1";  // Should not happen...
                                    }
                                }
                                else
                                {
                                    if(!projectDict.TryGetValue(row.PremisesRow.ProjectId, out uniqueCode))
                                    {
                                        uniqueCode = "-1";  // Should not happen...
                                    }
                                }

                                writer.WriteAttributeString("ParentID", uniqueCode);

                                writer.WriteEndElement(); // /Room
                                writer.WriteString("\r\n");
                            }
                        }
                        //------------Room row------------

                        //------------Appliance row------------

                        writer.WriteString("\r\n");
                        writer.WriteStartElement("Appliance");
                        if (!row.IsApplianceTagNull())
                        {
                            writer.WriteAttributeString("Name", row.ApplianceTag);
                        }

                        uniqueCode = Util.Ambivalence.GetUniqueKey();  // Must be one we use to connect test resulsts to appliance
                        applDict.Add(row.ApplianceId, uniqueCode);

                        writer.WriteAttributeString("ID", uniqueCode);

                        // The Room block has already stored this premises, so the lookup normally
                        // finds the key.
                        if (!premisesDict.TryGetValue(row.PremisesId, out uniqueCode))
                        {
                            uniqueCode = "-1";  // Should not happen...
                        }
                        writer.WriteAttributeString("ParentID", uniqueCode);

                        if (!row.IsStatusNull())
                        {
                            writer.WriteAttributeString("Status", row.Status.ToString());
                        }

                        writer.WriteString("\r\n");

                        writer.WriteStartElement("Properties");
                        writer.WriteString("\r\t");

                        // Only non-null columns become Property elements.
                        if (!row.IsApplianceNameNull())
                        {
                            writeProperty(writer, row.ApplianceName, "ApplianceName");
                        }
                        if (!row.IsLocationNull())
                        {
                            writeProperty(writer, row.Location, "Location");
                        }
                        if (!row.IsUserIdNull())
                        {
                            writeProperty(writer, row.UsersRow.FirstName, "UserName");
                        }
                        if (!row.IsTestDateNull())
                        {
                            writeProperty(writer, row.TestDate.ToString(), "TestDate");
                        }
                        if (!row.IsRetestDateNull())
                        {
                            writeProperty(writer, row.RetestDate.ToString(), "RetestDate");
                        }
                        if (!row.IsSiteNull())
                        {
                            writeProperty(writer, row.Site, "Site");
                        }
                        if (!row.IsAppliance2NameNull())
                        {
                            writeProperty(writer, row.Appliance2Name, "ApplianceName2");
                        }
                        if (!row.IsAppliance2TagNull())
                        {
                            writeProperty(writer, row.Appliance2Tag, "ApplianceTag2");
                        }
                        if (!row.IsCommentNull())
                        {
                            writeProperty(writer, row.Comment, "Comment");
                        }



                        writer.WriteString("\r\n");
                        writer.WriteEndElement(); // /Properties

                        //------------Appliance row------------

                        //------------Functions rows------------

                        writer.WriteStartElement("Functions");


                        // Each test result becomes a Function with its status. Each result detail
                        // becomes a Result, and its limit and parameters are written as further
                        // Result elements whose ParentID is that Result's ID.
                        foreach (TestResult tr in row.TestResultCollection)
                        {
                            writer.WriteString("\r\t");
                            writer.WriteStartElement("Function");
                            writer.WriteAttributeString("Name", tr.FunctionName);
                            writer.WriteAttributeString("ID", Util.Ambivalence.GetUniqueKey());

                            writer.WriteElementString("Status", tr.Status.ToString());

                            writer.WriteString("\r\t");
                            writer.WriteStartElement("Results");


                            foreach (ITestResultDetails itr in tr.Function.TestResultDetailsList)
                            {
                                // A null item passes the cast and is skipped by the check below.
                                TestResultDetails trd = (TestResultDetails)itr;
                                if (trd != null)
                                {
                                    writer.WriteString("\r\t\t");
                                    writer.WriteStartElement("Result");

                                    uniqueCode = Util.Ambivalence.GetUniqueKey();
                                    writer.WriteAttributeString("ID", uniqueCode);

                                    writer.WriteElementString("Name", trd.Caption);
                                    writer.WriteElementString("Quantity", trd.Quantity);

                                    writer.WriteElementString("Value", trd.Result);

                                    writer.WriteElementString("ResultType", "Result");

                                    writer.WriteEndElement();  // /Result (Measured Current)

                                    // A limit is written only when it is not empty.
                                    if (!string.IsNullOrEmpty(trd.Limit))
                                    {
                                        writer.WriteString("\r\t\t");
                                        writer.WriteStartElement("Result");

                                        writer.WriteAttributeString("ID", Util.Ambivalence.GetUniqueKey());

                                        writer.WriteAttributeString("ParentID", uniqueCode);

                                        writer.WriteElementString("Name", "Limit");
                                        writer.WriteElementString("Value", trd.Limit);
                                        writer.WriteElementString("ResultType", "Limit");

                                        writer.WriteEndElement();  // /Result (Limit)
                                    }

                                    if (trd.Parameter1 != null)
                                    {
                                        writeParameter(writer, trd.Parameter1, uniqueCode);
                                    }

                                    if (trd.Parameter2 != null)
                                    {
                                        writeParameter(writer, trd.Parameter2, uniqueCode);
                                    }

                                    if (trd.Parameter3 != null)
                                    {
                                        writeParameter(writer, trd.Parameter3, uniqueCode);
                                    }

                                    if (trd.Parameter4 != null)
                                    {
                                        writeParameter(writer, trd.Parameter4, uniqueCode);
                                    }

                                    if (trd.Parameter5 != null)
                                    {
                                        writeParameter(writer, trd.Parameter5, uniqueCode);
                                    }

                                    if (trd.Parameter6 != null)
                                    {
                                        writeParameter(writer, trd.Parameter6, uniqueCode);
                                    }

                                    if (trd.Parameter7 != null)
                                    {
                                        writeParameter(writer, trd.Parameter7, uniqueCode);
                                    }

                                    if (trd.Parameter8 != null)
                                    {
                                        writeParameter(writer, trd.Parameter8, uniqueCode);
                                    }

                                    if (trd.Parameter9 != null)
                                    {
                                        writeParameter(writer, trd.Parameter9, uniqueCode);
                                    }
                                }
                            }

                            writer.WriteString("\r\t");

                            writer.WriteEndElement(); // /Results
                            writer.WriteEndElement(); // /Function
                        }

                        //------------Functions rows------------

                        writer.WriteString("\r");
                        writer.WriteEndElement(); // /Functions
                        writer.WriteEndElement(); // /Appliance

                    }

                    writer.WriteEndElement(); // /Data

                    writer.WriteString("\r\n");
                    writer.WriteEndElement(); // /Database

                }
            }
            catch (XmlException ex)
            {
                logger.Error(ex);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

        }

        /// <summary>
        /// Writes one parameter as a Result linked to parentID; a null name or value leaves out
        /// that element.
        /// </summary>
        private void writeParameter(XmlWriter writer, Util.NameValuePair nameValuePair, string parentID)
        {
            writer.WriteString("\r\t\t");
            writer.WriteStartElement("Result");

            writer.WriteAttributeString("ID", Util.Ambivalence.GetUniqueKey());

            writer.WriteAttributeString("ParentID", parentID);
            if (nameValuePair.Name != null)
            {
                writer.WriteElementString("Name", nameValuePair.Name);
            }
            if (nameValuePair.Value != null)
            {
                writer.WriteElementString("Value", nameValuePair.Value);
            }
            writer.WriteElementString("ResultType", "Parameter");
            writer.WriteEndElement();  // /Result (Parameter)
        }

        /// <summary>
        /// Writes one named Property followed by a layout string.
        /// </summary>
        private void writeProperty(XmlWriter writer, string value, string name)
        {
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("Name", name);
            writer.WriteValue(value);
            writer.WriteEndElement();
            writer.WriteString("\r\t");
        }
        /// <summary>
        /// Opens the folder of today's trace log.
        /// </summary>
        private void debugOpenFolderItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(Path.GetDirectoryName(getFilePath("trace")));
        }

        /// <summary>
        /// After confirmation, deletes today's trace, error and transfer logs; missing files are
        /// skipped.
        /// </summary>
        private void debugDeleteFilesItem_Click(object sender, EventArgs e)
        {
            if (UIHelper.MessageBoxQuestion("Are you sure?"))
            {
                deleteFile("trace");
                deleteFile("error");
                deleteFile("transfer");
            }
        }

        private void deleteFile(string postfix)
        {
            string file = getFilePath(postfix);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Builds today's log path for a postfix. A month of 7 formats as "07", and the four-digit
        /// year is kept whole, giving &lt;year&gt;-07-&lt;day&gt;_&lt;postfix&gt;.txt under the
        /// logs folder.
        /// </summary>
        private string getFilePath(string postfix)
        {
            DateTime today = DateTime.Today;
            return String.Format(logPathPattern, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                     today.Year.ToString("00"), today.Month.ToString("00"), today.Day.ToString("00"),
                                                     postfix);
        }

        /// <summary>
        /// Opens today's log with its default program, or reports that it does not exist.
        /// </summary>
        private void displayFile(string postfix)
        {
            string file = getFilePath(postfix);
            if (File.Exists(file))
            {
                System.Diagnostics.Process.Start(file);
            }
            else
            {
                UIHelper.MessageBoxInfo("File does not exists.");
            }
        }

        private void debugViewTraceItem_Click(object sender, EventArgs e)
        {
            displayFile("trace");
        }

        private void debugViewErrorItem_Click(object sender, EventArgs e)
        {
            displayFile("error");
        }

        private void debugViewTransferItem_Click(object sender, EventArgs e)
        {
            displayFile("transfer");
        }

        /// <summary>
        /// DEBUG helper that creates a licence key for the current appliance's instrument serial
        /// number, adds it to the stored keys and applies them again. Any failure is shown as a
        /// message.
        /// </summary>
        private void debugSetLicenseItem_Click(object sender, EventArgs e)
        {
            try
            {
                BusinessLayer.License.License license = new BusinessLayer.License.License(string.Empty, currentAppliance.PATSRow.SerialNumber);
                Properties.Settings.Default.LicenseKeys.Add(license.ToString());
                LicenseValidator.SetLicenses(Properties.Settings.Default.LicenseKeys);
                UIHelper.MessageBoxInfo("License set");
            }
            catch (Exception exception)
            {
                UIHelper.MessageBoxInfo("Something went wrong..." + exception.Message);
            }
        }

        private void debugPrintProtocol_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Same flow as createReportItem_Click.
        /// </summary>
        private void debugReportProtocol_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);

            endCurrentEdit();

            ReportSelection report =
                    new ReportSelection(CurrentBrowser.GetSelectedAppliances(false));
            report.ShowDialog();

            Misc.SetDefaultCursor(this);
        }



        /// <summary>
        /// Same as editBusinessObjectsToolStripMenuItem_Click, without writing the data set when
        /// the form closes.
        /// </summary>
        private void debugAddClient_Click(object sender, EventArgs e)
        {
            Misc.SetWaitCursor(this, true);
            Refresh();
            endCurrentEdit();

            BindingSource bindingSource = new BindingSource(ListsDataSet.GetBusinessSubjects(), null);

            ListSubjectForm editForm = new ListSubjectForm("Business Subjects")
            {
                DataSource = bindingSource,
                BrowserDataTable = browserDataSet.Customers,
                BrowserDataTableValidators = browserDataSet.Validators
            };
            editForm.ShowDialog();
            editForm.Dispose();
            Misc.SetDefaultCursor(this);

        }

        /// <summary>
        /// Carries the appliance and the comparison rows into worker_DoWork. PastAppliances has a
        /// setter so the worker can replace an empty list with null.
        /// </summary>
        private class TestResultsParameters
        {
            private BrowserDataSet.AppliancesRow appliance;
            private ApplianceRowCollection pastAppliances;

            public TestResultsParameters(BrowserDataSet.AppliancesRow appliance, ApplianceRowCollection pastAppliances)
            {
                Appliance = appliance;
                PastAppliances = pastAppliances;
            }

            public BrowserDataSet.AppliancesRow Appliance
            {
                get { return appliance; }
                set { appliance = value; }
            }

            public ApplianceRowCollection PastAppliances
            {
                get { return pastAppliances; }
                set { pastAppliances = value; }
            }
        }
    }
}
