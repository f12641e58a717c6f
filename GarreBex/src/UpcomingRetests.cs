using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;

namespace GarreBex
{
	/// <summary>
	/// Lists the appliances whose retest date falls from a given day (the last start, or today)
	/// to DaysAhead days after today, soonest first. The list is copied when the form is made,
	/// because the form may be shown on a thread of its own while the browser keeps its table.
	/// The check box keeps the list from being shown at start.
	/// </summary>
	public partial class UpcomingRetests : Form
	{
		public const int DaysAhead = 30;

		private readonly DataTable retests = new DataTable("UpcomingRetests");

		public UpcomingRetests(BrowserDataSet.AppliancesDataTable appliances, DateTime since)
		{
			InitializeComponent();
			retests.Columns.Add("RetestDate", typeof(DateTime)).Caption = Res.RetestDate;
			retests.Columns.Add("ApplianceTag").Caption = Res.ApplianceTag;
			retests.Columns.Add("ApplianceName").Caption = Res.ApplianceName;
			retests.Columns.Add("Premises").Caption = Res.Premises;
			retests.Columns.Add("TestDate", typeof(DateTime)).Caption = Res.TestDate;

			DateTime until = DateTime.Today.AddDays(DaysAhead);
			foreach (BrowserDataSet.AppliancesRow row in appliances.Where(row => row.RowState != DataRowState.Deleted && !row.IsRetestDateNull()
			                                                                     && row.RetestDate.Date >= since.Date && row.RetestDate.Date <= until)
			                                                       .OrderBy(row => row.RetestDate))
			{
				retests.Rows.Add(row.RetestDate, row["ApplianceTag"], row["ApplianceName"], row.IsNull("ParentName") ? row["PremisesName"] : row["ParentName"] + " / " + row["PremisesName"],
				                 row.IsTestDateNull() ? (object)DBNull.Value : row.TestDate);
			}
			grid.DataSource = retests;
			dontShowCheckBox.Checked = Properties.Settings.Default.UpcomingRetestsOnStartupCheckBox;
			infoLabel.Text = string.Format("{0} - {1}: {2}", since.ToShortDateString(), until.ToShortDateString(), retests.Rows.Count);
		}

		/// <summary>The appliances listed.</summary>
		public DataTable Retests
		{
			get { return retests; }
		}

		private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			foreach (DataGridViewColumn column in grid.Columns)
			{
				column.HeaderText = retests.Columns[column.DataPropertyName].Caption;
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (dontShowCheckBox.Checked != Properties.Settings.Default.UpcomingRetestsOnStartupCheckBox)
			{
				Properties.Settings.Default.UpcomingRetestsOnStartupCheckBox = dontShowCheckBox.Checked;
				Properties.Settings.Default.Save();
			}
			base.OnFormClosed(e);
		}
	}
}
