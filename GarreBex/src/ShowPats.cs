using System.Data;
using System.Windows.Forms;
using GarreBex.Main;

namespace GarreBex
{
	/// <summary>
	/// Shows the instruments (PAT testers) that measured the selected appliances: name, model,
	/// serial number, software version, last calibration and type.
	/// </summary>
	public partial class ShowPats : Form
	{
		public ShowPats(DataView pats)
		{
			InitializeComponent();
			grid.DataSource = pats;
		}

		private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			foreach (DataGridViewColumn column in grid.Columns)
			{
				column.Visible = column.DataPropertyName != "PATId";
				column.HeaderText = Common.Translate(column.DataPropertyName == "MI" ? "Model" : column.DataPropertyName);
			}
		}
	}
}
