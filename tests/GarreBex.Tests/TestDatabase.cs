using System;
using System.IO;
using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins;
using GarreBex.Main;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarreBex.Tests
{
    /// <summary>
    /// A SQL Server stand-in instance in a temporary folder holding a database made from the
    /// installer's create scripts; the business layer is pointed at it.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "garrebex-app-" + Guid.NewGuid().ToString("N"));

        public TestDatabase()
        {
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(Folder, "instance"));
            CreateDatabase.Program.Make("garrebex");
            TestResultCollectionCache.ClearCache();
            // the plug-ins' properties are kept by the database's instrument ids: a new database starts them anew
            typeof(SupportedAppliancePropertiesCache).TypeInitializer.Invoke(null, null);
            GarreBex.BusinessLayer.Properties.Settings.Default.ConnectionString = @"Data Source=.\GARLEVO;Initial Catalog=garrebex;Integrated Security=True";
        }

        public static BrowserDataSet Filled()
        {
            BrowserDataSet ds = new BrowserDataSet();
            ds.Fill(false);
            return ds;
        }

        /// <summary>Stores downloaded appliances as the download does (instrument first).</summary>
        public static void Store(params Appliance[] appliances)
        {
            FakePlugin plugin = new FakePlugin();
            ApplianceDataStorer storer = new ApplianceDataStorer(Filled()) { InstrumentPlugin = plugin };
            Assert.True(storer.StoreInstrumentData(plugin.Data));
            foreach (Appliance appliance in appliances)
                Assert.Equal(ThreeStateStatus.Success, storer.StoreAppliance(appliance, true));
        }

        /// <summary>A downloaded appliance with one earth-bond function of one result.</summary>
        public static Appliance Appliance(string tag, string room, DateTime testDate, string result, Status status)
        {
            Appliance a = new Appliance
            {
                ApplianceId = tag, ApplianceName = "Kettle " + tag, Building = "Hall", Location = room, UserName = "Ann",
                Status = status, TestDate = testDate, RetestDate = testDate.AddYears(1), Comment = "checked"
            };
            a.AdditionalProperties.Add("UniqueCode", "U-" + tag);
            Function rpe = new Function("RPE") { Status = status };
            LimitResults limit = new LimitResults { Name = "RPE", Limit1 = "0.30Ohm" };
            limit.Results.Add("R", result, status);
            rpe.LimitResultsCollection.Add(limit);
            a.Functions.Add(rpe);
            return a;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", null);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>A plug-in with no port, for storing downloaded appliances.</summary>
    public class FakePlugin : InstrumentPlugin
    {
        public InstrumentData Data = new InstrumentData { Name = "Fake PAT", MI = "MI 3309", Serial = "SN-100", Version = "1.2", Type = "PAT" };

        public FakePlugin() { Name = "Fake PAT"; }

        public override Guid Guid { get { return new Guid("6b1f3d0e-2a7c-4b8e-9d1a-0c5e7f3a9b21"); } }
    }
}
