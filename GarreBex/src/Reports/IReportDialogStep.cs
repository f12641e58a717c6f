using System;
using System.Collections.Generic;

namespace GarreBex.Reports
{
	/// <summary>
	/// Defines shared methods and properties for a report wizard step.
	/// </summary>
	public interface IReportDialogStep
	{
		/// <summary>
		/// Builds the step before its pages and navigation are used.
		/// </summary>
		void CreateStep();

		/// <summary>
		/// The items that this wizard step works on.
		/// </summary>
		System.Collections.IList Collection { get; set; }

		//the current visible page
		ReportPage Page { get; set; }

		//event is called when CurrentPageIndex changes
		event EventHandler CurrentPageIndexChanged;

		// the page number of the current visible page
		int CurrentPageIndex { get; }

		// the number of pages in report
		int PageCount { get; }

		//returns true if current visible page is the first
		bool IsFirstPage();

		//returns true if current visible page is the last
		bool IsLastPage();

		//makes the first page visible
		void ShowFirstPage();

		//makes the last page visible
		void ShowLastPage();

		//move to next page, returns true if moving was successfull
		bool ShowNextPage();

		//move to prvs page, returns true if moving was successfull
		bool ShowPreviousPage();
	}
}
