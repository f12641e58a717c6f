/*
 * Copies a browser row into plain values once, in the constructor, so later edits to the row do
 * not show here, and the public setters let a caller overwrite any value afterwards.
 */
using System;
using GarreBex.BusinessLayer;

namespace GarreBex.Reports
{
    /// <summary>
    /// One appliance of a summary report, taken from its browser row when the report is built.
    /// Empty columns give empty texts, missing dates DateTime.MinValue and a missing status 0.
    /// </summary>
    public class PATStiReportAppliance
    {
        public PATStiReportAppliance(BrowserDataSet.AppliancesRow applianceRow)
        {
            ApplianceId = applianceRow.ApplianceId.ToString();
            ApplianceTag = applianceRow.IsApplianceTagNull() ? "" : applianceRow.ApplianceTag;
            ApplianceName = applianceRow.IsApplianceNameNull() ? "" : applianceRow.ApplianceName;
            Location = applianceRow.IsLocationNull() ? "" : applianceRow.Location;
            SiteData = applianceRow.IsSiteNull() ? "" : applianceRow.Site;
            Comment = applianceRow.IsCommentNull() ? "" : applianceRow.Comment;
            // The user name is read from the parent users row reached through the row's relation,
            // so that lookup runs only when UserId is set.
            UserName = applianceRow.IsUserIdNull() ? "" : applianceRow.UsersRow.UserName;
            // The cast makes both branches of the conditional short.
            Status = applianceRow.IsStatusNull() ? (short)0 : applianceRow.Status;
            // A null date is not assigned, so the property keeps its default, DateTime.MinValue.
            if (!applianceRow.IsTestDateNull())
            {
                TestDate = applianceRow.TestDate;
            }
            if (!applianceRow.IsRetestDateNull())
            {
                RetestDate = applianceRow.RetestDate;
            }
        }

        public string ApplianceId { get; set; }
        public string ApplianceTag { get; set; }
        public string ApplianceName { get; set; }
        public string Location { get; set; }
        public string SiteData { get; set; }
        public string Comment { get; set; }
        public string UserName { get; set; }
        public short Status { get; set; }
        public DateTime TestDate { get; set; }
        public DateTime RetestDate { get; set; }
    }
}
