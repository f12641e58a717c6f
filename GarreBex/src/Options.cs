using System;
using System.Windows.Forms;
using GarreBex.Properties;

namespace GarreBex
{
	/// <summary>
	/// The program's options kept in the user settings: levels of the project tree, date format
	/// of the measurement list, upcoming retests at start, the notice about texts cut when sending
	/// to an instrument, and the Isc/Z factor of the Z-loop limit. OK stores them.
	/// </summary>
	public partial class Options : Form
	{
		public Options()
		{
			InitializeComponent();
			Settings settings = Settings.Default;
			maxNodeLevelsUpDown.Value = Math.Max(maxNodeLevelsUpDown.Minimum, Math.Min(maxNodeLevelsUpDown.Maximum, settings.MaxNodeLevels));
			dateFormatTextBox.Text = settings.DateFormat;
			upcomingRetestsCheckBox.Checked = !settings.UpcomingRetestsOnStartupCheckBox;
			cutTextCheckBox.Checked = settings.CutTextMessage;
			zLoopFactorTextBox.Text = settings.ZLoopIscZFactor;
		}

		private void dateFormatTextBox_TextChanged(object sender, EventArgs e)
		{
			try
			{
				dateFormatExampleLabel.Text = DateTime.Now.ToString(dateFormatTextBox.Text);
			}
			catch (FormatException)
			{
				dateFormatExampleLabel.Text = string.Empty;
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			Settings settings = Settings.Default;
			settings.MaxNodeLevels = (int)maxNodeLevelsUpDown.Value;
			settings.DateFormat = dateFormatTextBox.Text;
			settings.UpcomingRetestsOnStartupCheckBox = !upcomingRetestsCheckBox.Checked;
			settings.CutTextMessage = cutTextCheckBox.Checked;
			settings.ZLoopIscZFactor = zLoopFactorTextBox.Text;
			settings.Save();
		}
	}
}
