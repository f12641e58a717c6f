/*
 * Lets the user view, add and delete license keys, each tied to a serial number. Stored key
 * strings from the settings are loaded into a LicenseCollection and shown one row per serial, with
 * the lite key and the other key in separate columns. Adding validates the key through
 * LicenseValidator, and deleting removes every license for the selected serial; both only change
 * memory and set a dirty flag. On closing, a changed set is either saved to the settings and
 * passed to LicenseValidator, discarded, or the close is cancelled.
 */
namespace GarreBex
{
  using System;
  using System.Windows.Forms;
  using Util;
  using NLog;
  using BusinessLayer.License;


  public class ManageLicenses : Form
  {
    private LicenseCollection licenses = new LicenseCollection();
    /// <summary>
    /// Set by add and delete; while false, closing neither prompts nor saves.
    /// </summary>
    private bool licensesChanged;
    private Logger logger = LogManager.GetCurrentClassLogger();

    private System.ComponentModel.IContainer components;
    private Label label1;
    private MaskedTextBox licenseTextBox;
    private Label label2;
    private Button okButton;
    private Label label3;
    private MaskedTextBox serialTextBox;
    private GroupBox addLicenseGroupBox;
    private Button addButton;
    private ContextMenuStrip listContextMenuStrip;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private Button cancelButton;
    private ListView listView1;
    private ColumnHeader columnSerial;
    private ColumnHeader columnLicenseLite;
    private ColumnHeader columnLicensePro;



    public ManageLicenses()
    {
      this.InitializeComponent();
      // LicenseKeys is null when nothing has been stored yet, so loading is skipped.
      if (Properties.Settings.Default.LicenseKeys != null)
      {
        foreach (string key in Properties.Settings.Default.LicenseKeys)
        {
          this.licenses.Add(key);
        }
      }
      foreach (License license in licenses)
      {
        this.addSerialToListView(license);
      }

      // Overwrites the designer header text for the two key columns with names built from the
      // version.
      listView1.Columns[1].Text = VersionDependencies.getProName() + Reports.Localization.ReportRes.LicenseText;
      listView1.Columns[2].Text = VersionDependencies.getProName() + " Plus " + Reports.Localization.ReportRes.LicenseText;

    }

    /// <summary>
    /// Merges licenses by serial number. For serial "12345678", adding a lite key and then a pro
    /// key gives one row: ["12345678", liteKey, proKey]. An existing row is removed and re-added,
    /// so the updated row moves to the end of the list.
    /// </summary>
    private void addSerialToListView(License license)
    {
      // Column 1 holds lite keys; every other license type goes to column 2.
      int value = (license.LicenseTypeLevel != InstrumentPlugins.LicenseType.lite) ? 2 : 1;
      ListViewItem item = null;
      foreach (ListViewItem itemLoop in this.listView1.Items)
      {
        if (itemLoop.Text.Equals(license.SerialNumber))
        {
          item = itemLoop;
          itemLoop.Remove();
          break;
        }
      }
      if (item != null)
      {
        item.SubItems[value].Text = license.LicenseKey;
      }
      else
      {
        item = new ListViewItem(new string[] { "", "", "" });
        item.SubItems[0].Text = license.SerialNumber;
        item.SubItems[value].Text = license.LicenseKey;
      }
      this.listView1.Items.Add(item);
    }

    private void addButton_Click(object sender, EventArgs e)
    {
      // A duplicate key is rejected before validation, and its text is selected so the user can
      // retype it.
      if (licenses.ContainsLicenseKey(licenseTextBox.Text))
      {
        UIHelper.MessageBoxWarning(Main.Properties.Res.LicenseAlreadyEntered);
        this.licenseTextBox.Focus();
        this.licenseTextBox.Select(0, licenseTextBox.Text.Length);
        return;
      }

      InstrumentPlugins.LicenseType licenseType;
      if (!LicenseValidator.IsLicenseKeyValid(this.serialTextBox.Text, this.licenseTextBox.Text, out licenseType))
      {
        UIHelper.MessageBoxInfo(Main.Properties.Res.LicenseInvalid);
        return;
      }

      if (licenseType != InstrumentPlugins.LicenseType.lite)
      {
        UIHelper.MessageBoxInfo(string.Format(Main.Properties.Res.ThanxForPurchase, VersionDependencies.getAppName()));
      }
      else
      {
        UIHelper.MessageBoxInfo(string.Format(Main.Properties.Res.ThanxForPurchaseLite, VersionDependencies.getAppName()));
      }

      License license = new License(this.licenseTextBox.Text, this.serialTextBox.Text, licenseType);

      this.licenses.Add(license);
      this.addSerialToListView(license);
      // Clearing both boxes fires textBox_TextChanged, which disables the Add button again.
      this.licenseTextBox.Text = string.Empty;
      this.serialTextBox.Text = string.Empty;

      this.licensesChanged = true;
    }

    private void storeLicenses()
    {
      try
      {
        // The stored list is replaced wholesale, so deleted licenses disappear from the settings.
        Properties.Settings.Default.LicenseKeys = new System.Collections.Specialized.StringCollection();

        foreach (License license in this.licenses)
        {
          Properties.Settings.Default.LicenseKeys.Add(license.ToString());
        }

        Properties.Settings.Default.Save();

        LicenseValidator.SetLicenses(Properties.Settings.Default.LicenseKeys);
      }
      catch (Exception e)
      {
        // A failure is only logged; the dialog still closes.
        this.logger.ErrorException("Cannot store license keys.", e);
      }
    }

    private void deleteSelectedLicense()
    {
      if (listView1.SelectedItems.Count != 1)
        return;

      if (!UIHelper.MessageBoxQuestion(Main.Properties.Res.WantToDeleteLicense))
        return;

      // The indexer looks up by serial, so the removal is repeated once per license sharing that
      // serial. A serial with a lite and a pro key is removed twice.
      int numberOfLicenses = licenses.getNumberOfSameSerial(listView1.SelectedItems[0].Text);
      for (int cntr=1; cntr<=numberOfLicenses; cntr ++) 
        this.licenses.Remove(licenses[listView1.SelectedItems[0].Text]);

      listView1.SelectedItems[0].Remove();

      this.licensesChanged = true;
    }

    #region Events

    void ManageLicenses_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (!this.licensesChanged)
        return;

      // The Cancel button, Escape and the window's close box all arrive here as Cancel, so the
      // user is asked whether to save.
      if (DialogResult == DialogResult.Cancel)
      {
        DialogResult = UIHelper.MessageBoxQuestionCancel(
          Main.Properties.Res.WantToSaveChanges);
      }

      // OK or Yes saves. Cancel keeps the form open, and any other answer closes without saving.
      switch (DialogResult)
      {
        case DialogResult.OK:
        case DialogResult.Yes:
          this.storeLicenses();
          break;
        case DialogResult.Cancel:
          e.Cancel = true;
          break;
      }
    }

    void textBox_TextChanged(object sender, EventArgs e)
    {
      // Add is enabled only when the serial has exactly 8 characters and the key exactly 19.
      this.addButton.Enabled =
          this.serialTextBox.Text.Length == 8 &&
          this.licenseTextBox.Text.Length == 19;
    }

    void listContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    void listView1_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        this.deleteSelectedLicense();
        // Marks the key as handled so the list view does not process Delete further.
        e.Handled = true;
      }
    }

    void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.deleteSelectedLicense();
    }

    #endregion

    #region Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The OK and Cancel buttons set the form's DialogResult, which ManageLicenses_FormClosing uses
    /// to decide whether to save.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageLicenses));
      this.label1 = new Label();
      this.licenseTextBox = new MaskedTextBox();
      this.label2 = new Label();
      this.listContextMenuStrip = new ContextMenuStrip(this.components);
      this.deleteToolStripMenuItem = new ToolStripMenuItem();
      this.okButton = new Button();
      this.label3 = new Label();
      this.serialTextBox = new MaskedTextBox();
      this.addLicenseGroupBox = new GroupBox();
      this.addButton = new Button();
      this.cancelButton = new Button();
      this.listView1 = new ListView();
      this.columnSerial = new ColumnHeader();
      this.columnLicenseLite = new ColumnHeader();
      this.columnLicensePro = new ColumnHeader();
      this.listContextMenuStrip.SuspendLayout();
      this.addLicenseGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // licenseTextBox
      // 
      resources.ApplyResources(this.licenseTextBox, "licenseTextBox");
      this.licenseTextBox.AsciiOnly = true;
      this.licenseTextBox.Name = "licenseTextBox";
      this.licenseTextBox.TextChanged += new EventHandler(this.textBox_TextChanged);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // listContextMenuStrip
      // 
      this.listContextMenuStrip.Items.AddRange(new ToolStripItem[] { this.deleteToolStripMenuItem });
      this.listContextMenuStrip.Name = "listContextMenuStrip";
      resources.ApplyResources(this.listContextMenuStrip, "listContextMenuStrip");
      this.listContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.listContextMenuStrip_Opening);
      // 
      // deleteToolStripMenuItem
      // 
      this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
      resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
      this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = DialogResult.OK;
      this.okButton.Name = "okButton";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // serialTextBox
      // 
      resources.ApplyResources(this.serialTextBox, "serialTextBox");
      this.serialTextBox.Name = "serialTextBox";
      this.serialTextBox.TextChanged += new EventHandler(this.textBox_TextChanged);
      // 
      // addLicenseGroupBox
      // 
      resources.ApplyResources(this.addLicenseGroupBox, "addLicenseGroupBox");
      this.addLicenseGroupBox.Controls.Add(this.label1);
      this.addLicenseGroupBox.Controls.Add(this.licenseTextBox);
      this.addLicenseGroupBox.Controls.Add(this.addButton);
      this.addLicenseGroupBox.Controls.Add(this.label3);
      this.addLicenseGroupBox.Controls.Add(this.serialTextBox);
      this.addLicenseGroupBox.Name = "addLicenseGroupBox";
      this.addLicenseGroupBox.TabStop = false;
      // 
      // addButton
      // 
      resources.ApplyResources(this.addButton, "addButton");
      this.addButton.Name = "addButton";
      this.addButton.UseVisualStyleBackColor = true;
      this.addButton.Click += new EventHandler(this.addButton_Click);
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // listView1
      // 
      resources.ApplyResources(this.listView1, "listView1");
      this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnSerial, this.columnLicenseLite, this.columnLicensePro });
      this.listView1.ContextMenuStrip = this.listContextMenuStrip;
      this.listView1.FullRowSelect = true;
      this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.listView1.HideSelection = false;
      this.listView1.MultiSelect = false;
      this.listView1.Name = "listView1";
      this.listView1.UseCompatibleStateImageBehavior = false;
      this.listView1.View = View.Details;
      this.listView1.KeyDown += new KeyEventHandler(this.listView1_KeyDown);
      // 
      // columnSerial
      // 
      resources.ApplyResources(this.columnSerial, "columnSerial");
      // 
      // columnLicenseLite
      // 
      resources.ApplyResources(this.columnLicenseLite, "columnLicenseLite");
      // 
      // columnLicensePro
      // 
      resources.ApplyResources(this.columnLicensePro, "columnLicensePro");
      // 
      // ManageLicenses
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.listView1);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.addLicenseGroupBox);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ManageLicenses";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.FormClosing += new FormClosingEventHandler(this.ManageLicenses_FormClosing);
      this.listContextMenuStrip.ResumeLayout(false);
      this.addLicenseGroupBox.ResumeLayout(false);
      this.addLicenseGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
