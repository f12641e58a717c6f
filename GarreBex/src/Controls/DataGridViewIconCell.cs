using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.Controls
{
	/// <summary>
	/// Image cell that shows a fixed icon when its value asks for it (ShowsIcon) and an empty
	/// picture otherwise. The icon columns of the grids use it.
	/// </summary>
	public abstract class DataGridViewIconCell : DataGridViewImageCell
	{
		private static readonly Image blank = new Bitmap(1, 1);

		protected DataGridViewIconCell()
		{
			ImageLayout = DataGridViewImageCellLayout.Normal;
		}

		protected abstract Image Icon { get; }

		protected abstract bool ShowsIcon(object value);

		public override Type ValueType
		{
			get { return typeof(object); }
		}

		public override object DefaultNewRowValue
		{
			get { return null; }
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			return ShowsIcon(value) ? Icon : blank;
		}
	}
}
