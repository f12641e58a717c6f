/*
 * Lists the instruments whose plug-ins support at least one managed data list type and, for the
 * chosen instrument, its managed list types, then opens the selected list in a modal editor.
 * Picking an instrument refills the list box and selects its first entry. updateButtons enables
 * Edit only while a list is selected. The editor class is chosen from the list type together with
 * the plug-in class.
 */
using System;
using System.Windows.Forms;
using GarreBex.BusinessLayer.Utility;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.InstrumentPlugins.PAT.Definitions;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions;
using GarreBex.Main;
using GarreBex.Util;

namespace GarreBex
{
	/// <summary>
	/// The Manage data lists window: the lists an instrument keeps (names of appliances, buildings
	/// and rooms, auto-test codes...) by instrument, each opened in its editor. Auto-test codes are
	/// edited with the test definition of the plug-in: AutoTestManager for the binary (PAT)
	/// family, AutoTestNewManager for the text (DorbeRia) family; other lists in DataListManager.
	/// The appliance list and the check-box records are not lists kept here.
	/// </summary>
	public partial class DataListsManager : Form
	{
		public DataListsManager()
		{
			this.InitializeComponent();

			// Only plug-ins with at least one managed list type are offered, so a chosen
			// instrument never leaves the list box empty.
			foreach (IInstrumentPlugin plugin in InstrumentPluginManager.Plugins)
			{
				if (plugin.SupportedDataListTypes.Exists(isManagedList))
				{
					this.instrumentComboBox.Items.Add(new PluginItem(plugin));
				}
			}
			if (this.instrumentComboBox.Items.Count != 0)
			{
				// Setting SelectedIndex raises SelectedIndexChanged, which fills the list box for
				// the first instrument.
				this.instrumentComboBox.SelectedIndex = 0;
			}
			// Still needed when no instrument was added: then no selection event fires, and Edit
			// must start disabled.
			this.updateButtons();
		}

		private static bool isManagedList(DataListType type)
		{
			return !type.IsTypeOf(DataListType.Appliances) && !type.IsTypeOf(NewDataListType.CheckBoxes);
		}

		/// <summary>
		/// Null when nothing is selected in the combo box, which is the case when no plug-in passed
		/// the filter.
		/// </summary>
		private IInstrumentPlugin selectedPlugin
		{
			get
			{
				PluginItem item = this.instrumentComboBox.SelectedItem as PluginItem;
				return item == null ? null : item.Plugin;
			}
		}

		private void instrumentComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clearing first drops the previous instrument's lists; if none are added, the
			// updateButtons call below disables Edit.
			this.listsListBox.Items.Clear();
			if (this.selectedPlugin != null)
			{
				foreach (DataListType type in this.selectedPlugin.SupportedDataListTypes)
				{
					if (isManagedList(type))
					{
						this.listsListBox.Items.Add(new ListItem(type));
					}
				}
			}
			if (this.listsListBox.Items.Count != 0)
			{
				this.listsListBox.SelectedIndex = 0;
			}
			this.updateButtons();
		}

		private void listsListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.updateButtons();
		}

		private void updateButtons()
		{
			this.openButton.Enabled = this.listsListBox.SelectedItem != null;
		}

		private void listsListBox_DoubleClick(object sender, EventArgs e)
		{
			// openList casts the selected item without testing it, so a double-click with no
			// selection must not reach it.
			if (this.listsListBox.SelectedItem != null)
			{
				this.openList();
			}
		}

		private void openButton_Click(object sender, EventArgs e)
		{
			this.openList();
		}

		private void openList()
		{
			IInstrumentPlugin plugin = this.selectedPlugin;
			DataListType type = ((ListItem)this.listsListBox.SelectedItem).Type;

			// The wait cursor spans only the editor's construction and is put back before the
			// dialog opens.
			Misc.SetWaitCursor(this, true);
			DataListManager manager;
			// PAT plug-ins edit auto-test codes and welding lists in AutoTestManager, DorbeRia
			// plug-ins edit auto-test codes in AutoTestNewManager, and every other case goes to
			// DataListManager; a welding list of a DorbeRia plug-in, for example, falls to
			// DataListManager.
			if ((type.IsTypeOf(DataListType.AutoTestCodes) || type.IsTypeOf(DataListType.Welding)) && plugin is PATPlugin)
			{
				manager = new AutoTestManager(DataListManagerMode.Edit, type, plugin);
			}
			else if (type.IsTypeOf(DataListType.AutoTestCodes) && plugin is DorbeRiaPlugin)
			{
				manager = new AutoTestNewManager(DataListManagerMode.Edit, type, plugin);
			}
			else
			{
				manager = new DataListManager(DataListManagerMode.Edit, type, plugin);
			}
			manager.Text = string.Format("{0} - {1}", plugin.Name, Common.Translate(type.Text));
			Misc.SetDefaultCursor(this);

			// ShowDialog does not dispose the form when it closes, so the using block releases the
			// editor afterwards.
			using (manager)
			{
				manager.ShowDialog(this);
			}
		}

		/// <summary>
		/// Combo box item that wraps a plug-in; ToString supplies the text the combo box shows.
		/// </summary>
		private class PluginItem
		{
			public readonly IInstrumentPlugin Plugin;

			public PluginItem(IInstrumentPlugin plugin)
			{
				this.Plugin = plugin;
			}

			public override string ToString()
			{
				return this.Plugin.Name;
			}
		}

		/// <summary>
		/// List box item that wraps a list type, shown by its translated text.
		/// </summary>
		private class ListItem
		{
			public readonly DataListType Type;

			public ListItem(DataListType type)
			{
				this.Type = type;
			}

			public override string ToString()
			{
				return Common.Translate(this.Type.Text);
			}
		}
	}
}
