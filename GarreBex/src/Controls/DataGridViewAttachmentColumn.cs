using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.Controls
{
	/// <summary>
	/// Column of an appliance's attachments (file names separated by ';'): an appliance with
	/// attachments shows the attachment icon.
	/// </summary>
	public class DataGridViewAttachmentColumn : DataGridViewImageColumn
	{
		public DataGridViewAttachmentColumn()
		{
			CellTemplate = new DataGridViewAttachmentCell();
			SortMode = DataGridViewColumnSortMode.Automatic;
		}
	}

	public class DataGridViewAttachmentCell : DataGridViewIconCell
	{
		public override Type ValueType
		{
			get { return typeof(string); }
		}

		protected override Image Icon
		{
			get { return Properties.Resources.attach; }
		}

		protected override bool ShowsIcon(object value)
		{
			return !string.IsNullOrEmpty(value as string);
		}
	}
}
