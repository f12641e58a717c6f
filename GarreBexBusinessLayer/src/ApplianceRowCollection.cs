/*
 * Wraps a list of appliance rows to render their ids as text and to build a view of the PATS rows
 * they reference. The view uses the PATS table of the first row's data set, filtered by every
 * distinct PAT id the rows carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreBex.Util;
using System.Data;

namespace GarreBex.BusinessLayer
{
    public class ApplianceRowCollection : List<BrowserDataSet.AppliancesRow>
    {
        public ApplianceRowCollection() : base() { }
        public ApplianceRowCollection(IEnumerable<BrowserDataSet.AppliancesRow> col) : base(col) { }

        public string CreateApplianceList()
        {
            string list = string.Empty;
            // Each id gets a trailing space that Trim removes, so ids 4 and 7 give "4 7" and an
            // empty collection gives an empty string.
            this.ForEach(row => list += row.ApplianceId.ToString() + " ");

            return list.Trim();
        }

        public DataView FindReferencedPats()
        {
            // With no rows there is no data set to reach, so the result is null rather than an
            // empty view.
            if (this.Count == 0)
                return null;

            List<int> applIds = new List<int>();
            foreach(BrowserDataSet.AppliancesRow appliancerow in this)
            {
                if (!applIds.Contains(appliancerow.PATId))
                    applIds.Add(appliancerow.PATId);

                // PATId2 counts only when it is set and the row has a non-empty A1322 or A1422PLUS
                // property, matched case-insensitively.
                if (!appliancerow.IsPATId2Null())
                {
                    foreach (GarreBex.Util.NameValuePair nameValueProperty in appliancerow.ApplianceProperties)
                    {
                        if (nameValueProperty.Name.ToUpper().Equals("A1322") || nameValueProperty.Name.ToUpper().Equals("A1422PLUS"))
                        {
                            if (!string.IsNullOrEmpty(nameValueProperty.Value) && !applIds.Contains(appliancerow.PATId2))
                                applIds.Add(appliancerow.PATId2);
                        }
                    }
                }
            }

            string strFilter = Database.CreateFilter(applIds, "PatID", DBLogicalOperator.or);

            return new DataView((this[0].Table.DataSet as BrowserDataSet).PATS, strFilter, string.Empty, DataViewRowState.CurrentRows); 
        }

    }
}
