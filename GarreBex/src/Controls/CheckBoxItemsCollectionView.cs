using System.Collections;
using System.Collections.Generic;
using GarreBex.BusinessLayer;

namespace GarreBex.Controls
{
	/// <summary>
	/// The checks of one check-box record in the order the instrument numbered them
	/// (FunctionIndex), as the check-box list shows them.
	/// </summary>
	public class CheckBoxItemsCollectionView : IEnumerable<DataListsDataSet.CheckBoxRow>
	{
		private readonly List<DataListsDataSet.CheckBoxRow> rows = new List<DataListsDataSet.CheckBoxRow>();

		public CheckBoxItemsCollectionView(DataListsDataSet.CheckBoxRow[] checkBoxRows)
		{
			if (checkBoxRows != null)
			{
				this.rows.AddRange(checkBoxRows);
			}
			// List.Sort is not stable; FunctionIndex is unique within a record.
			this.rows.Sort(delegate(DataListsDataSet.CheckBoxRow r1, DataListsDataSet.CheckBoxRow r2) { return r1.FunctionIndex.CompareTo(r2.FunctionIndex); });
		}

		public int Count
		{
			get { return this.rows.Count; }
		}

		public IEnumerator<DataListsDataSet.CheckBoxRow> GetEnumerator()
		{
			return this.rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
