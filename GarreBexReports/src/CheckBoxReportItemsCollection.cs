/*
 * Holds an ordered list of CheckBoxReportItems groups in the same way: typed wrappers forward to
 * CollectionBase, and GetRoomPATReport returns the entry at a zero-based index.
 */
using System;
using System.Collections;

namespace GarreBex.Reports
{
	public class CheckBoxReportItemsCollection : CollectionBase
	{

		  public void Add(CheckBoxReportItems room) 
		  {
			  List.Add(room);
		  }

		  public void AddRange(CheckBoxReportItems[] room) 
		  {
			  ((ArrayList)InnerList).AddRange((System.Array)room);
		  }

		  public bool Contains (CheckBoxReportItems room)
		  {
			  return List.Contains(room);
		  }
		  public int IndexOf (CheckBoxReportItems room)
		  {
			  return List.IndexOf(room);
		  }

		  public void Insert(int index, CheckBoxReportItems room) 
		  {
			  List.Insert(index, room);
		  }
		  /// <summary>
		  /// Matching uses Equals, and removing an entry that is not in the list raises
		  /// ArgumentException from CollectionBase.
		  /// </summary>
		  public void Remove(CheckBoxReportItems room) 
		  {
    		  List.Remove(room);
		  }

		 public CheckBoxReportItems GetRoomPATReport(int i)
		 {
			 return (CheckBoxReportItems)List[i];
		 }

		public CheckBoxReportItemsCollection()
		{
		}
	}
}
