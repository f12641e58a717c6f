/*
 * Lets the user pick an export format for a data table and write it to a file. The constructor
 * builds the table once and maps each format radio button's Name to a save-dialog filter. Clicking
 * Export reads the checked button to set the filter, shows the save dialog, deletes any existing
 * file at the chosen path, then hands a DataExporter the table and the target file name. On 64-bit
 * systems the two options that go through ExportExcel are disabled when the form loads.
 */
namespace GarreBex
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using NLog;
    using GarreBex;
    using GarreBex.Util;
    using GarreBex.Main;

    public class Export : Form
    {
        /// <summary>
        /// Built once in the constructor; the "Old" and "Results" options replace it at export time
        /// with a table from the creator.
        /// </summary>
        DataTable dataTable;
        /// <summary>
        /// Keyed by radio-button Name, matching the names set in InitializeComponent, plus an "all"
        /// entry that is appended to every filter.
        /// </summary>
        Dictionary<string, string> filters;
        /// <summary>
        /// Kept so that export can ask for the results table after the form is shown.
        /// </summary>
        GarreBex.Main.ExportDataTableCreator creator;

        System.ComponentModel.IContainer components = null;
        Label label1;
        RadioButton excelRadio;
        Label cvsLabel1;
        RadioButton csvRadio;
        Label excelLabel1;
        Button cancelButton;
        Button exportButton;
        Label cvsLabel2;
        Label cvsLabel4;
        SaveFileDialog saveFileDialog;
        RadioButton excelXPRadio;
        Label excelXPLabel1;
        Label excelLabel2;
        Label excelLabel3;
        Label textLabel4;
        RadioButton textRadio;
        Label cvsLabel3;
        Label textLabel1;
        Label textLabel2;
        Label textLabel3;
        Label label2;
        HelpProvider helpProvider;
        Label excellXPRadioResultsLabel;
        RadioButton excelXPRadioResults;
        Label label3;
        Label label4;
        Label label5;
        RadioButton excelXPRadioOld;

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the filter keys depend on the control names
        /// it assigns.
        /// </summary>
        public Export(ExportDataTableCreator creator)
        {
            this.InitializeComponent();

            this.creator = creator;
            this.dataTable = creator.Create();

            this.filters = new Dictionary<string, string>();
            this.filters.Add("excelXPRadio", Main.Properties.Res.ExcelXP + " (*.xls)|*.xls");
            this.filters.Add("excelXPRadioOld", Main.Properties.Res.ExcelXP + " (*.xls)|*.xls");
            this.filters.Add("excelXPRadioResults", Main.Properties.Res.ExcelXP + " (*.xls)|*.xls");
            this.filters.Add("excelRadio", "Microsoft Excel (*.xls)|*.xls");
            this.filters.Add("csvRadio", Main.Properties.Res.CSV + " (*.csv)|*.csv");
            this.filters.Add("textRadio", "Text (*.txt)|*.txt");
            this.filters.Add("all", Main.Properties.Res.AllFiles + " (*.*)|*.*");
        }

        //this is the constructor for reports
        public Export(RoomPATReportCollection dataCollection)
        {
            this.InitializeComponent();
        }

        #endregion

        #region Events

        void exportButton_Click(object sender, EventArgs e)
        {
            // Filtro del SaveFileDialog
            RadioButton radioButton = this.findCheckedRadioButton();
            // With csvRadio checked, this produces "<CSV text> (*.csv)|*.csv|<AllFiles>
            // (*.*)|*.*", so the format's own extension is offered first and all files second.
            this.saveFileDialog.Filter = this.filters[radioButton.Name] + "|" + this.filters["all"];

            // Muestra el SaveFileDialog
            DialogResult dialogResult = this.saveFileDialog.ShowDialog();
            // The wait cursor is set whether or not the user confirmed, and it is reset at the end
            // in both cases.
            Misc.SetWaitCursor(this, true);

            // If the old file cannot be deleted, the export is skipped and the form stays open so
            // the user can choose another path.
            if ((dialogResult == DialogResult.OK) && this.deleteFile())
            {
                this.exportDataTable();
                // Close runs once exportDataTable returns, including when the export failed and an
                // error was shown.
                this.Close();
            }

            Misc.SetDefaultCursor(this);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Walks the form's top-level controls in the order they were added and returns the first
        /// checked RadioButton. All the radios sit directly on the form, so they form one group.
        /// </summary>
        RadioButton findCheckedRadioButton()
        {
            foreach (Control control in this.Controls)
            {
                RadioButton radioButton = control as RadioButton;
                if (radioButton != null && radioButton.Checked)
                {
                    return radioButton;
                }
            }
            return null;
        }

        void exportDataTable()
        {
            DataExporter exporter = new DataExporter(this.dataTable);
            try
            {

                // The branches are tested in a fixed order, and anything not matched, which in
                // practice is textRadio, falls through to tab-delimited output.
                if (this.excelXPRadio.Checked)
                {
                    exporter.ExportExcelXP(this.saveFileDialog.FileName);
                }
                else if (this.excelXPRadioOld.Checked)
                {
                    // Both this option and the Results option export CreateResults(true) rather
                    // than the constructor's table; they differ only in the writer they call.
                    exporter = new DataExporter(this.creator.CreateResults(true)); 
                    exporter.ExportExcelXP(this.saveFileDialog.FileName);
                }
                else if (this.excelXPRadioResults.Checked)
                {
                    exporter = new DataExporter(this.creator.CreateResults(true));
                    exporter.ExportExcel(this.saveFileDialog.FileName);
                }
                else if (this.excelRadio.Checked)
                {
                    exporter.ExportExcel(this.saveFileDialog.FileName);
                }
                else if (this.csvRadio.Checked)
                {
                    exporter.ExportCSV(this.saveFileDialog.FileName);
                }
                else
                {
                    exporter.ExportTabDelimited(this.saveFileDialog.FileName);
                }
                UIHelper.MessageBoxInfo(Main.Properties.Res.ExportSuccessfull);
            }
            catch (Exception e)
            {
                // The exception message is appended under the localized heading, so the user sees
                // the cause and the form still closes.
                UIHelper.MessageBoxError(Main.Properties.Res.CannotExport + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Returns true when the path is free for writing, either because no file exists there or
        /// because the existing file was deleted. Returns false only when the delete throws.
        /// </summary>
        bool deleteFile()
        {
            bool deleted;
            FileInfo fileInfo = new FileInfo(this.saveFileDialog.FileName);
            if (fileInfo.Exists)
            {
                try
                {
                    fileInfo.Delete();
                    deleted = true;
                }
                catch
                {
                    UIHelper.MessageBoxError(Main.Properties.Res.CannotOverwrite);
                    deleted = false;
                }
            }
            else
            {
                deleted = true;
            }
            return deleted;
        }

        #endregion

        private void Export_Load(object sender, EventArgs e)
        {
            // The two options disabled here are exactly the ones that export through ExportExcel.
            if (isX64Bit())
            {
                excelXPRadioResults.Enabled = false;
                excelRadio.Enabled = false;
            }
        }

        /// <summary>
        /// Any non-empty PROCESSOR_ARCHITECTURE whose first three characters are not "x86"
        /// (ignoring case) counts as 64-bit. For example "AMD64" gives true, "x86" gives false, and
        /// a missing variable gives false.
        /// </summary>
        private bool isX64Bit()
        {
            string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            if (!String.IsNullOrEmpty(pa) && String.Compare(pa, 0, "x86", 0, 3, true) != 0)
                return true;
            else
                return false;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container, when one exists, before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Export));
            this.label1 = new Label();
            this.excelRadio = new RadioButton();
            this.cvsLabel1 = new Label();
            this.csvRadio = new RadioButton();
            this.excelLabel1 = new Label();
            this.cancelButton = new Button();
            this.exportButton = new Button();
            this.cvsLabel2 = new Label();
            this.cvsLabel4 = new Label();
            this.saveFileDialog = new SaveFileDialog();
            this.excelXPRadio = new RadioButton();
            this.excelXPLabel1 = new Label();
            this.excelLabel2 = new Label();
            this.excelLabel3 = new Label();
            this.textLabel4 = new Label();
            this.textRadio = new RadioButton();
            this.cvsLabel3 = new Label();
            this.textLabel1 = new Label();
            this.textLabel2 = new Label();
            this.textLabel3 = new Label();
            this.label2 = new Label();
            this.helpProvider = new HelpProvider();
            this.excellXPRadioResultsLabel = new Label();
            this.excelXPRadioResults = new RadioButton();
            this.label5 = new Label();
            this.excelXPRadioOld = new RadioButton();
            this.label3 = new Label();
            this.label4 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // excelRadio
            // 
            resources.ApplyResources(this.excelRadio, "excelRadio");
            this.excelRadio.Name = "excelRadio";
            this.helpProvider.SetShowHelp(this.excelRadio, ((bool)(resources.GetObject("excelRadio.ShowHelp"))));
            this.excelRadio.TabStop = true;
            this.excelRadio.UseVisualStyleBackColor = true;
            // 
            // cvsLabel1
            // 
            resources.ApplyResources(this.cvsLabel1, "cvsLabel1");
            this.cvsLabel1.Name = "cvsLabel1";
            this.helpProvider.SetShowHelp(this.cvsLabel1, ((bool)(resources.GetObject("cvsLabel1.ShowHelp"))));
            // 
            // csvRadio
            // 
            resources.ApplyResources(this.csvRadio, "csvRadio");
            this.csvRadio.Name = "csvRadio";
            this.helpProvider.SetShowHelp(this.csvRadio, ((bool)(resources.GetObject("csvRadio.ShowHelp"))));
            this.csvRadio.TabStop = true;
            this.csvRadio.UseVisualStyleBackColor = true;
            // 
            // excelLabel1
            // 
            resources.ApplyResources(this.excelLabel1, "excelLabel1");
            this.excelLabel1.Name = "excelLabel1";
            this.helpProvider.SetShowHelp(this.excelLabel1, ((bool)(resources.GetObject("excelLabel1.ShowHelp"))));
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // exportButton
            // 
            resources.ApplyResources(this.exportButton, "exportButton");
            this.exportButton.Name = "exportButton";
            this.helpProvider.SetShowHelp(this.exportButton, ((bool)(resources.GetObject("exportButton.ShowHelp"))));
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new EventHandler(this.exportButton_Click);
            // 
            // cvsLabel2
            // 
            resources.ApplyResources(this.cvsLabel2, "cvsLabel2");
            this.cvsLabel2.Name = "cvsLabel2";
            this.helpProvider.SetShowHelp(this.cvsLabel2, ((bool)(resources.GetObject("cvsLabel2.ShowHelp"))));
            // 
            // cvsLabel4
            // 
            resources.ApplyResources(this.cvsLabel4, "cvsLabel4");
            this.cvsLabel4.Name = "cvsLabel4";
            this.helpProvider.SetShowHelp(this.cvsLabel4, ((bool)(resources.GetObject("cvsLabel4.ShowHelp"))));
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.SupportMultiDottedExtensions = true;
            // 
            // excelXPRadio
            // 
            resources.ApplyResources(this.excelXPRadio, "excelXPRadio");
            this.excelXPRadio.Name = "excelXPRadio";
            this.helpProvider.SetShowHelp(this.excelXPRadio, ((bool)(resources.GetObject("excelXPRadio.ShowHelp"))));
            this.excelXPRadio.TabStop = true;
            this.excelXPRadio.UseVisualStyleBackColor = true;
            // 
            // excelXPLabel1
            // 
            resources.ApplyResources(this.excelXPLabel1, "excelXPLabel1");
            this.excelXPLabel1.Name = "excelXPLabel1";
            this.helpProvider.SetShowHelp(this.excelXPLabel1, ((bool)(resources.GetObject("excelXPLabel1.ShowHelp"))));
            // 
            // excelLabel2
            // 
            resources.ApplyResources(this.excelLabel2, "excelLabel2");
            this.excelLabel2.Name = "excelLabel2";
            this.helpProvider.SetShowHelp(this.excelLabel2, ((bool)(resources.GetObject("excelLabel2.ShowHelp"))));
            // 
            // excelLabel3
            // 
            resources.ApplyResources(this.excelLabel3, "excelLabel3");
            this.excelLabel3.Name = "excelLabel3";
            this.helpProvider.SetShowHelp(this.excelLabel3, ((bool)(resources.GetObject("excelLabel3.ShowHelp"))));
            // 
            // textLabel4
            // 
            resources.ApplyResources(this.textLabel4, "textLabel4");
            this.textLabel4.Name = "textLabel4";
            this.helpProvider.SetShowHelp(this.textLabel4, ((bool)(resources.GetObject("textLabel4.ShowHelp"))));
            // 
            // textRadio
            // 
            resources.ApplyResources(this.textRadio, "textRadio");
            this.textRadio.Name = "textRadio";
            this.helpProvider.SetShowHelp(this.textRadio, ((bool)(resources.GetObject("textRadio.ShowHelp"))));
            this.textRadio.TabStop = true;
            this.textRadio.UseVisualStyleBackColor = true;
            // 
            // cvsLabel3
            // 
            resources.ApplyResources(this.cvsLabel3, "cvsLabel3");
            this.cvsLabel3.Name = "cvsLabel3";
            this.helpProvider.SetShowHelp(this.cvsLabel3, ((bool)(resources.GetObject("cvsLabel3.ShowHelp"))));
            // 
            // textLabel1
            // 
            resources.ApplyResources(this.textLabel1, "textLabel1");
            this.textLabel1.Name = "textLabel1";
            this.helpProvider.SetShowHelp(this.textLabel1, ((bool)(resources.GetObject("textLabel1.ShowHelp"))));
            // 
            // textLabel2
            // 
            resources.ApplyResources(this.textLabel2, "textLabel2");
            this.textLabel2.Name = "textLabel2";
            this.helpProvider.SetShowHelp(this.textLabel2, ((bool)(resources.GetObject("textLabel2.ShowHelp"))));
            // 
            // textLabel3
            // 
            resources.ApplyResources(this.textLabel3, "textLabel3");
            this.textLabel3.Name = "textLabel3";
            this.helpProvider.SetShowHelp(this.textLabel3, ((bool)(resources.GetObject("textLabel3.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // excellXPRadioResultsLabel
            // 
            resources.ApplyResources(this.excellXPRadioResultsLabel, "excellXPRadioResultsLabel");
            this.excellXPRadioResultsLabel.Name = "excellXPRadioResultsLabel";
            this.helpProvider.SetShowHelp(this.excellXPRadioResultsLabel, ((bool)(resources.GetObject("excellXPRadioResultsLabel.ShowHelp"))));
            // 
            // excelXPRadioResults
            // 
            resources.ApplyResources(this.excelXPRadioResults, "excelXPRadioResults");
            this.excelXPRadioResults.Name = "excelXPRadioResults";
            this.helpProvider.SetShowHelp(this.excelXPRadioResults, ((bool)(resources.GetObject("excelXPRadioResults.ShowHelp"))));
            this.excelXPRadioResults.TabStop = true;
            this.excelXPRadioResults.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.helpProvider.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // excelXPRadioOld
            // 
            resources.ApplyResources(this.excelXPRadioOld, "excelXPRadioOld");
            this.excelXPRadioOld.Name = "excelXPRadioOld";
            this.helpProvider.SetShowHelp(this.excelXPRadioOld, ((bool)(resources.GetObject("excelXPRadioOld.ShowHelp"))));
            this.excelXPRadioOld.TabStop = true;
            this.excelXPRadioOld.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Export
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.excelXPRadioOld);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.excellXPRadioResultsLabel);
            this.Controls.Add(this.excelXPRadioResults);
            this.Controls.Add(this.textLabel3);
            this.Controls.Add(this.textLabel2);
            this.Controls.Add(this.textLabel1);
            this.Controls.Add(this.cvsLabel3);
            this.Controls.Add(this.textLabel4);
            this.Controls.Add(this.textRadio);
            this.Controls.Add(this.excelLabel3);
            this.Controls.Add(this.excelLabel2);
            this.Controls.Add(this.excelXPLabel1);
            this.Controls.Add(this.excelXPRadio);
            this.Controls.Add(this.cvsLabel4);
            this.Controls.Add(this.cvsLabel2);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.excelLabel1);
            this.Controls.Add(this.cvsLabel1);
            this.Controls.Add(this.csvRadio);
            this.Controls.Add(this.excelRadio);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Export";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Load += new EventHandler(this.Export_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
