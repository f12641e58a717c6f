/*
 * Builds a stored two-appliance database through ApplianceDataStorer and checks three exports made
 * from it. The flat table has one row per appliance, the results table has one row per result
 * detail, and the MESM data set has results and instrument tables. StoredAppliances is also used
 * by other test classes to fill the current test database.
 */
using System;
using System.Data;
using System.Linq;
using GarreBex.BusinessLayer;
using Xunit;

namespace GarreBex.Main.Tests
{
    public class ExportTests
    {
        /// <summary>Two stored appliances in two rooms of one building, in room order.</summary>
        internal static ApplianceRowCollection StoredAppliances()
        {
            // The instrument data is stored before the appliances, and the rows are read back from
            // a freshly filled data set, so they show what was written.
            BrowserDataSet ds = StorerTests.Filled();
            FakePlugin plugin = new FakePlugin();
            ApplianceDataStorer storer = new ApplianceDataStorer(ds) { InstrumentPlugin = plugin };
            storer.StoreInstrumentData(plugin.Data);
            storer.StoreAppliance(Samples.Appliance("K-1", "Hall", "Kitchen", "U-1"), true);
            storer.StoreAppliance(Samples.Appliance("K-2", "Hall", "Office", "U-2"), true);
            return new ApplianceRowCollection(StorerTests.Filled().Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().OrderBy(r => r.PremisesId));
        }

        /// <summary>
        /// Returns the values of the named columns of one row, in the order the names are given.
        /// </summary>
        private static object[] row(DataTable table, int index, params string[] columns)
        {
            return columns.Select(c => table.Rows[index][c]).ToArray();
        }

        [Fact]
        public void ExportTablesHoldTheStoredAppliancesAndTheirResults()
        {
            using (new TestDatabase("garrebex"))
            {
                ApplianceRowCollection appliances = StoredAppliances();
                // Status texts come from the resources, so the expected values do not depend on
                // the display language.
                string pass = Common.GetStatusText(1), fail = Common.GetStatusText(2);

                // One row per appliance, one column per function
                DataTable flat = new ExportDataTableCreator(appliances).Create(false);
                // The fixed columns come first, followed by one column per function name.
                Assert.Equal(new[] { "Project", "Building", "ApplianceTag", "ApplianceName", "Status", "User", "TestDate", "RetestDate",
                                     "Location", "Activity", "Comment", "RepairCode", "RISO", "RPE" },
                             flat.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(2, flat.Rows.Count);
                // Building joins the building and room names with a slash.
                Assert.Equal(new object[] { "Hall/Kitchen", "K-1", "Kettle K-1", pass, "Ann", new DateTime(2024, 3, 1), "checked" },
                             row(flat, 0, "Building", "ApplianceTag", "ApplianceName", "Status", "User", "TestDate", "Comment"));
                // The cell holds the value, three spaces and the function's status text.
                Assert.Equal("0.05Ω   " + pass, flat.Rows[0]["RPE"]);
                Assert.Equal("Hall/Office", flat.Rows[1]["Building"]);

                // One row per result detail
                DataTable results = new ExportDataTableCreator(appliances).CreateResults(false);
                Assert.Equal(25, results.Columns.Count);
                Assert.Equal(6, results.Rows.Count);
                // K-1's RPE function has two details, 0.05Ω and 0.40Ω. Each detail row repeats the
                // first result in Result, and Result1 holds that row's own detail.
                DataRow[] rpe = results.Rows.Cast<DataRow>().Where(r => r["ApplianceTag"].Equals("K-1") && r["Result"].Equals("0.05Ω")).ToArray();
                Assert.Equal(new object[] { "Hall", "Kitchen", "Kettle K-1", pass, "Ann", "Plant 2", pass, "0.05Ω", "0.30Ω" },
                             new[] { "Premises", "Location", "ApplianceNAme", "Status", "User", "Site", "FunctionStatus", "Result1", "Limit" }.Select(c => rpe[0][c]));
                Assert.Equal(new object[] { fail, "0.40Ω" }, new[] { "FunctionStatus", "Result1" }.Select(c => rpe[1][c]));

                // The MESM data set with its instrument
                DataSet mesm = new ExportDataTableMESMCreator(appliances).DataSet;
                DataTable mesmResults = mesm.Tables["Results"], instruments = mesm.Tables["Instrument"];
                Assert.Equal(40, mesmResults.Columns.Count);
                Assert.Equal(6, mesmResults.Rows.Count);
                // Row 5 is the last detail of K-2. Dates are written as dd.MM.yyyy text.
                Assert.Equal(new object[] { "Hall", "Office", "K-2", "Ann", "Plant 2", "01.03.2024", "01.03.2025", "RPE", "0.40Ω" },
                             row(mesmResults, 5, "Premises", "Location", "ApplianceTag", "User", "Site", "TestDate", "RetestDate", "FunctionName", "Result"));
                // the appliance's status number, not the failed detail's
                Assert.Equal(new object[] { "1", "2" }, row(mesmResults, 5, "ApplianceStatus", "FunctionStatus"));
                Assert.Single(instruments.Rows);
                Assert.Equal(new object[] { appliances[0].PATId.ToString(), "Fake PAT", "MI 3309", "SN-100", "1.2" },
                             row(instruments, 0, "Id", "Name", "MIName", "Serial", "FwVersion"));
                // Results link to the single instrument row through the appliance's PATId as text.
                Assert.Equal(appliances[0].PATId.ToString(), mesmResults.Rows[0]["InstrumentId"]);
            }
        }
    }
}
