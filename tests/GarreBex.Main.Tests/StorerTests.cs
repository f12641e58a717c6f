/*
 * Drives ApplianceDataStorer end to end against a newly made database. Instrument data is stored
 * first, then appliances built by Samples. Results are checked by filling a second BrowserDataSet
 * from the database, not by reading the storer's own set. Stored rows are reached through the
 * typed row relations: parent premises, project, user and instrument. The Functions table is
 * queried directly through DataAccess for columns the business layer does not expose. TestDatabase
 * must wrap the test so the connection string names the made database before Filled runs.
 */
using System.Data;
using System.Linq;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.InstrumentPlugins;
using GarreBex.Main.Properties;
using Xunit;

namespace GarreBex.Main.Tests
{
    public class StorerTests
    {
        /// <summary>
        /// Gives a new BrowserDataSet loaded from the current database. The second call in the test
        /// therefore reads back whatever the earlier stores wrote.
        /// </summary>
        internal static BrowserDataSet Filled()
        {
            BrowserDataSet ds = new BrowserDataSet();
            ds.Fill(false);
            return ds;
        }

        /// <summary>
        /// Stores two downloaded appliances and stores them as the program would, then reads
        /// them back through the business layer: placement, user, instrument, functions with their results;
        /// a duplicate is skipped; a function is appended to a stored appliance.
        /// </summary>
        [Fact]
        public void StoresDownloadedAppliancesAndAppendsAFunction()
        {
            using (new TestDatabase("garrebex"))
            {
                BrowserDataSet ds = Filled();
                FakePlugin plugin = new FakePlugin();
                ApplianceDataStorer storer = new ApplianceDataStorer(ds) { InstrumentPlugin = plugin };
                // The instrument record goes in before any appliance. The read-back later finds
                // K-1's instrument row with serial SN-100, which comes from FakePlugin.Data.
                Assert.True(storer.StoreInstrumentData(plugin.Data));
                Assert.Equal(ThreeStateStatus.Success, storer.StoreAppliance(Samples.Appliance("K-1", "Hall", "Kitchen", "U-1"), false));
                Assert.Equal(ThreeStateStatus.Success, storer.StoreAppliance(Samples.Appliance("K-2", "Hall", "Office", "U-2"), false));
                // The same tag and unique code stored again with false gives Skip and adds no row.
                // With true on the next line it is stored anyway, so K-1 ends up in the table
                // twice.
                Assert.Equal(ThreeStateStatus.Skip, storer.StoreAppliance(Samples.Appliance("K-1", "Hall", "Kitchen", "U-1"), false));
                Assert.Equal(ThreeStateStatus.Success, storer.StoreAppliance(Samples.Appliance("K-1", "Hall", "Kitchen", "U-1"), true));
                // given premises win over the appliance's own building and room
                storer.Premises = ds.Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().First(r => r.ApplianceTag == "K-2").PremisesRow;
                // K-3 names Annex and Store, yet the read-back expects it under K-2's premises,
                // Office, because Premises is set.
                Assert.Equal(ThreeStateStatus.Success, storer.StoreAppliance(Samples.Appliance("K-3", "Annex", "Store", "U-3"), false));

                BrowserDataSet read = Filled();
                // Four rows: K-1 twice (once skipped, then forced), K-2 and K-3. All of them sit
                // in one project, whose name starts with Res.NewProject.
                Assert.Equal(4, read.Appliances.Rows.Count);
                Assert.Single(read.Projects.Rows);
                BrowserDataSet.AppliancesRow k1 = read.Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().First(r => r.ApplianceTag == "K-1");
                BrowserDataSet.AppliancesRow k2 = read.Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().First(r => r.ApplianceTag == "K-2");
                Assert.Equal("Kitchen", k1.PremisesRow.Name);
                Assert.Equal("Office", k2.PremisesRow.Name);
                Assert.Equal(k2.PremisesId, read.Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().First(r => r.ApplianceTag == "K-3").PremisesId);
                // Rooms hang under their building through the premises self-relation. Kitchen and
                // Office point to one and the same Hall row, so the second download does not make
                // a second building.
                Assert.Equal("Hall", k1.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name);
                Assert.Equal(k1.PremisesRow.ParentId, k2.PremisesRow.ParentId);
                Assert.StartsWith(Res.NewProject, k1.PremisesRow.ProjectsRow.Name);
                Assert.Equal("Ann", k1.UsersRow.UserName);
                Assert.Equal("SN-100", k1.PATSRow.SerialNumber);
                Assert.Equal((short)Status.Pass, k1.Status);

                // The collection holds both the independent RPE function and RISO from auto test
                // A7. Their order is not fixed, so the names are sorted before comparing.
                TestResult[] results = k1.TestResultCollection.ToArray();
                Assert.Equal(new[] { "RISO", "RPE" }, results.Select(r => r.FunctionName).OrderBy(n => n));
                TestResult rpe = results.Single(r => r.FunctionName == "RPE");
                // Results keep the order Samples added them in, each with its own status: 0.05Ω
                // stored as 1 (Pass) and 0.40Ω as 2 (Fail).
                Assert.Equal(new[] { "0.05Ω", "0.40Ω" }, rpe.Function.TestResultDetailsList.Select(d => d.Result));
                Assert.Equal(new short[] { 1, 2 }, rpe.Function.TestResultDetailsList.Select(d => d.Status));
                // the stored function's status is raised to its worst result
                DataTable functions = new DataTable();
                functions.Columns.Add("Status", typeof(short));
                // The query parameter is given as a name followed by its value after the SQL text.
                DataAccess.Fill(functions, "SELECT Status FROM Functions WHERE FunctionId = @Id", "@Id", rpe.FunctionId);
                // Samples gives RPE Status Pass, but one of its two results failed, so the stored
                // column holds Fail.
                Assert.Equal((short)Status.Fail, functions.Rows[0]["Status"]);

                // A function built by hand, outside any auto test, is appended to the first K-1
                // row through a new storer over the read-back set.
                Function zloop = new Function("ZLoop") { Status = Status.Pass };
                LimitResults z = new LimitResults { Name = "Z", Limit1 = "1.44Ω" };
                z.Results.Add("Z", "0.52Ω", Status.Pass);
                zloop.LimitResultsCollection.Add(z);
                Assert.True(new ApplianceDataStorer(read).AppendFunction(zloop, k1.ApplianceId));
                DataTable appended = new DataTable();
                appended.Columns.Add("Name");
                appended.Columns.Add("AutoTestId", typeof(int));
                DataAccess.Fill(appended, "SELECT Name, AutoTestId FROM Functions WHERE ApplianceId = @Id ORDER BY FunctionId", "@Id", k1.ApplianceId);
                Assert.Equal(new object[] { "RISO", "RPE", "ZLoop" }, appended.Rows.Cast<DataRow>().Select(r => r["Name"]).OrderBy(n => n));
                // Ordered by FunctionId, the newest row, ZLoop, comes third. Its AutoTestId is
                // null because it was appended as a plain function.
                Assert.True(appended.Rows[2].IsNull("AutoTestId"));
            }
        }
    }
}
