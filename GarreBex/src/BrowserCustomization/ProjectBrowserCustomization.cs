/*
 * Lets the user manage the named browser settings kept in AppSettings.ProjectBrowser.Settings,
 * which filterList shows by name. New and Copy add an entry to that shared collection, select the
 * last list item and open FilterEditor on it, while Delete removes the selected entry. Apply, and
 * PerformApply without user input, raise ApplySettings with a query string built from the columns
 * plus the sort column and direction. Close saves AppSettings.
 */
namespace GarreBex.BrowserCustomization
{
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GarreBex.Properties;

public partial class ProjectBrowserCustomization : Form
	{
	/// <summary>
	/// Grid columns given by the caller, passed to FilterEditor both for editing and for building
	/// the query string.
	/// </summary>
	private DataGridViewColumnCollection columns;
	private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
	/// <summary>Handle the Apply Settings event from ProjectBrowserCustomization </summary>
	/// <param name="sender">UserControl that triggered the event</param>
	/// <param name="e">Custom settings</param>
	public event EventHandler<BrowserCustomizationEventArgs> ApplySettings;

	public ProjectBrowserCustomization(DataGridViewColumnCollection columns)
		{
		this.columns = columns;
		this.InitializeComponent();
		this.init();
		}

	/// <summary>
	/// Perform Apply without the Form
	/// </summary>
	public void PerformApply()
		{
		new ProjectBrowserCustomization(this.columns);

		string name = AppSettings.ProjectBrowser.DefaultSetting;

		BrowserSettings settings;
		// Uses the named default if it exists, else the first stored entry; with an empty
		// collection nothing is raised. Example: default "X" missing and two entries stored, so
		// entry 0 is applied.
		if (AppSettings.ProjectBrowser.Settings.Contains(name))
			{
			settings = AppSettings.ProjectBrowser.Settings[name];
			}
		else
			{
			if (AppSettings.ProjectBrowser.Settings.Count == 0)
				{
				return;
				}
			else
				{
				settings = AppSettings.ProjectBrowser.Settings[0];
				}
			}

		this.OnApplySettings(settings);
		}

	private void init()
		{
		// Each settings object is listed by its Name, and the first one is selected when any
		// exist.
		this.filterList.DataSource = settingsCollection;
		this.filterList.DisplayMember = "Name";
		if (this.filterList.Items.Count > 0)
			{
			this.filterList.SelectedIndex = 0;
			}

		string name = AppSettings.ProjectBrowser.DefaultSetting;
		}

	/// <summary>
	/// The getter stores an empty collection back when the setting is null, so callers never get
	/// null and anything added lands in AppSettings.
	/// </summary>
	private static BrowserSettingsColl settingsCollection
		{
		get
			{
			GarreBex.Properties.AppSettings.ProjectBrowser.Settings = GarreBex.Properties.AppSettings.ProjectBrowser.Settings ?? new BrowserSettingsColl();
			return GarreBex.Properties.AppSettings.ProjectBrowser.Settings;
			}
		set
			{ GarreBex.Properties.AppSettings.ProjectBrowser.Settings = value; }
		}

	private void deleteSettings()
		{
		settingsCollection.Remove(this.currentSettings);
		}

	private void filterList_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.enableButtons();
		}

	private void enableButtons()
		{
		// Edit, Copy, Delete and Apply need a selected entry, so they are enabled only when
		// SelectedIndex is not -1.
		this.editButton.Enabled = !(this.filterList.SelectedIndex == -1);
		this.copyButton.Enabled = !(this.filterList.SelectedIndex == -1);
		this.deleteButton.Enabled = !(this.filterList.SelectedIndex == -1);
		this.applyButton.Enabled = !(this.filterList.SelectedIndex == -1);
		}

	private void deleteButton_Click(object sender, EventArgs e)
		{
		this.deleteSettings();
		}

	private void filterList_KeyDown(object sender, KeyEventArgs e)
		{
		// The Delete key on the list does the same as the Delete button.
		if (e.KeyCode == Keys.Delete)
			{
			this.deleteSettings();
			}
		}

	private void editButton_Click(object sender, EventArgs e)
		{
		this.edit();
		}

	private void edit()
		{
		FilterEditor f = new FilterEditor(this.columns, this.currentSettings);
		// The editor is modal and works on the selected settings object; buttons are refreshed
		// after it closes.
		f.ShowDialog();
		this.enableButtons();
		}

	private BrowserSettings currentSettings
		{
		get { return this.filterList.SelectedItem as BrowserSettings; }
		}

	private void closeButton_Click(object sender, EventArgs e)
		{
		// closeButton has DialogResult OK, so the dialog also closes after saving.
		AppSettings.Save();
		}

	private void newButton_Click(object sender, EventArgs e)
		{
		ProjectBrowserCustomization.settingsCollection.Add(new BrowserSettings(GarreBex.Main.Properties.Res.NewFilter));
		this.filterList.SelectedIndex = this.filterList.Items.Count - 1;
		this.edit();
		}

	private void copyButton_Click(object sender, EventArgs e)
		{
		BrowserSettings newSettings = this.currentSettings.Clone() as BrowserSettings;
		// For example, a copy of "Wide" is named "Copy of Wide".
		newSettings.Name = "Copy of " + this.currentSettings.Name;
		ProjectBrowserCustomization.settingsCollection.Add(newSettings);
		this.filterList.SelectedIndex = this.filterList.Items.Count - 1;
		this.edit();
		}

	private void applyButton_Click(object sender, EventArgs e)
		{
		this.OnApplySettings();
		}

	private void OnApplySettings()
		{
		this.OnApplySettings(this.currentSettings);
		}

	private void OnApplySettings(BrowserSettings settings)
		{
		BrowserCustomizationEventArgs args = new BrowserCustomizationEventArgs(FilterEditor.GetQueryString(this.columns, settings), settings.SortColumn, settings.SortDirection);

		// The event is raised only when a handler is attached.
		if (this.ApplySettings != null)
			{
			this.ApplySettings(this, args);
			}
		}
	}
}
