/*
 * These tests check that fuse and RCD limits come from the lookup tables, and that functions
 * stored for an appliance come back as results with a status and a trend against an older test.
 * storeAppliance saves a project, a building and an appliance with the given test date. It then
 * saves one function per name, value and status triple, each with a single limit named R and one
 * result, all under a shared auto test T1 for PAT. Both trend tests store two appliances a year
 * apart and compare the newer one with the older.
 */
using System;
using System.Linq;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.InstrumentPlugins;
using GarreBex.Util;
using Xunit;

namespace GarreBex.BusinessLayer.Tests
{
    /// <summary>Limits from the function tables, and stored functions read back as results with status and trend.</summary>
    [Collection("Database")]
    public class FunctionResultsTests : TestDatabase
    {
        [Fact]
        public void FuseLimitAndRcdBreakTimeComeFromTheTables()
        {
            FuseFunction fuse = new FuseFunction();
            fuse.FuzeType = FuseType.gG;
            fuse.TimeIndex = Array.IndexOf(fuse.TimeOptions, "0.4s");
            // Options are found by their text, so the test does not depend on their order in the
            // tables.
            fuse.CurrentIndex = Array.IndexOf(fuse.CurrentOptions, "16A");
            Assert.Equal("107.4A", fuse.GetFuseLimit().ToString());

            // 0.12kA is 120 A, above the 107.4 A limit, so it passes, while 100 A is below the
            // limit and fails.
            fuse.IscResult = new StoredValue("0.12kA");
            Assert.Equal((short)Status.PASS, fuse.Status);
            fuse.IscResult = new StoredValue("100A");
            Assert.Equal((short)Status.FAIL, fuse.Status);
            fuse.FuzeType = FuseType.NO;
            // Without a fuse type there is no limit, and the status falls back to NOT_SET.
            Assert.Null(fuse.GetFuseLimit());
            Assert.Equal((short)Status.NOT_SET, fuse.Status);

            // The trip time of a selective type A device at rated current under BS 7671, found as Level4 finds it.
            int block = Array.IndexOf(BreakTimes.Types, "A S") / 3, column = Array.IndexOf(BreakTimes.Multiplicators, "X1");
            // Types is indexed three entries per block, while BS_7671 is read with four entries
            // per block, offset by the multiplicator's position.
            Assert.Equal("130ms<t<500ms", BreakTimes.BS_7671[4 * block + column]);
            // A 25 ms trip time against a limit of more than 300 ms counts as better.
            Assert.Equal(ResultComparison.IsBetter, ResultStatusRules.ResultStatusRules.RCDtRule.CompareResults("25ms", ">300ms"));
        }

        private static BrowserDataSet.AppliancesRow storeAppliance(DateTime testDate, params object[] functions)
        {
            BrowserDataSet ds = new BrowserDataSet();
            ds.Fill(false);
            BrowserDataSet.ProjectsRow project = ds.Projects.NewProjectsRow();
            project.Name = ds.Projects.CreateNewProjectName("P");
            ds.Projects.AddProjectsRow(project);
            BrowserDataSet.PremisesRow building = ds.Premises.NewPremisesRow();
            building.Name = "B";
            building.ProjectId = project.ProjectId;
            ds.Premises.AddPremisesRow(building);
            BrowserDataSet.AppliancesRow appliance = ds.Appliances.NewAppliancesRow();
            appliance.ApplianceTag = "A1";
            appliance.TestDate = testDate;
            appliance.PremisesId = building.PremisesId;
            ds.Appliances.AddAppliancesRow(appliance);
            Assert.True(ds.Update());

            MeasurementsDataSet measurements = new MeasurementsDataSet();
            measurements.FillAutoTests();
            // The auto test is looked up first, so repeated calls in one test share it instead of
            // adding a second T1 for PAT.
            MeasurementsDataSet.AutoTestsRow autoTest = measurements.AutoTests.Find("T1", "PAT");
            if (autoTest == null)
            {
                autoTest = measurements.AutoTests.NewAutoTestsRow();
                autoTest.TestCode = "T1";
                autoTest.InstrumentName = "PAT";
                autoTest.Name = "T1";
                measurements.AutoTests.AddAutoTestsRow(autoTest);
            }
            // functions: name, value, status, ...
            for (int i = 0; i < functions.Length; i += 3)
            {
                MeasurementsDataSet.FunctionsRow function = measurements.Functions.NewFunctionsRow();
                function.Name = (string)functions[i];
                function.ApplianceId = appliance.ApplianceId;
                // Unboxing needs an exact short, which is why callers write (short)1: a plain 1 is
                // a boxed int, and this cast would throw InvalidCastException.
                function.Status = (short)functions[i + 2];
                function.AutoTestId = autoTest.AutoTestId;
                measurements.Functions.AddFunctionsRow(function);
                MeasurementsDataSet.LimitsRow limit = measurements.Limits.NewLimitsRow();
                limit.FunctionId = function.FunctionId;
                limit.Name = "R";
                measurements.Limits.AddLimitsRow(limit);
                MeasurementsDataSet.ResultsRow result = measurements.Results.NewResultsRow();
                result.LimitId = limit.LimitId;
                result.Status = (short)functions[i + 2];
                result.Value = (string)functions[i + 1];
                measurements.Results.AddResultsRow(result);
            }
            Assert.True(measurements.Update());
            return appliance;
        }

        [Fact]
        public void StoredFunctionsAreReadBackAsTestResultsWithStatusAndTrend()
        {
            BrowserDataSet.AppliancesRow older = storeAppliance(new DateTime(2023, 1, 1),
                "Insulation", "20MOhm", (short)1, "EarthBond", "0.30Ohm", (short)1);
            BrowserDataSet.AppliancesRow newer = storeAppliance(new DateTime(2024, 1, 1),
                "Insulation", "5MOhm", (short)1, "EarthBond", "0.90Ohm", (short)2, Utility.Constants.PlaceholderFunction, "", (short)0);

            TestResultCollection results = newer.TestResultCollection;
            Assert.Equal(new[] { "Insulation", "EarthBond" }, results.Select(r => r.FunctionName));
            Assert.Equal(new short[] { 1, 2 }, results.Select(r => r.Status));
            // The insulation function is expected to be read back as the type with exactly this
            // name, spelling included.
            Assert.Equal("SpecialInsualtionFunction", results[0].Function.GetType().Name);

            TestResultCollectionView view = new TestResultCollectionView(newer, new ApplianceRowCollection(new[] { older }));
            // The view lists each function's newer result followed by the older one, so indexes 0
            // and 2 are the newer insulation and earth bond rows.
            Assert.Equal(new[] { "5MOhm", "20MOhm", "0.90Ohm", "0.30Ohm" }, view.Select(r => r.Result1));
            // Insulation: higher is better, so 5 MOhm after 20 MOhm is worse; earth bond: lower is better, 0.90 Ohm after 0.30 Ohm is worse too.
            Assert.Equal(ResultComparison.FirstIsWorse, view[0].Trend);
            Assert.Equal(ResultComparison.IsWorse, view[2].Trend);

            TestResultDetails details = (TestResultDetails)results[1].Function.TestResultDetailsList.Single();
            Assert.Equal("0.90Ohm", details.Result);
            // Changing the status in the details changes the status the result reports.
            details.Status = 1;
            Assert.Equal((short)1, results[1].Status);
        }

        [Fact]
        public void StatusTrendIsWorseWhenTheStatusRisesByMoreThanOne()
        {
            BrowserDataSet.AppliancesRow older = storeAppliance(new DateTime(2023, 1, 1), "VisualTest", "", (short)0);
            BrowserDataSet.AppliancesRow newer = storeAppliance(new DateTime(2024, 1, 1), "VisualTest", "", (short)2);

            TestResultCollectionView view = new TestResultCollectionView(newer, new ApplianceRowCollection(new[] { older }));
            // Fail (2) after not set (0): short.CompareTo gives 2, which is worse, not equal.
            Assert.Equal(ResultComparison.IsWorse, view[0].Trend);
        }

        [Fact]
        public void DeletingAFunctionGivesTheApplianceTheWorstStatusOfTheOthers()
        {
            BrowserDataSet.AppliancesRow appliance = storeAppliance(DateTime.Today, "Insulation", "5MOhm", (short)1, "EarthBond", "0.90Ohm", (short)2);
            // UpdateResults gives the appliance the worst function status, which is the 2 from the
            // earth bond.
            appliance.UpdateResults();
            Assert.Equal((short)2, appliance.Status);
            // Deleting the earth bond function leaves only the insulation's 1, and the fresh Fill
            // shows that this new status is stored.
            appliance.DeleteFunction(appliance.TestResultCollection[1].Function);
            Assert.Equal((short)1, appliance.Status);
            BrowserDataSet stored = new BrowserDataSet();
            stored.Fill(false);
            Assert.Equal((short)1, stored.Appliances.FindByApplianceId(appliance.ApplianceId).Status);
        }
    }
}
