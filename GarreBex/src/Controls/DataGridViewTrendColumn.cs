using System;
using System.Windows.Forms;

namespace GarreBex.Controls
{
	public class DataGridViewTrendColumn : DataGridViewColumn
	{
		/// <summary>
		/// Passes a DataGridViewTrendCell to the base constructor so the template is a trend cell
		/// from the start.
		/// </summary>
		public DataGridViewTrendColumn()
			: base(new DataGridViewTrendCell())
		{
			// make sure that the column is always read-only
			this.ReadOnly = true;
		}

		/// <summary>
		/// Only DataGridViewTrendCell templates are accepted; null or any other cell type throws
		/// ArgumentException.
		/// </summary>
		public override DataGridViewCell CellTemplate
		{
			get
			{
				return base.CellTemplate;
			}
			set
			{
				// Ensure that the cell used for the template is a DataGridViewTrendCell.
				if (value == null ||
					!(value is DataGridViewTrendCell))
				{
					throw new ArgumentException("Invalid cell type");
				}
				base.CellTemplate = value;
			}
		}
	}
}
