/*
 * Typed lists, one of used instruments and one of PATStiResultReport items, built on
 * CollectionBase. Each single-item method goes through List, while AddRange writes straight to
 * InnerList.
 */
using System;
using System.Collections.Generic;

namespace GarreBex.Reports
{
	public class UsedInstrumentCollection : System.Collections.CollectionBase
	{
	  public void Add(UsedInstrument instrument) { List.Add(instrument); }
	  /// <summary>
	  /// Unlike Add, this skips CollectionBase's OnValidate and OnInsert hooks, so null elements
	  /// are stored instead of rejected. A null array throws.
	  /// </summary>
	  public void AddRange(UsedInstrument[] instrument) { InnerList.AddRange(instrument); }
	  public bool Contains(UsedInstrument instrument) { return List.Contains(instrument); }
	  public int IndexOf(UsedInstrument instrument) { return List.IndexOf(instrument); }
	  public void Insert(int index, UsedInstrument instrument) { List.Insert(index, instrument); }
	  public void Remove(UsedInstrument instrument) { List.Remove(instrument); }
	}

  public class ApplianceResultReportCollection : System.Collections.CollectionBase
  {
    public void Add(PATStiResultReport appliance) { List.Add(appliance); }
    /// <summary>
    /// As with the instrument collection, this bypasses validation, so nulls inside the array are
    /// accepted.
    /// </summary>
    public void AddRange(PATStiResultReport[] appliance) { InnerList.AddRange(appliance); }
    public bool Contains(PATStiResultReport appliance) { return List.Contains(appliance); }
    public int IndexOf(PATStiResultReport appliance) { return List.IndexOf(appliance); }
    public void Insert(int index, PATStiResultReport appliance) { List.Insert(index, appliance); }
    public void Remove(PATStiResultReport appliance) { List.Remove(appliance); }
  }

}
