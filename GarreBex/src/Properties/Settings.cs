using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using GarreBex.BrowserCustomization;

namespace GarreBex.Properties
{
	/// <summary>
	/// The program's user settings (window layout, browser views, licences, options). Defaults are
	/// those of the attributes below; they are stored per user by the settings provider on Save. The
	/// designer binds controls to these properties, so every change raises PropertyChanged.
	/// </summary>
	internal sealed partial class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		/// <summary>Mono's provider writes a setting still at its default as an empty value, which reads back as "".</summary>
		protected override void OnSettingsSaving(object sender, System.ComponentModel.CancelEventArgs e)
		{
			foreach (SettingsPropertyValue value in PropertyValues)
				value.PropertyValue = value.PropertyValue;
			base.OnSettingsSaving(sender, e);
		}

		/// <summary>False until the settings of an earlier version have been taken over once (Upgrade).</summary>
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool SettingsUpgraded
		{
			get { return (bool)this["SettingsUpgraded"]; }
			set { this["SettingsUpgraded"] = value; }
		}

		/// <summary>Licence entries, one License.ToString() each.</summary>
		[UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
		public StringCollection LicenseKeys
		{
			get { return (StringCollection)this["LicenseKeys"]; }
			set { this["LicenseKeys"] = value; }
		}

		/// <summary>Name of the browser shown at start: "TreeBrowser" or "GridBrowser".</summary>
		[UserScopedSetting, DefaultSettingValue("TreeBrowser")]
		public string MainForm_CurrentBrowser
		{
			get { return (string)this["MainForm_CurrentBrowser"]; }
			set { this["MainForm_CurrentBrowser"] = value; }
		}

		/// <summary>Levels of the project tree: the project, the premises levels and the appliance.</summary>
		[UserScopedSetting, DefaultSettingValue("4")]
		public int MaxNodeLevels
		{
			get { return (int)this["MaxNodeLevels"]; }
			set { this["MaxNodeLevels"] = value; }
		}

		/// <summary>Format of the test dates in the list of earlier measurements.</summary>
		[UserScopedSetting, DefaultSettingValue("dd.MM.yyyy HH:mm")]
		public string DateFormat
		{
			get { return (string)this["DateFormat"]; }
			set { this["DateFormat"] = value; }
		}

		/// <summary>True when the upcoming retests are not to be shown at start.</summary>
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool UpcomingRetestsOnStartupCheckBox
		{
			get { return (bool)this["UpcomingRetestsOnStartupCheckBox"]; }
			set { this["UpcomingRetestsOnStartupCheckBox"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("2000-01-01")]
		public DateTime LastStartupDate
		{
			get { return (DateTime)this["LastStartupDate"]; }
			set { this["LastStartupDate"] = value; }
		}

		/// <summary>Column layout of the grid browser, as DataGridViewSettings.GetSettings writes it.</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string GridBrowserSettings
		{
			get { return (string)this["GridBrowserSettings"]; }
			set { this["GridBrowserSettings"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("1000, 700")]
		public Size MainForm_ClientSize
		{
			get { return (Size)this["MainForm_ClientSize"]; }
			set { this["MainForm_ClientSize"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("Normal")]
		public FormWindowState MainForm_WindowState
		{
			get { return (FormWindowState)this["MainForm_WindowState"]; }
			set { this["MainForm_WindowState"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("50, 50")]
		public Point MainForm_Location
		{
			get { return (Point)this["MainForm_Location"]; }
			set { this["MainForm_Location"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("0, 0")]
		public Point MainForm_MenuLocation
		{
			get { return (Point)this["MainForm_MenuLocation"]; }
			set { this["MainForm_MenuLocation"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("500, 0")]
		public Point MainForm_ToolbarLocation
		{
			get { return (Point)this["MainForm_ToolbarLocation"]; }
			set { this["MainForm_ToolbarLocation"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("250")]
		public int MainHorizontalSplitterDistance
		{
			get { return (int)this["MainHorizontalSplitterDistance"]; }
			set { this["MainHorizontalSplitterDistance"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("300")]
		public int MainVerticalSplitterDistance
		{
			get { return (int)this["MainVerticalSplitterDistance"]; }
			set { this["MainVerticalSplitterDistance"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool ApplianceInfoCollapsed
		{
			get { return (bool)this["ApplianceInfoCollapsed"]; }
			set { this["ApplianceInfoCollapsed"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("False")]
		public bool TestResultsCollapsed
		{
			get { return (bool)this["TestResultsCollapsed"]; }
			set { this["TestResultsCollapsed"] = value; }
		}

		/// <summary>Whether texts longer than the instrument takes are cut when appliances are sent.</summary>
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool CutTextMessage
		{
			get { return (bool)this["CutTextMessage"]; }
			set { this["CutTextMessage"] = value; }
		}

		/// <summary>Factor between loop impedance and short-circuit current of a hand-entered Z-loop function (a number text).</summary>
		[UserScopedSetting, DefaultSettingValue("1")]
		public string ZLoopIscZFactor
		{
			get { return (string)this["ZLoopIscZFactor"]; }
			set { this["ZLoopIscZFactor"] = value; }
		}

		/// <summary>The saved views (filter and sort) of the grid browser; null until the first view is made.</summary>
		[UserScopedSetting, SettingsSerializeAs(SettingsSerializeAs.Xml)]
		public BrowserSettingsColl ProjectBrowserSettings
		{
			get { return (BrowserSettingsColl)this["ProjectBrowserSettings"]; }
			set { this["ProjectBrowserSettings"] = value; }
		}

		/// <summary>Name of the view applied when the filter is switched on.</summary>
		[UserScopedSetting, DefaultSettingValue("")]
		public string ProjectBrowserDefaultSetting
		{
			get { return (string)this["ProjectBrowserDefaultSetting"]; }
			set { this["ProjectBrowserDefaultSetting"] = value; }
		}
	}
}
