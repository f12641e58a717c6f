/*
 * Keeps an ordered, index-based list of CheckBoxReportItem objects on top of CollectionBase, with
 * typed add, insert, search, remove and lookup wrappers over its untyped storage.
 */
using System;
using System.Collections;

namespace GarreBex.Reports
{
	public class CheckBoxItemsCollection : CollectionBase
	{
	
		public void Add(CheckBoxReportItem appliance) 
		{
			List.Add(appliance);
		}

		/// <summary>
		/// Appends straight into the inner ArrayList, so unlike Add it skips CollectionBase's
		/// insert hooks; a null array throws.
		/// </summary>
		public void AddRange(CheckBoxReportItem[] appliance) 
		{
			((ArrayList)InnerList).AddRange((System.Array)appliance);
		}

		public bool Contains (CheckBoxReportItem appliance)
		{
			return List.Contains(appliance);
		}
		public int IndexOf (CheckBoxReportItem appliance)
		{
			return List.IndexOf(appliance);
		}

		public void Insert(int index, CheckBoxReportItem appliance) 
		{
			List.Insert(index, appliance);
		}
		public void Remove(CheckBoxReportItem appliance) 
		{
			List.Remove(appliance);
		}

		public CheckBoxReportItem GetReportAppliance(int i)
		{
			return (CheckBoxReportItem)List[i];
		}

		public CheckBoxItemsCollection()
		{
		}
	}
}
