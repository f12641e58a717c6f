/*
 * Test fixtures for the Main tests. TestDatabase gives each test its own temporary folder, makes
 * the named database with CreateDatabase.Program.Make and points the business layer's settings at
 * it. FakePlugin answers every plug-in call from fields a test can fill and records what is sent
 * to it. Samples builds the downloaded appliance that the storer tests store. The database
 * location goes through a process-wide environment variable and a static settings object, so the
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarreBex.Main.Tests
{
    /// <summary>
    /// A SQL Server stand-in instance in a temporary folder; databases are made from the
    /// installer's create scripts, and the business layer is pointed at one of them.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        /// <summary>
        /// A new Guid for each instance keeps the folders of different runs apart. The N format
        /// gives 32 hex digits with no dashes.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "garrebex-main-" + Guid.NewGuid().ToString("N"));

        public TestDatabase(string database)
        {
            // Set before Use runs, so everything Use calls already sees this instance's folder.
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(Folder, "instance"));
            Use(database);
        }

        /// <summary>Makes the database when it is missing and points the business layer at it.</summary>
        public void Use(string database)
        {
            CreateDatabase.Program.Make(database);
            // Cached test result collections are dropped so that rows read from an earlier
            // database are not reused for the new one.
            GarreBex.BusinessLayer.TestResultCollectionCache.ClearCache();
            // Later Fill and DataAccess calls in the tests rely on this connection string.
            // Integrated Security connects as the current process identity.
            Settings.Default.ConnectionString = @"Data Source=.\GARLEVO;Initial Catalog=" + database + ";Integrated Security=True";
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", null);
            // An IOException, such as a file still held open, leaves the folder behind instead of
            // failing the test. Any other exception still surfaces.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>A plug-in with no port: it answers from the data it is given.</summary>
    public class FakePlugin : InstrumentPlugin
    {
        /// <summary>
        /// Appliances, CheckBoxes and List are what the matching Read overrides report, one
        /// OnDataItemRead call per item.
        /// </summary>
        public readonly List<Appliance> Appliances = new List<Appliance>();
        public readonly CheckBoxList CheckBoxes = new CheckBoxList();
        public readonly DataList List = new DataList(DataListType.BuildingNames);
        /// <summary>Everything sent to the instrument: appliances, lists, messages.</summary>
        public readonly List<object> Sent = new List<object>();
        /// <summary>
        /// Returned by ReadInstrumentData and stored directly by StorerTests. Its Serial is what
        /// the stored appliance's instrument row shows.
        /// </summary>
        public InstrumentData Data = new InstrumentData { Name = "Fake PAT", MI = "MI 3309", Serial = "SN-100", Version = "1.2", Type = "PAT" };

        public FakePlugin() { Name = "Fake PAT"; }

        /// <summary>
        /// A fixed Guid gives the plug-in the same identity on every run.
        /// </summary>
        public override Guid Guid { get { return new Guid("0d5a7e0e-7f43-4c55-9d4e-5b0c3b0a1f11"); } }
        public override PluginStatus OpenCommunication() { return PluginStatus.Success; }
        public override PluginStatus CloseCommunication() { return PluginStatus.Success; }
        public override PluginStatus EndCommand() { return PluginStatus.Success; }
        public override PluginStatus IsInstrumentReady() { return PluginStatus.Success; }
        public override PluginStatus ReadInstrumentData(out InstrumentData instrumentData) { instrumentData = Data; return PluginStatus.Success; }
        public override PluginStatus ReadApplianceCount(ref int count) { count = Appliances.Count; return PluginStatus.Success; }
        public override PluginStatus SendMessage(string message) { Sent.Add(message); return PluginStatus.Success; }
        public override PluginStatus SendAppliance(Appliance appliance) { Sent.Add(appliance); return PluginStatus.Success; }
        public override PluginStatus SendDataList(DataList dataList) { Sent.Add(dataList); return PluginStatus.Success; }
        public override PluginStatus ReadDataListCount(DataListType type, ref int count) { count = List.Count; return PluginStatus.Success; }

        /// <summary>
        /// Items reach the caller only through OnDataItemRead, numbered from 1 up to Count with the
        /// total alongside. An empty List raises no event and still returns Success.
        /// </summary>
        public override PluginStatus ReadDataList(DataList dataList)
        {
            for (int i = 0; i < List.Count; i++)
                OnDataItemRead(i + 1, List.Count, List[i], true);
            return PluginStatus.Success;
        }

        public override PluginStatus EndDataListTransfer(DataListType type) { return PluginStatus.Success; }
        public override PluginStatus ReadCheckBoxCount(ref int count) { count = CheckBoxes.Count; return PluginStatus.Success; }

        public override PluginStatus ReadCheckBoxList(CheckBoxList checkBoxList)
        {
            for (int i = 0; i < CheckBoxes.Count; i++)
                OnDataItemRead(i + 1, CheckBoxes.Count, CheckBoxes[i], true);
            return PluginStatus.Success;
        }

        /// <summary>
        /// Same pattern as ReadDataList: each queued appliance is raised as item i + 1 of
        /// Appliances.Count.
        /// </summary>
        public override PluginStatus ReadAppliances(Appliances appliances)
        {
            for (int i = 0; i < Appliances.Count; i++)
                OnDataItemRead(i + 1, Appliances.Count, Appliances[i], true);
            return PluginStatus.Success;
        }
    }

    public static class Samples
    {
        /// <summary>
        /// A downloaded appliance: building and room, user, a unique code, one independent function
        /// (parameter, limit, two results) and one auto test with a function.
        /// </summary>
        public static Appliance Appliance(string tag, string building, string room, string uniqueCode)
        {
            // Fixed test and retest dates make the stored rows compare the same on every run.
            Appliance a = new Appliance
            {
                ApplianceId = tag, ApplianceName = "Kettle " + tag, Building = building, Location = room, UserName = "Ann", Site = "Plant 2",
                Status = Status.Pass, TestDate = new DateTime(2024, 3, 1), RetestDate = new DateTime(2025, 3, 1), Comment = "checked"
            };
            // StorerTests expects Skip when the same tag and this UniqueCode are stored again
            // without forcing.
            a.AdditionalProperties.Add("UniqueCode", uniqueCode);
            // RPE is an independent function on the appliance. Its limit is 0.30Ω, and its two
            // results, one Pass and one Fail, are what raises the stored function to Fail.
            Function rpe = new Function("RPE") { Status = Status.Pass };
            rpe.Parameters.Add("Current", "200mA");
            LimitResults limit = new LimitResults { Name = "RPE", Limit1 = "0.30Ω" };
            limit.Results.Add("R", "0.05Ω", Status.Pass);
            limit.Results.Add("R", "0.40Ω", Status.Fail);
            rpe.LimitResultsCollection.Add(limit);
            a.Functions.Add(rpe);
            // RISO lives under auto test A7, not in a.Functions, yet the stored appliance's result
            // collection still lists it next to RPE.
            AutoTest auto = a.AutoTests.Add("A7");
            Function insulation = new Function("RISO") { Status = Status.Pass };
            LimitResults riso = new LimitResults { Name = "RISO", Limit1 = "1.0MΩ" };
            riso.Results.Add("R", "19.9MΩ", Status.Pass);
            insulation.LimitResultsCollection.Add(riso);
            auto.Functions.Add(insulation);
            return a;
        }
    }
}
