using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main;
using GarreBex.Main.CustomFormatters;

namespace GarreBex.Controls
{
	/// <summary>
	/// The checks of one check-box record: function, reference, upper and lower limit, result and
	/// status, grouped by the function group the instrument gave.
	/// </summary>
	public partial class CheckBoxControl : UserControl
	{
		private object dataSource;

		public CheckBoxControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// A CheckBoxItemsCollectionView fills the list with its checks; null empties it.
		/// </summary>
		public object DataSource
		{
			get { return this.dataSource; }
			set
			{
				this.dataSource = value;
				this.fillList();
			}
		}

		private void fillList()
		{
			this.listView1.BeginUpdate();
			this.listView1.Items.Clear();
			this.listView1.Groups.Clear();
			CheckBoxItemsCollectionView checks = this.dataSource as CheckBoxItemsCollectionView;
			if (checks != null)
			{
				foreach (DataListsDataSet.CheckBoxRow row in checks)
				{
					ListViewGroup group = null;
					if (!row.IsFunctionGroupNull())
					{
						group = this.listView1.Groups[row.FunctionGroup];
						if (group == null)
						{
							group = this.listView1.Groups.Add(row.FunctionGroup, row.FunctionGroup);
						}
					}
					ListViewItem item = new ListViewItem(row.IsNull("FunctionCaption") ? row.FunctionName : row.FunctionCaption, group);
					foreach (string value in new string[] { row.Ref, row.UpperLimit, row.LowerLimit, row.Result })
					{
						item.SubItems.Add(string.Format(StoredValueInfo.Create(), "{0}", value));
					}
					item.SubItems.Add(Common.GetCheckBoxStatusText(row.Status));
					item.Tag = row.FunctionName;
					this.listView1.Items.Add(item);
				}
			}
			this.listView1.EndUpdate();
		}
	}
}
