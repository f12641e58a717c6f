using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GarreBex.BrowserCustomization
{
	/// <summary>
	/// A saved view of the grid browser: its name, the filter conditions (all must hold) and the
	/// sort column and direction. Kept in the user settings, so it is XML-serializable.
	/// </summary>
	[Serializable]
	public class BrowserSettings : ICloneable
	{
		private string name;
		private string sortColumn;
		private ListSortDirection sortDirection = ListSortDirection.Ascending;
		private List<BrowserFilterCondition> conditions = new List<BrowserFilterCondition>();

		public BrowserSettings()
		{
		}

		public BrowserSettings(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>Name of the grid column to sort by; null or empty for no sorting.</summary>
		public string SortColumn
		{
			get { return sortColumn; }
			set { sortColumn = value; }
		}

		public ListSortDirection SortDirection
		{
			get { return sortDirection; }
			set { sortDirection = value; }
		}

		public List<BrowserFilterCondition> Conditions
		{
			get { return conditions; }
			set { conditions = value ?? new List<BrowserFilterCondition>(); }
		}

		public object Clone()
		{
			BrowserSettings clone = (BrowserSettings)MemberwiseClone();
			clone.conditions = new List<BrowserFilterCondition>();
			foreach (BrowserFilterCondition condition in conditions)
				clone.conditions.Add(new BrowserFilterCondition(condition.Column, condition.Operator, condition.Value));
			return clone;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
