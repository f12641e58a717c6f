/*
 * Carries a search query, a sort column name and a sort direction as event data. All three are set
 * together in the constructor and stay writable through their properties, so a handler can read or
 * replace any of them.
 */
using System;
using System.ComponentModel;

namespace GarreBex.BrowserCustomization
{
	public class BrowserCustomizationEventArgs: EventArgs
	{
		string searchQuery;
		string sortColumn;
		ListSortDirection sortDirection;

		public BrowserCustomizationEventArgs(string searchQuery, string sortColumn, ListSortDirection sortDirection)
		{
			this.searchQuery = searchQuery;
			this.sortColumn = sortColumn;
			this.sortDirection = sortDirection;
		}

		public ListSortDirection SortDirection
		{
			get { return sortDirection; }
			set { sortDirection = value; }
		}

		public string SortColumn
		{
			get { return sortColumn; }
			set { sortColumn = value; }
		}

		public string SearchQuery
		{
			get { return searchQuery; }
			set { searchQuery = value; }
		}
	}
}
