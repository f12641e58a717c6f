using System;
using System.Data.Common;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;
using NLog;

namespace GarreBex
{
	/// <summary>
	/// Imports the data of another database of the SQL Server instance (another PAT database):
	/// its projects, premises and appliances with their measurements, and the list entries they
	/// use, under new ids (DatabaseDataSet.ImportToDatabase). The browser data is read again
	/// afterwards.
	/// </summary>
	public partial class ImportForm : Form
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();
		private readonly BrowserDataSet browserDataSet;

		public ImportForm(BrowserDataSet browserDataSet)
		{
			InitializeComponent();
			this.browserDataSet = browserDataSet;
			DbConnectionStringBuilder builder = currentConnection();
			object server;
			serverTextBox.Text = builder.TryGetValue("Data Source", out server) ? Convert.ToString(server) : string.Empty;
		}

		private static DbConnectionStringBuilder currentConnection()
		{
			return new DbConnectionStringBuilder { ConnectionString = BusinessLayer.Properties.Settings.Default.ConnectionString };
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			importButton.Enabled = databaseTextBox.Text.Trim().Length > 0;
		}

		private void importButton_Click(object sender, EventArgs e)
		{
			DbConnectionStringBuilder builder = currentConnection();
			builder["Data Source"] = serverTextBox.Text.Trim();
			builder["Initial Catalog"] = databaseTextBox.Text.Trim();
			bool success;
			UIHelper.PleaseWaitShow(this);
			try
			{
				DatabaseDataSet data = new DatabaseDataSet();
				data.Fill(builder.ConnectionString);
				success = data.ImportToDatabase();
			}
			catch (Exception ex)
			{
				logger.Error(ex, "Reading the database to import failed.");
				success = false;
			}
			if (success)
			{
				browserDataSet.Fill(false);
			}
			UIHelper.PleaseWaitHide();
			if (success)
			{
				UIHelper.MessageBoxInfo(Res.ImportSuccessful);
				DialogResult = DialogResult.OK;
			}
			else
			{
				UIHelper.MessageBoxError(Res.CannotImportData);
			}
		}
	}
}
