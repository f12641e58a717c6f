namespace GarreBex
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.container = new System.Windows.Forms.SplitContainer();
            this.instrumentFilterCombo = new System.Windows.Forms.ComboBox();
            this.filterLabel = new System.Windows.Forms.Label();
            this.dataViewLabel = new System.Windows.Forms.Label();
            this.projectBrowserLabel = new System.Windows.Forms.Label();
            this.projectBrowserToolStrip = new System.Windows.Forms.ToolStrip();
            this.filterToggleButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.quickSearchTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.quickSearchButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.customizeViewButton = new System.Windows.Forms.ToolStripButton();
            this.gridBrowser = new global::GarreBex.ProjectBrowser.GridBrowser();
            this.activitiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.browserDataSet = new global::GarreBex.BusinessLayer.BrowserDataSet();
            this.premisesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.projectsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.repairCodesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.usersBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.treeBrowser = new global::GarreBex.ProjectBrowser.TreeBrowser();
            this.appliancesBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.containerRight = new System.Windows.Forms.SplitContainer();
            this.applianceInfoControl = new global::GarreBex.Controls.ApplianceInfoControl();
            this.customersBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.validatorsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.noResultsLabel = new System.Windows.Forms.Label();
            this.resultsDataGridView = new ResultsDataGridView();
            this.measurementsListBox = new System.Windows.Forms.CheckedListBox();
            this.testStatusLabel = new System.Windows.Forms.Label();
            this.testStatusValueLabel = new global::GarreBex.Controls.StatusLabel();
            this.compareToCheckBox = new System.Windows.Forms.CheckBox();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.appliaceCountLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToMESMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportOnlySelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importFromAPATToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.loadCurrentDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadArchivedDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.showUpcomingRestestsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitDatabaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewApplianceDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewResultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.viewTreeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewTableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.instrumentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.instrumentDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.manageDataListsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testInstrumentRecordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.getResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generalDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCompanyDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editBusinessObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editUsersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedFunctionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearCheckboxDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.licenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainToolbar = new System.Windows.Forms.ToolStrip();
            this.saveStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addProjectStripButton = new System.Windows.Forms.ToolStripButton();
            this.addPremisesStripButton = new System.Windows.Forms.ToolStripButton();
            this.addApplianceStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.renameStripButton = new System.Windows.Forms.ToolStripButton();
            this.deleteStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.getResultsStripButton = new System.Windows.Forms.ToolStripButton();
            this.sendResultsStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exportStripButton = new System.Windows.Forms.ToolStripButton();
            this.reportStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.helpStripButton = new System.Windows.Forms.ToolStripButton();
            this.aboutStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitStripButton = new System.Windows.Forms.ToolStripButton();
            this.splitterContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetSplitterContextMenuStrip = new System.Windows.Forms.ToolStripMenuItem();
            this.measurementsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.testResultsDataSet = new global::GarreBex.BusinessLayer.TestResultsDataSet();
            this.opacityTimer = new System.Windows.Forms.Timer(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.container)).BeginInit();
            this.container.Panel1.SuspendLayout();
            this.container.Panel2.SuspendLayout();
            this.container.SuspendLayout();
            this.projectBrowserToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.activitiesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.browserDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.premisesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repairCodesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.appliancesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.containerRight)).BeginInit();
            this.containerRight.Panel1.SuspendLayout();
            this.containerRight.Panel2.SuspendLayout();
            this.containerRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customersBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.validatorsBindingSource)).BeginInit();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.mainToolbar.SuspendLayout();
            this.splitterContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.measurementsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testResultsDataSet)).BeginInit();
            this.SuspendLayout();
            // 
            // container
            // 
            resources.ApplyResources(this.container, "container");
            this.container.Name = "container";
            // 
            // container.Panel1
            // 
            this.container.Panel1.Controls.Add(this.instrumentFilterCombo);
            this.container.Panel1.Controls.Add(this.filterLabel);
            this.container.Panel1.Controls.Add(this.dataViewLabel);
            this.container.Panel1.Controls.Add(this.projectBrowserLabel);
            this.container.Panel1.Controls.Add(this.projectBrowserToolStrip);
            this.container.Panel1.Controls.Add(this.gridBrowser);
            this.container.Panel1.Controls.Add(this.treeBrowser);
            resources.ApplyResources(this.container.Panel1, "container.Panel1");
            this.helpProvider.SetShowHelp(this.container.Panel1, ((bool)(resources.GetObject("container.Panel1.ShowHelp"))));
            // 
            // container.Panel2
            // 
            resources.ApplyResources(this.container.Panel2, "container.Panel2");
            this.container.Panel2.Controls.Add(this.containerRight);
            this.helpProvider.SetShowHelp(this.container.Panel2, ((bool)(resources.GetObject("container.Panel2.ShowHelp"))));
            this.helpProvider.SetShowHelp(this.container, ((bool)(resources.GetObject("container.ShowHelp"))));
            this.container.TabStop = false;
            this.container.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitContainer_MouseDown);
            // 
            // instrumentFilterCombo
            // 
            this.instrumentFilterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.instrumentFilterCombo.FormattingEnabled = true;
            resources.ApplyResources(this.instrumentFilterCombo, "instrumentFilterCombo");
            this.instrumentFilterCombo.Name = "instrumentFilterCombo";
            this.instrumentFilterCombo.SelectedIndexChanged += new System.EventHandler(this.instrumentFilterCombo_SelectedIndexChanged);
            // 
            // filterLabel
            // 
            resources.ApplyResources(this.filterLabel, "filterLabel");
            this.filterLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.filterLabel.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.filterLabel.Name = "filterLabel";
            this.helpProvider.SetShowHelp(this.filterLabel, ((bool)(resources.GetObject("filterLabel.ShowHelp"))));
            this.filterLabel.DoubleClick += new System.EventHandler(this.filterLabel_DoubleClick);
            // 
            // dataViewLabel
            // 
            resources.ApplyResources(this.dataViewLabel, "dataViewLabel");
            this.dataViewLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataViewLabel.Name = "dataViewLabel";
            this.helpProvider.SetShowHelp(this.dataViewLabel, ((bool)(resources.GetObject("dataViewLabel.ShowHelp"))));
            this.dataViewLabel.DoubleClick += new System.EventHandler(this.dataViewLabel_DoubleClick);
            // 
            // projectBrowserLabel
            // 
            resources.ApplyResources(this.projectBrowserLabel, "projectBrowserLabel");
            this.projectBrowserLabel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.projectBrowserLabel.ForeColor = System.Drawing.SystemColors.Window;
            this.projectBrowserLabel.Name = "projectBrowserLabel";
            this.helpProvider.SetShowHelp(this.projectBrowserLabel, ((bool)(resources.GetObject("projectBrowserLabel.ShowHelp"))));
            // 
            // projectBrowserToolStrip
            // 
            resources.ApplyResources(this.projectBrowserToolStrip, "projectBrowserToolStrip");
            this.projectBrowserToolStrip.BackColor = System.Drawing.SystemColors.Control;
            this.projectBrowserToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.projectBrowserToolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.projectBrowserToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterToggleButton,
            this.toolStripSeparator11,
            this.quickSearchTextBox,
            this.quickSearchButton,
            this.toolStripSeparator12,
            this.customizeViewButton});
            this.projectBrowserToolStrip.Name = "projectBrowserToolStrip";
            this.projectBrowserToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProvider.SetShowHelp(this.projectBrowserToolStrip, ((bool)(resources.GetObject("projectBrowserToolStrip.ShowHelp"))));
            // 
            // filterToggleButton
            // 
            this.filterToggleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterToggleButton.Image = global::GarreBex.Properties.Resources.SearchWebHS;
            this.filterToggleButton.Name = "filterToggleButton";
            resources.ApplyResources(this.filterToggleButton, "filterToggleButton");
            this.filterToggleButton.Click += new System.EventHandler(this.filterToggleButton_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // quickSearchTextBox
            // 
            this.quickSearchTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.quickSearchTextBox, "quickSearchTextBox");
            this.quickSearchTextBox.Name = "quickSearchTextBox";
            this.quickSearchTextBox.TextChanged += new System.EventHandler(this.quickSearchTextBox_TextChanged);
            // 
            // quickSearchButton
            // 
            this.quickSearchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.quickSearchButton.Image = global::GarreBex.Properties.Resources.Find;
            resources.ApplyResources(this.quickSearchButton, "quickSearchButton");
            this.quickSearchButton.Name = "quickSearchButton";
            this.quickSearchButton.Click += new System.EventHandler(this.quickSearchTextBox_TextChanged);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // customizeViewButton
            // 
            this.customizeViewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.customizeViewButton.Image = global::GarreBex.Properties.Resources.Customize;
            resources.ApplyResources(this.customizeViewButton, "customizeViewButton");
            this.customizeViewButton.Name = "customizeViewButton";
            this.customizeViewButton.Click += new System.EventHandler(this.customizeViewButton_Click);
            // 
            // gridBrowser
            // 
            this.gridBrowser.ActivitiesBindingSource = this.activitiesBindingSource;
            this.gridBrowser.AllowUserToAddRows = false;
            this.gridBrowser.AllowUserToDeleteRows = false;
            this.gridBrowser.AllowUserToOrderColumns = true;
            this.gridBrowser.AllowUserToResizeRows = false;
            resources.ApplyResources(this.gridBrowser, "gridBrowser");
            this.gridBrowser.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridBrowser.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gridBrowser.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridBrowser.ContextMenuStrip = null;
            this.gridBrowser.Name = "gridBrowser";
            this.gridBrowser.PremisesBindingSource = this.premisesBindingSource;
            this.gridBrowser.ProjectsBindingSource = this.projectsBindingSource;
            this.gridBrowser.ReadOnly = true;
            this.gridBrowser.RepairCodesBindingSource = this.repairCodesBindingSource;
            this.gridBrowser.RowHeadersVisible = false;
            this.gridBrowser.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.helpProvider.SetShowHelp(this.gridBrowser, ((bool)(resources.GetObject("gridBrowser.ShowHelp"))));
            this.gridBrowser.UsersBindingSource = this.usersBindingSource;
            this.gridBrowser.SelectionChanged += new System.EventHandler(this.gridBrowser_SelectionChanged);
            this.gridBrowser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.projectBrowser_MouseUp);
            // 
            // activitiesBindingSource
            // 
            this.activitiesBindingSource.DataMember = "Activities";
            this.activitiesBindingSource.DataSource = this.browserDataSet;
            // 
            // browserDataSet
            // 
            this.browserDataSet.DataSetName = "BrowserDataSet";
            this.browserDataSet.Locale = new System.Globalization.CultureInfo("sl-SI");
            this.browserDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // premisesBindingSource
            // 
            this.premisesBindingSource.DataMember = "Premises";
            this.premisesBindingSource.DataSource = this.browserDataSet;
            // 
            // projectsBindingSource
            // 
            this.projectsBindingSource.DataMember = "Projects";
            this.projectsBindingSource.DataSource = this.browserDataSet;
            // 
            // repairCodesBindingSource
            // 
            this.repairCodesBindingSource.DataMember = "RepairCodes";
            this.repairCodesBindingSource.DataSource = this.browserDataSet;
            // 
            // usersBindingSource
            // 
            this.usersBindingSource.DataMember = "Users";
            this.usersBindingSource.DataSource = this.browserDataSet;
            // 
            // treeBrowser
            // 
            this.treeBrowser.AllowDrop = true;
            this.treeBrowser.AllowedNodeLevelDepth = 2;
            resources.ApplyResources(this.treeBrowser, "treeBrowser");
            this.treeBrowser.ContextMenuStrip = null;
            this.treeBrowser.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeBrowser.DropNode = null;
            this.treeBrowser.FullRowSelect = true;
            this.helpProvider.SetHelpNavigator(this.treeBrowser, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("treeBrowser.HelpNavigator"))));
            this.treeBrowser.HideSelection = false;
            this.treeBrowser.HighlightedNodeBackColor = System.Drawing.SystemColors.HighlightText;
            this.treeBrowser.HighlightedNodeForeColor = System.Drawing.SystemColors.Control;
            this.treeBrowser.LabelEdit = true;
            this.treeBrowser.LeafLevel.DataSource = this.appliancesBindingSource;
            this.treeBrowser.LeafLevel.DisplayMember = "ApplianceTag";
            this.treeBrowser.LeafLevel.IdMember = "ApplianceId";
            this.treeBrowser.LeafLevel.ParentIdMember = "PremisesId";
            this.treeBrowser.LeafLevel.TopLevelIdMember = "";
            this.treeBrowser.MaxNodeLabelLength = 20;
            this.treeBrowser.Name = "treeBrowser";
            this.treeBrowser.NodeLevel.DataSource = this.premisesBindingSource;
            this.treeBrowser.NodeLevel.DisplayMember = "Name";
            this.treeBrowser.NodeLevel.IdMember = "PremisesId";
            this.treeBrowser.NodeLevel.ParentIdMember = "ParentId";
            this.treeBrowser.NodeLevel.TopLevelIdMember = "ProjectId";
            this.treeBrowser.SelectedNode = null;
            this.helpProvider.SetShowHelp(this.treeBrowser, ((bool)(resources.GetObject("treeBrowser.ShowHelp"))));
            this.treeBrowser.TopLevel.DataSource = this.projectsBindingSource;
            this.treeBrowser.TopLevel.DisplayMember = "Name";
            this.treeBrowser.TopLevel.IdMember = "ProjectId";
            this.treeBrowser.TopLevel.ParentIdMember = null;
            this.treeBrowser.TopLevel.TopLevelIdMember = null;
            this.treeBrowser.NodeDeleting += new global::GarreBex.DataboundTreeView.DataboundTreeView.DataboundTreeViewEventHandler(this.treeBrowser_NodeDeleting);
            this.treeBrowser.NodeDeleted += new global::GarreBex.DataboundTreeView.DataboundTreeView.DataboundTreeViewEventHandler(this.treeBrowser_NodeDeleted);
            this.treeBrowser.NodeAdded += new global::GarreBex.DataboundTreeView.DataboundTreeView.DataboundTreeViewEventHandler(this.treeBrowser_NodeAdded);
            this.treeBrowser.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeBrowser_AfterLabelEdit);
            this.treeBrowser.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.databoundTreeView_BeforeSelect);
            this.treeBrowser.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.databoundTreeView_AfterSelect);
            this.treeBrowser.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeBrowser_DragDrop);
            this.treeBrowser.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeBrowser_KeyUp);
            this.treeBrowser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.projectBrowser_MouseUp);
            // 
            // appliancesBindingSource
            // 
            this.appliancesBindingSource.DataMember = "Appliances";
            this.appliancesBindingSource.DataSource = this.browserDataSet;
            // 
            // containerRight
            // 
            this.containerRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.containerRight.DataBindings.Add(new System.Windows.Forms.Binding("Panel1Collapsed", global::GarreBex.Properties.Settings.Default, "ApplianceInfoCollapsed", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.containerRight.DataBindings.Add(new System.Windows.Forms.Binding("Panel2Collapsed", global::GarreBex.Properties.Settings.Default, "TestResultsCollapsed", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.containerRight, "containerRight");
            this.containerRight.Name = "containerRight";
            // 
            // containerRight.Panel1
            // 
            this.containerRight.Panel1.Controls.Add(this.applianceInfoControl);
            resources.ApplyResources(this.containerRight.Panel1, "containerRight.Panel1");
            this.helpProvider.SetShowHelp(this.containerRight.Panel1, ((bool)(resources.GetObject("containerRight.Panel1.ShowHelp"))));
            this.containerRight.Panel1Collapsed = global::GarreBex.Properties.Settings.Default.ApplianceInfoCollapsed;
            // 
            // containerRight.Panel2
            // 
            resources.ApplyResources(this.containerRight.Panel2, "containerRight.Panel2");
            this.containerRight.Panel2.Controls.Add(this.noResultsLabel);
            this.containerRight.Panel2.Controls.Add(this.resultsDataGridView);
            this.containerRight.Panel2.Controls.Add(this.measurementsListBox);
            this.containerRight.Panel2.Controls.Add(this.testStatusLabel);
            this.containerRight.Panel2.Controls.Add(this.testStatusValueLabel);
            this.containerRight.Panel2.Controls.Add(this.compareToCheckBox);
            this.helpProvider.SetShowHelp(this.containerRight.Panel2, ((bool)(resources.GetObject("containerRight.Panel2.ShowHelp"))));
            this.containerRight.Panel2Collapsed = global::GarreBex.Properties.Settings.Default.TestResultsCollapsed;
            this.helpProvider.SetShowHelp(this.containerRight, ((bool)(resources.GetObject("containerRight.ShowHelp"))));
            this.containerRight.TabStop = false;
            this.containerRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitContainer_MouseDown);
            // 
            // applianceInfoControl
            // 
            this.applianceInfoControl.ActivitiesBindingSource = this.activitiesBindingSource;
            this.applianceInfoControl.AppliancesBindingSource = this.appliancesBindingSource;
            this.applianceInfoControl.CustomersBindingSource = this.customersBindingSource;
            resources.ApplyResources(this.applianceInfoControl, "applianceInfoControl");
            this.applianceInfoControl.Name = "applianceInfoControl";
            this.applianceInfoControl.ProjectsBindingSource = this.projectsBindingSource;
            this.applianceInfoControl.RepairCodesBindingSource = this.repairCodesBindingSource;
            this.helpProvider.SetShowHelp(this.applianceInfoControl, ((bool)(resources.GetObject("applianceInfoControl.ShowHelp"))));
            this.applianceInfoControl.UsersBindingSource = this.usersBindingSource;
            this.applianceInfoControl.ValidatorsBindingSource = this.validatorsBindingSource;
            // 
            // customersBindingSource
            // 
            this.customersBindingSource.DataMember = "Customers";
            this.customersBindingSource.DataSource = this.browserDataSet;
            this.customersBindingSource.Filter = "NameType=1";
            // 
            // validatorsBindingSource
            // 
            this.validatorsBindingSource.DataMember = "Validators";
            this.validatorsBindingSource.DataSource = this.browserDataSet;
            this.validatorsBindingSource.Filter = "NameType=4";
            // 
            // noResultsLabel
            // 
            resources.ApplyResources(this.noResultsLabel, "noResultsLabel");
            this.noResultsLabel.Name = "noResultsLabel";
            // 
            // resultsDataGridView
            // 
            this.resultsDataGridView.AddFunctionButtonVisible = true;
            resources.ApplyResources(this.resultsDataGridView, "resultsDataGridView");
            this.resultsDataGridView.DataSource = null;
            this.resultsDataGridView.Name = "resultsDataGridView";
            this.helpProvider.SetShowHelp(this.resultsDataGridView, ((bool)(resources.GetObject("resultsDataGridView.ShowHelp"))));
            this.resultsDataGridView.TabStop = false;
            this.resultsDataGridView.AddFunctionClicked += new System.EventHandler<System.EventArgs>(this.resultsDataGridView_AddFunctionClicked);
            this.resultsDataGridView.DeleteFunctionClicked += new System.EventHandler<global::GarreBex.Util.EventArgs<global::GarreBex.BusinessLayer.FunctionDefinitions.IFunction>>(this.resultsDataGridView_DeleteFunctionClicked);
            // 
            // measurementsListBox
            // 
            resources.ApplyResources(this.measurementsListBox, "measurementsListBox");
            this.measurementsListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.measurementsListBox.CheckOnClick = true;
            this.measurementsListBox.FormattingEnabled = true;
            this.measurementsListBox.Name = "measurementsListBox";
            this.helpProvider.SetShowHelp(this.measurementsListBox, ((bool)(resources.GetObject("measurementsListBox.ShowHelp"))));
            this.measurementsListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.measurementsListBox_ItemCheck);
            // 
            // testStatusLabel
            // 
            resources.ApplyResources(this.testStatusLabel, "testStatusLabel");
            this.testStatusLabel.Name = "testStatusLabel";
            this.helpProvider.SetShowHelp(this.testStatusLabel, ((bool)(resources.GetObject("testStatusLabel.ShowHelp"))));
            // 
            // testStatusValueLabel
            // 
            this.testStatusValueLabel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.testStatusValueLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.testStatusValueLabel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.appliancesBindingSource, "Status", true));
            resources.ApplyResources(this.testStatusValueLabel, "testStatusValueLabel");
            this.testStatusValueLabel.Name = "testStatusValueLabel";
            this.helpProvider.SetShowHelp(this.testStatusValueLabel, ((bool)(resources.GetObject("testStatusValueLabel.ShowHelp"))));
            // 
            // compareToCheckBox
            // 
            resources.ApplyResources(this.compareToCheckBox, "compareToCheckBox");
            this.compareToCheckBox.Name = "compareToCheckBox";
            this.helpProvider.SetShowHelp(this.compareToCheckBox, ((bool)(resources.GetObject("compareToCheckBox.ShowHelp"))));
            this.compareToCheckBox.UseVisualStyleBackColor = true;
            this.compareToCheckBox.CheckedChanged += new System.EventHandler(this.compareTocheckBox_CheckedChanged);
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            this.helpProvider.SetShowHelp(this.toolStripContainer.BottomToolStripPanel, ((bool)(resources.GetObject("toolStripContainer.BottomToolStripPanel.ShowHelp"))));
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.toolStripContainer.ContentPanel.Controls.Add(this.container);
            this.helpProvider.SetShowHelp(this.toolStripContainer.ContentPanel, ((bool)(resources.GetObject("toolStripContainer.ContentPanel.ShowHelp"))));
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            // 
            // toolStripContainer.LeftToolStripPanel
            // 
            this.helpProvider.SetShowHelp(this.toolStripContainer.LeftToolStripPanel, ((bool)(resources.GetObject("toolStripContainer.LeftToolStripPanel.ShowHelp"))));
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Name = "toolStripContainer";
            // 
            // toolStripContainer.RightToolStripPanel
            // 
            this.helpProvider.SetShowHelp(this.toolStripContainer.RightToolStripPanel, ((bool)(resources.GetObject("toolStripContainer.RightToolStripPanel.ShowHelp"))));
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.helpProvider.SetShowHelp(this.toolStripContainer, ((bool)(resources.GetObject("toolStripContainer.ShowHelp"))));
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.mainMenu);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.mainToolbar);
            this.helpProvider.SetShowHelp(this.toolStripContainer.TopToolStripPanel, ((bool)(resources.GetObject("toolStripContainer.TopToolStripPanel.ShowHelp"))));
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.appliaceCountLabel});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // appliaceCountLabel
            // 
            this.appliaceCountLabel.Name = "appliaceCountLabel";
            resources.ApplyResources(this.appliaceCountLabel, "appliaceCountLabel");
            // 
            // mainMenu
            // 
            this.mainMenu.AllowItemReorder = true;
            this.mainMenu.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::GarreBex.Properties.Settings.Default, "MainForm_MenuLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.mainMenu, "mainMenu");
            this.mainMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.mainMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.instrumentToolStripMenuItem,
            this.generalDataToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mainMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.mainMenu.Location = global::GarreBex.Properties.Settings.Default.MainForm_MenuLocation;
            this.mainMenu.Name = "mainMenu";
            this.helpProvider.SetShowHelp(this.mainMenu, ((bool)(resources.GetObject("mainMenu.ShowHelp"))));
            this.mainMenu.Stretch = false;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.toolStripMenuItem11,
            this.exportToolStripMenuItem,
            this.exportToMESMToolStripMenuItem,
            this.importFromAPATToolStripMenuItem,
            this.toolStripMenuItem2,
            this.loadCurrentDataToolStripMenuItem,
            this.loadArchivedDataToolStripMenuItem,
            this.toolStripMenuItem1,
            this.showUpcomingRestestsToolStripMenuItem,
            this.exitDatabaseMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Save;
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Export;
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportItem_Click);
            // 
            // exportToMESMToolStripMenuItem
            // 
            this.exportToMESMToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportAllToolStripMenuItem,
            this.exportOnlySelectedToolStripMenuItem});
            this.exportToMESMToolStripMenuItem.Name = "exportToMESMToolStripMenuItem";
            resources.ApplyResources(this.exportToMESMToolStripMenuItem, "exportToMESMToolStripMenuItem");
            // 
            // exportAllToolStripMenuItem
            // 
            this.exportAllToolStripMenuItem.Name = "exportAllToolStripMenuItem";
            resources.ApplyResources(this.exportAllToolStripMenuItem, "exportAllToolStripMenuItem");
            this.exportAllToolStripMenuItem.Click += new System.EventHandler(this.exportAllToolStripMenuItem_Click);
            // 
            // exportOnlySelectedToolStripMenuItem
            // 
            this.exportOnlySelectedToolStripMenuItem.Name = "exportOnlySelectedToolStripMenuItem";
            resources.ApplyResources(this.exportOnlySelectedToolStripMenuItem, "exportOnlySelectedToolStripMenuItem");
            this.exportOnlySelectedToolStripMenuItem.Click += new System.EventHandler(this.exportToMESMToolStripMenuItem_Click);
            // 
            // importFromAPATToolStripMenuItem
            // 
            this.importFromAPATToolStripMenuItem.Name = "importFromAPATToolStripMenuItem";
            resources.ApplyResources(this.importFromAPATToolStripMenuItem, "importFromAPATToolStripMenuItem");
            this.importFromAPATToolStripMenuItem.Click += new System.EventHandler(this.ImportItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // loadCurrentDataToolStripMenuItem
            // 
            resources.ApplyResources(this.loadCurrentDataToolStripMenuItem, "loadCurrentDataToolStripMenuItem");
            this.loadCurrentDataToolStripMenuItem.Name = "loadCurrentDataToolStripMenuItem";
            this.loadCurrentDataToolStripMenuItem.Click += new System.EventHandler(this.loadCurrentDataToolStripMenuItem_Click);
            // 
            // loadArchivedDataToolStripMenuItem
            // 
            this.loadArchivedDataToolStripMenuItem.Name = "loadArchivedDataToolStripMenuItem";
            resources.ApplyResources(this.loadArchivedDataToolStripMenuItem, "loadArchivedDataToolStripMenuItem");
            this.loadArchivedDataToolStripMenuItem.Click += new System.EventHandler(this.loadArchivedDataToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // showUpcomingRestestsToolStripMenuItem
            // 
            this.showUpcomingRestestsToolStripMenuItem.Name = "showUpcomingRestestsToolStripMenuItem";
            resources.ApplyResources(this.showUpcomingRestestsToolStripMenuItem, "showUpcomingRestestsToolStripMenuItem");
            this.showUpcomingRestestsToolStripMenuItem.Click += new System.EventHandler(this.showUpcomingRestestsToolStripMenuItem_Click);
            // 
            // exitDatabaseMenuItem
            // 
            this.exitDatabaseMenuItem.Image = global::GarreBex.Properties.Resources.Exit;
            resources.ApplyResources(this.exitDatabaseMenuItem, "exitDatabaseMenuItem");
            this.exitDatabaseMenuItem.Name = "exitDatabaseMenuItem";
            this.exitDatabaseMenuItem.Click += new System.EventHandler(this.exitItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.DropDownOpening += new System.EventHandler(this.editToolStripMenuItem_DropDownOpening);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Cut;
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Copy;
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Paste;
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Delete;
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewApplianceDataMenuItem,
            this.viewResultsMenuItem,
            this.toolStripSeparator7,
            this.viewTreeMenuItem,
            this.viewTableMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpening);
            // 
            // viewApplianceDataMenuItem
            // 
            this.viewApplianceDataMenuItem.Name = "viewApplianceDataMenuItem";
            resources.ApplyResources(this.viewApplianceDataMenuItem, "viewApplianceDataMenuItem");
            this.viewApplianceDataMenuItem.Click += new System.EventHandler(this.viewApplianceDataMenuItem_Click);
            // 
            // viewResultsMenuItem
            // 
            this.viewResultsMenuItem.Name = "viewResultsMenuItem";
            resources.ApplyResources(this.viewResultsMenuItem, "viewResultsMenuItem");
            this.viewResultsMenuItem.Click += new System.EventHandler(this.viewResultsMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // viewTreeMenuItem
            // 
            this.viewTreeMenuItem.Checked = true;
            this.viewTreeMenuItem.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.viewTreeMenuItem.Name = "viewTreeMenuItem";
            resources.ApplyResources(this.viewTreeMenuItem, "viewTreeMenuItem");
            this.viewTreeMenuItem.Click += new System.EventHandler(this.viewTreeMenuItem_Click);
            // 
            // viewTableMenuItem
            // 
            this.viewTableMenuItem.Name = "viewTableMenuItem";
            resources.ApplyResources(this.viewTableMenuItem, "viewTableMenuItem");
            this.viewTableMenuItem.Click += new System.EventHandler(this.viewTableMenuItem_Click);
            // 
            // instrumentToolStripMenuItem
            // 
            this.instrumentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.instrumentDataToolStripMenuItem,
            this.toolStripMenuItem3,
            this.manageDataListsToolStripMenuItem,
            this.testInstrumentRecordsToolStripMenuItem,
            this.toolStripMenuItem4,
            this.getResultsToolStripMenuItem,
            this.sendResultsToolStripMenuItem});
            this.instrumentToolStripMenuItem.Name = "instrumentToolStripMenuItem";
            resources.ApplyResources(this.instrumentToolStripMenuItem, "instrumentToolStripMenuItem");
            this.instrumentToolStripMenuItem.DropDownOpening += new System.EventHandler(this.instrumentToolStripMenuItem_DropDownOpening);
            // 
            // instrumentDataToolStripMenuItem
            // 
            this.instrumentDataToolStripMenuItem.Name = "instrumentDataToolStripMenuItem";
            resources.ApplyResources(this.instrumentDataToolStripMenuItem, "instrumentDataToolStripMenuItem");
            this.instrumentDataToolStripMenuItem.Click += new System.EventHandler(this.instrumentDataToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // manageDataListsToolStripMenuItem
            // 
            this.manageDataListsToolStripMenuItem.Name = "manageDataListsToolStripMenuItem";
            resources.ApplyResources(this.manageDataListsToolStripMenuItem, "manageDataListsToolStripMenuItem");
            this.manageDataListsToolStripMenuItem.Click += new System.EventHandler(this.manageDataListsToolStripMenuItem_Click);
            // 
            // testInstrumentRecordsToolStripMenuItem
            // 
            this.testInstrumentRecordsToolStripMenuItem.Name = "testInstrumentRecordsToolStripMenuItem";
            resources.ApplyResources(this.testInstrumentRecordsToolStripMenuItem, "testInstrumentRecordsToolStripMenuItem");
            this.testInstrumentRecordsToolStripMenuItem.Click += new System.EventHandler(this.testInstrumentRecordsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // getResultsToolStripMenuItem
            // 
            this.getResultsToolStripMenuItem.Image = global::GarreBex.Properties.Resources.GetResults;
            resources.ApplyResources(this.getResultsToolStripMenuItem, "getResultsToolStripMenuItem");
            this.getResultsToolStripMenuItem.Name = "getResultsToolStripMenuItem";
            this.getResultsToolStripMenuItem.Click += new System.EventHandler(this.getResultsToolStripMenuItem_Click);
            // 
            // sendResultsToolStripMenuItem
            // 
            this.sendResultsToolStripMenuItem.Image = global::GarreBex.Properties.Resources.SendResults;
            resources.ApplyResources(this.sendResultsToolStripMenuItem, "sendResultsToolStripMenuItem");
            this.sendResultsToolStripMenuItem.Name = "sendResultsToolStripMenuItem";
            this.sendResultsToolStripMenuItem.Click += new System.EventHandler(this.sendResultsToolStripMenuItem_Click);
            // 
            // generalDataToolStripMenuItem
            // 
            this.generalDataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editCompanyDataToolStripMenuItem,
            this.editBusinessObjectsToolStripMenuItem,
            this.editUsersToolStripMenuItem});
            this.generalDataToolStripMenuItem.Name = "generalDataToolStripMenuItem";
            resources.ApplyResources(this.generalDataToolStripMenuItem, "generalDataToolStripMenuItem");
            // 
            // editCompanyDataToolStripMenuItem
            // 
            this.editCompanyDataToolStripMenuItem.Name = "editCompanyDataToolStripMenuItem";
            resources.ApplyResources(this.editCompanyDataToolStripMenuItem, "editCompanyDataToolStripMenuItem");
            this.editCompanyDataToolStripMenuItem.Click += new System.EventHandler(this.editCompanyDataToolStripMenuItem_Click);
            // 
            // editBusinessObjectsToolStripMenuItem
            // 
            this.editBusinessObjectsToolStripMenuItem.Name = "editBusinessObjectsToolStripMenuItem";
            resources.ApplyResources(this.editBusinessObjectsToolStripMenuItem, "editBusinessObjectsToolStripMenuItem");
            this.editBusinessObjectsToolStripMenuItem.Click += new System.EventHandler(this.editBusinessObjectsToolStripMenuItem_Click);
            // 
            // editUsersToolStripMenuItem
            // 
            this.editUsersToolStripMenuItem.Name = "editUsersToolStripMenuItem";
            resources.ApplyResources(this.editUsersToolStripMenuItem, "editUsersToolStripMenuItem");
            this.editUsersToolStripMenuItem.Click += new System.EventHandler(this.generalDataEditUsersMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createReportToolStripMenuItem,
            this.toolStripMenuItem7,
            this.optionsToolStripMenuItem,
            this.advancedFunctionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            this.toolsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.toolsToolStripMenuItem_DropDownOpening);
            // 
            // createReportToolStripMenuItem
            // 
            this.createReportToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Report;
            resources.ApplyResources(this.createReportToolStripMenuItem, "createReportToolStripMenuItem");
            this.createReportToolStripMenuItem.Name = "createReportToolStripMenuItem";
            this.createReportToolStripMenuItem.Click += new System.EventHandler(this.createReportItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Options;
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsItem_Click);
            // 
            // advancedFunctionsToolStripMenuItem
            // 
            this.advancedFunctionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearCheckboxDataToolStripMenuItem});
            this.advancedFunctionsToolStripMenuItem.Name = "advancedFunctionsToolStripMenuItem";
            resources.ApplyResources(this.advancedFunctionsToolStripMenuItem, "advancedFunctionsToolStripMenuItem");
            // 
            // clearCheckboxDataToolStripMenuItem
            // 
            this.clearCheckboxDataToolStripMenuItem.Name = "clearCheckboxDataToolStripMenuItem";
            resources.ApplyResources(this.clearCheckboxDataToolStripMenuItem, "clearCheckboxDataToolStripMenuItem");
            this.clearCheckboxDataToolStripMenuItem.Click += new System.EventHandler(this.clearCheckboxDataToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentToolStripMenuItem,
            this.indexToolStripMenuItem,
            this.toolStripMenuItem8,
            this.licenceToolStripMenuItem,
            this.toolStripMenuItem9,
            this.aboutHelpMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // contentToolStripMenuItem
            // 
            this.contentToolStripMenuItem.Image = global::GarreBex.Properties.Resources.Help;
            resources.ApplyResources(this.contentToolStripMenuItem, "contentToolStripMenuItem");
            this.contentToolStripMenuItem.Name = "contentToolStripMenuItem";
            this.contentToolStripMenuItem.Click += new System.EventHandler(this.helpContentItem_Click);
            // 
            // indexToolStripMenuItem
            // 
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            resources.ApplyResources(this.indexToolStripMenuItem, "indexToolStripMenuItem");
            this.indexToolStripMenuItem.Click += new System.EventHandler(this.helpIndexItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            // 
            // licenceToolStripMenuItem
            // 
            this.licenceToolStripMenuItem.Name = "licenceToolStripMenuItem";
            resources.ApplyResources(this.licenceToolStripMenuItem, "licenceToolStripMenuItem");
            this.licenceToolStripMenuItem.Click += new System.EventHandler(this.licenseToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            // 
            // aboutHelpMenuItem
            // 
            this.aboutHelpMenuItem.Image = global::GarreBex.Properties.Resources.LogoSmall;
            this.aboutHelpMenuItem.Name = "aboutHelpMenuItem";
            resources.ApplyResources(this.aboutHelpMenuItem, "aboutHelpMenuItem");
            this.aboutHelpMenuItem.Click += new System.EventHandler(this.aboutHelpMenuItem_Click);
            // 
            // mainToolbar
            // 
            this.mainToolbar.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::GarreBex.Properties.Settings.Default, "MainForm_ToolbarLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.mainToolbar, "mainToolbar");
            this.mainToolbar.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveStripButton,
            this.toolStripSeparator1,
            this.addProjectStripButton,
            this.addPremisesStripButton,
            this.addApplianceStripButton,
            this.toolStripSeparator8,
            this.renameStripButton,
            this.deleteStripButton,
            this.toolStripSeparator2,
            this.getResultsStripButton,
            this.sendResultsStripButton,
            this.toolStripSeparator4,
            this.exportStripButton,
            this.reportStripButton,
            this.toolStripSeparator9,
            this.optionsStripButton,
            this.toolStripSeparator10,
            this.helpStripButton,
            this.aboutStripButton,
            this.toolStripSeparator3,
            this.exitStripButton});
            this.mainToolbar.Location = global::GarreBex.Properties.Settings.Default.MainForm_ToolbarLocation;
            this.mainToolbar.Name = "mainToolbar";
            this.helpProvider.SetShowHelp(this.mainToolbar, ((bool)(resources.GetObject("mainToolbar.ShowHelp"))));
            // 
            // saveStripButton
            // 
            this.saveStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveStripButton.Image = global::GarreBex.Properties.Resources.Save;
            resources.ApplyResources(this.saveStripButton, "saveStripButton");
            this.saveStripButton.Name = "saveStripButton";
            this.saveStripButton.Click += new System.EventHandler(this.saveItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // addProjectStripButton
            // 
            this.addProjectStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addProjectStripButton.Image = global::GarreBex.Properties.Resources.Project;
            resources.ApplyResources(this.addProjectStripButton, "addProjectStripButton");
            this.addProjectStripButton.Name = "addProjectStripButton";
            this.addProjectStripButton.Click += new System.EventHandler(this.newProjectItem_Click);
            // 
            // addPremisesStripButton
            // 
            this.addPremisesStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addPremisesStripButton.Image = global::GarreBex.Properties.Resources.Premises;
            resources.ApplyResources(this.addPremisesStripButton, "addPremisesStripButton");
            this.addPremisesStripButton.Name = "addPremisesStripButton";
            this.addPremisesStripButton.Click += new System.EventHandler(this.newPremisesItem_Click);
            // 
            // addApplianceStripButton
            // 
            this.addApplianceStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addApplianceStripButton.Image = global::GarreBex.Properties.Resources.Appliance;
            resources.ApplyResources(this.addApplianceStripButton, "addApplianceStripButton");
            this.addApplianceStripButton.Name = "addApplianceStripButton";
            this.addApplianceStripButton.Click += new System.EventHandler(this.newApplianceItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // renameStripButton
            // 
            this.renameStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.renameStripButton.Image = global::GarreBex.Properties.Resources.Rename;
            resources.ApplyResources(this.renameStripButton, "renameStripButton");
            this.renameStripButton.Name = "renameStripButton";
            this.renameStripButton.Click += new System.EventHandler(this.renameItem_Click);
            // 
            // deleteStripButton
            // 
            this.deleteStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteStripButton.Image = global::GarreBex.Properties.Resources.DeleteHS;
            resources.ApplyResources(this.deleteStripButton, "deleteStripButton");
            this.deleteStripButton.Name = "deleteStripButton";
            this.deleteStripButton.Click += new System.EventHandler(this.deleteItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // getResultsStripButton
            // 
            this.getResultsStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.getResultsStripButton.Image = global::GarreBex.Properties.Resources.GetResults;
            resources.ApplyResources(this.getResultsStripButton, "getResultsStripButton");
            this.getResultsStripButton.Name = "getResultsStripButton";
            this.getResultsStripButton.Click += new System.EventHandler(this.getResultsToolStripMenuItem_Click);
            // 
            // sendResultsStripButton
            // 
            this.sendResultsStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sendResultsStripButton.Image = global::GarreBex.Properties.Resources.SendResults;
            resources.ApplyResources(this.sendResultsStripButton, "sendResultsStripButton");
            this.sendResultsStripButton.Name = "sendResultsStripButton";
            this.sendResultsStripButton.Click += new System.EventHandler(this.sendResultsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // exportStripButton
            // 
            this.exportStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exportStripButton.Image = global::GarreBex.Properties.Resources.Export;
            resources.ApplyResources(this.exportStripButton, "exportStripButton");
            this.exportStripButton.Name = "exportStripButton";
            this.exportStripButton.Click += new System.EventHandler(this.exportItem_Click);
            // 
            // reportStripButton
            // 
            this.reportStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reportStripButton.Image = global::GarreBex.Properties.Resources.Report;
            resources.ApplyResources(this.reportStripButton, "reportStripButton");
            this.reportStripButton.Name = "reportStripButton";
            this.reportStripButton.Click += new System.EventHandler(this.createReportItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // optionsStripButton
            // 
            this.optionsStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.optionsStripButton.Image = global::GarreBex.Properties.Resources.Options;
            resources.ApplyResources(this.optionsStripButton, "optionsStripButton");
            this.optionsStripButton.Name = "optionsStripButton";
            this.optionsStripButton.Click += new System.EventHandler(this.optionsItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // helpStripButton
            // 
            this.helpStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.helpStripButton.Image = global::GarreBex.Properties.Resources.Help;
            resources.ApplyResources(this.helpStripButton, "helpStripButton");
            this.helpStripButton.Name = "helpStripButton";
            this.helpStripButton.Click += new System.EventHandler(this.helpContentItem_Click);
            // 
            // aboutStripButton
            // 
            this.aboutStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.aboutStripButton.Image = global::GarreBex.Properties.Resources.logo_very_small;
            resources.ApplyResources(this.aboutStripButton, "aboutStripButton");
            this.aboutStripButton.Name = "aboutStripButton";
            this.aboutStripButton.Click += new System.EventHandler(this.aboutHelpMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // exitStripButton
            // 
            this.exitStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.exitStripButton.Image = global::GarreBex.Properties.Resources.Exit;
            resources.ApplyResources(this.exitStripButton, "exitStripButton");
            this.exitStripButton.Name = "exitStripButton";
            this.exitStripButton.Click += new System.EventHandler(this.exitItem_Click);
            // 
            // splitterContextMenuStrip
            // 
            this.splitterContextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.splitterContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetSplitterContextMenuStrip});
            this.splitterContextMenuStrip.Name = "splitterContextMenuStrip";
            this.helpProvider.SetShowHelp(this.splitterContextMenuStrip, ((bool)(resources.GetObject("splitterContextMenuStrip.ShowHelp"))));
            resources.ApplyResources(this.splitterContextMenuStrip, "splitterContextMenuStrip");
            this.splitterContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.splitterContextMenuStrip_Closed);
            // 
            // resetSplitterContextMenuStrip
            // 
            this.resetSplitterContextMenuStrip.Name = "resetSplitterContextMenuStrip";
            resources.ApplyResources(this.resetSplitterContextMenuStrip, "resetSplitterContextMenuStrip");
            this.resetSplitterContextMenuStrip.Click += new System.EventHandler(this.resetSplitterContextMenuStrip_Click);
            // 
            // measurementsBindingSource
            // 
            this.measurementsBindingSource.DataMember = "Measurements";
            this.measurementsBindingSource.DataSource = this.testResultsDataSet;
            // 
            // testResultsDataSet
            // 
            this.testResultsDataSet.DataSetName = "TestResultsDataSet";
            this.testResultsDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // opacityTimer
            // 
            this.opacityTimer.Interval = 10;
            this.opacityTimer.Tick += new System.EventHandler(this.opacityTimer_Tick);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // openFileDialog
            // 
            this.openFileDialog.AddExtension = false;
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.toolStripContainer);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::GarreBex.Properties.Settings.Default, "MainForm_Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.KeyPreview = true;
            this.Location = global::GarreBex.Properties.Settings.Default.MainForm_Location;
            this.MainMenuStrip = this.mainMenu;
            this.Name = "MainForm";
            this.Opacity = 0D;
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.ClientSizeChanged += new System.EventHandler(this.MainForm_ClientSizeChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.MainForm_Layout);
            this.container.Panel1.ResumeLayout(false);
            this.container.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.container)).EndInit();
            this.container.ResumeLayout(false);
            this.projectBrowserToolStrip.ResumeLayout(false);
            this.projectBrowserToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.activitiesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.browserDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.premisesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.projectsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repairCodesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.appliancesBindingSource)).EndInit();
            this.containerRight.Panel1.ResumeLayout(false);
            this.containerRight.Panel2.ResumeLayout(false);
            this.containerRight.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.containerRight)).EndInit();
            this.containerRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.customersBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.validatorsBindingSource)).EndInit();
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.mainToolbar.ResumeLayout(false);
            this.mainToolbar.PerformLayout();
            this.splitterContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.measurementsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testResultsDataSet)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer opacityTimer;
        private global::GarreBex.BusinessLayer.BrowserDataSet browserDataSet;
        private global::GarreBex.ProjectBrowser.TreeBrowser treeBrowser;
        private System.Windows.Forms.SplitContainer container;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitDatabaseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem instrumentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem instrumentDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getResultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generalDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editCompanyDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contentToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem licenceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem aboutHelpMenuItem;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.ToolStrip mainToolbar;
        private System.Windows.Forms.ToolStripButton addProjectStripButton;
        private System.Windows.Forms.BindingSource activitiesBindingSource;
        private System.Windows.Forms.BindingSource projectsBindingSource;
        private System.Windows.Forms.BindingSource validatorsBindingSource;
        private System.Windows.Forms.BindingSource customersBindingSource;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewApplianceDataMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewResultsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem viewTreeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewTableMenuItem;
        private System.Windows.Forms.BindingSource usersBindingSource;
        private System.Windows.Forms.ToolStripButton addPremisesStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripButton optionsStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton helpStripButton;
        private global::GarreBex.ProjectBrowser.GridBrowser gridBrowser;
        private System.Windows.Forms.ToolStrip projectBrowserToolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripButton quickSearchButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripButton customizeViewButton;
        private System.Windows.Forms.Label projectBrowserLabel;
        private System.Windows.Forms.ToolStripTextBox quickSearchTextBox;
        private System.Windows.Forms.BindingSource appliancesBindingSource;
        private System.Windows.Forms.BindingSource measurementsBindingSource;
        private global::GarreBex.BusinessLayer.TestResultsDataSet testResultsDataSet;
        private System.Windows.Forms.BindingSource premisesBindingSource;
        private System.Windows.Forms.ToolStripButton filterToggleButton;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton renameStripButton;
        private System.Windows.Forms.ToolStripButton deleteStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton exportStripButton;
        private System.Windows.Forms.ToolStripButton reportStripButton;
        private System.Windows.Forms.ToolStripButton exitStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton saveStripButton;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip splitterContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem resetSplitterContextMenuStrip;
        private System.Windows.Forms.Label dataViewLabel;
        private System.Windows.Forms.ToolStripMenuItem loadArchivedDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadCurrentDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.SplitContainer containerRight;
        private global::GarreBex.Controls.ApplianceInfoControl applianceInfoControl;
        private ResultsDataGridView resultsDataGridView;
        private System.Windows.Forms.CheckedListBox measurementsListBox;
        private System.Windows.Forms.Label testStatusLabel;
        private global::GarreBex.Controls.StatusLabel testStatusValueLabel;
        private System.Windows.Forms.CheckBox compareToCheckBox;
        private System.Windows.Forms.BindingSource repairCodesBindingSource;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ComboBox instrumentFilterCombo;
        private System.Windows.Forms.ToolStripButton getResultsStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton aboutStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem sendResultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageDataListsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripButton addApplianceStripButton;
        private System.Windows.Forms.Label noResultsLabel;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel appliaceCountLabel;
        private System.Windows.Forms.ToolStripButton sendResultsStripButton;
        private System.Windows.Forms.ToolStripMenuItem editBusinessObjectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testInstrumentRecordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedFunctionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearCheckboxDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editUsersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showUpcomingRestestsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importFromAPATToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToMESMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportOnlySelectedToolStripMenuItem;
    }
}
