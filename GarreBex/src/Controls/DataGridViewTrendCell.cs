/*
 * Grid cell that shows a comparison outcome as an image: a down arrow, a small circle or an up
 * arrow, or an empty 1×1 bitmap otherwise.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace GarreBex.Controls
{
	/// <summary>
	/// DataGridViewCell customized to display trend for a particular appliance
	/// </summary>
	public class DataGridViewTrendCell : DataGridViewImageCell
	{
		public DataGridViewTrendCell()
		{
			// Zoom scales the chosen image to fit the cell while keeping its proportions.
			this.ImageLayout = DataGridViewImageCellLayout.Zoom;
			this.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.Style.BackColor = Color.White;
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			// Centering is also set on the style passed in for this formatting pass, not only on
			// the cell's own Style.
			cellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			// The blank 1×1 bitmap is the fallback, so a null or unmatched value shows an empty
			// cell.
			Image trend = new Bitmap(1, 1);
			if (value is BusinessLayer.ResultStatusRules.ResultComparison ||
				value is short)
			{
				BusinessLayer.ResultStatusRules.ResultComparison comparison = (BusinessLayer.ResultStatusRules.ResultComparison)value;
				switch (comparison)
				{
					case BusinessLayer.ResultStatusRules.ResultComparison.FirstIsWorse:
						trend = Properties.Resources.DownArrow;
						break;
					case BusinessLayer.ResultStatusRules.ResultComparison.Equal:
						trend = Properties.Resources.SmallCircle;
						break;
					case BusinessLayer.ResultStatusRules.ResultComparison.SecondIsWorse:
						trend = Properties.Resources.UpArrow;
						break;
					// NoData and any unlisted value leave the blank fallback in place.
					case BusinessLayer.ResultStatusRules.ResultComparison.NoData:
					default:
						break;
				}
			}
			return trend;
		}
	
	}
}
