/*
 * Each test builds rows in a typed DataSet, saves them with Update and fills a fresh DataSet, so
 * the assertions check data read back from the database rather than the rows just edited.
 * addAppliance creates the whole chain an appliance needs: a project, a building, a room inside
 * it, the appliance and one property. It links each child to its parent's key before anything is
 * saved. filled returns a set loaded with current data (false) or archived data (true). The class
 * joins the xUnit collection "Database", so its tests do not run in parallel with other tests in
 * that collection.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace GarreBex.BusinessLayer.Tests
{
    /// <summary>
    /// The typed DataSets on a database made from the installer's scripts: browser data filled,
    /// changed, saved and filled again; archive; measurements; data lists; database import.
    /// </summary>
    [Collection("Database")]
    public class DataLayerTests : TestDatabase
    {
        /// <summary>
        /// A project with a building, a location in it and an appliance there with one property,
        /// saved. Returns the saved appliance row.
        /// </summary>
        private static BrowserDataSet.AppliancesRow addAppliance(BrowserDataSet ds, string tag)
        {
            BrowserDataSet.ProjectsRow project = ds.Projects.NewProjectsRow();
            // The name comes from the table, so a name already in use is not handed out again: the
            // first test expects "Hospital 2" once a project named Hospital is stored.
            project.Name = ds.Projects.CreateNewProjectName("New project");
            ds.Projects.AddProjectsRow(project);
            BrowserDataSet.PremisesRow building = ds.Premises.NewPremisesRow();
            building.Name = ds.Premises.CreateNewPremisesName("New building", project.ProjectId);
            building.ProjectId = project.ProjectId;
            ds.Premises.AddPremisesRow(building);
            BrowserDataSet.PremisesRow location = ds.Premises.NewPremisesRow();
            location.Name = "Room 1";
            location.ProjectId = project.ProjectId;
            // ParentId and ProjectId take the keys of rows that are not yet saved. The first test
            // asserts that after Update the appliance, its room and the room's ParentId all hold
            // positive database ids.
            location.ParentId = building.PremisesId;
            ds.Premises.AddPremisesRow(location);
            BrowserDataSet.AppliancesRow appliance = ds.Appliances.NewAppliancesRow();
            appliance.ApplianceTag = tag;
            appliance.ApplianceName = "Kettle";
            appliance.TestDate = new DateTime(2024, 5, 6);
            appliance.PremisesId = location.PremisesId;
            ds.Appliances.AddAppliancesRow(appliance);
            BrowserDataSet.AppliancePropertiesRow property = ds.ApplianceProperties.NewAppliancePropertiesRow();
            // The property is tied to the appliance by its in-memory id. After saving, the first
            // test expects the property to carry the appliance's new id.
            property.ApplianceId = appliance.ApplianceId;
            property.Name = "UniqueCode";
            property.Value = tag + "-code";
            ds.ApplianceProperties.AddAppliancePropertiesRow(property);
            // One Update call saves all five new rows, and the assertion stops the test if it
            // reports failure.
            Assert.True(ds.Update());
            return appliance;
        }

        private static BrowserDataSet filled(bool archived)
        {
            BrowserDataSet ds = new BrowserDataSet();
            // false loads the current data and true loads the archive, as the archive test shows.
            ds.Fill(archived);
            return ds;
        }

        [Fact]
        public void BrowserDataIsSavedWithDatabaseIdsChangedAndFilledAgain()
        {
            BrowserDataSet ds = filled(false);
            BrowserDataSet.AppliancesRow saved = addAppliance(ds, "A1");
            Assert.True(saved.ApplianceId > 0 && saved.PremisesRow.PremisesId > 0 && saved.PremisesRow.ParentId > 0);
            Assert.Equal(saved.ApplianceId, saved.GetAppliancePropertiesRows().Single().ApplianceId);

            // This is a new set filled from the database, so the checks below see stored values,
            // not the rows still held by ds.
            BrowserDataSet again = filled(false);
            BrowserDataSet.AppliancesRow appliance = again.Appliances.FindByApplianceId(saved.ApplianceId);
            // PremisesName and ParentName give the room and its building, and a freshly read row
            // is not marked for an archive change.
            Assert.Equal(new object[] { "A1", "Kettle", "Room 1", "New building", false },
                new object[] { appliance.ApplianceTag, appliance.ApplianceName, appliance.PremisesName, appliance.ParentName, appliance.MarkedForArchiveChange });
            // The second argument is a row filter applied within the project, and here it must
            // select just this appliance.
            Assert.Equal(new[] { appliance }, again.GetAppliancesInProject(appliance.PremisesRow.ProjectId, "ApplianceTag = 'A1'"));

            BrowserDataSet.CustomersRow customer = again.Customers.NewCustomersRow();
            customer.NameType = 1;
            customer.Name = "Clinic";
            again.Customers.AddCustomersRow(customer);
            // The project now points at a customer that is not yet saved, so one Update must store
            // the customer together with the changes to project, room, appliance and property.
            appliance.PremisesRow.ProjectsRow.CustomerId = customer.SubjectId;
            appliance.PremisesRow.ProjectsRow.Name = "Hospital";
            appliance.PremisesRow.Name = "Ward 3";
            appliance.ApplianceName = "Toaster";
            appliance.GetAppliancePropertiesRows()[0].Value = "changed";
            Assert.True(again.Update());

            BrowserDataSet third = filled(false);
            appliance = third.Appliances.FindByApplianceId(saved.ApplianceId);
            Assert.Equal(new[] { "Hospital", "Ward 3", "Toaster", "changed" }, new[] { appliance.PremisesRow.ProjectsRow.Name,
                appliance.PremisesName, appliance.ApplianceName, appliance.GetAppliancePropertiesRows()[0].Value });
            Assert.Equal("Clinic", appliance.PremisesRow.ProjectsRow.CustomersRow.Name);
            // Hospital is now taken, so the next free name gets a 2.
            Assert.Equal("Hospital 2", third.Projects.CreateNewProjectName("Hospital"));
            GarreBex.InstrumentPlugins.Appliance downloaded = new GarreBex.InstrumentPlugins.Appliance();
            downloaded.AdditionalProperties["UniqueCode"] = "changed";
            // IsDuplicate matches a downloaded appliance against stored ones by its UniqueCode
            // property: "changed" is the saved value and "other" is not.
            Assert.True(third.Appliances.IsDuplicate(downloaded));
            downloaded.AdditionalProperties["UniqueCode"] = "other";
            Assert.False(third.Appliances.IsDuplicate(downloaded));
        }

        [Fact]
        public void ArchivedApplianceLeavesTheCurrentDataAndShowsWithItsPremisesInTheArchive()
        {
            BrowserDataSet ds = filled(false);
            BrowserDataSet.AppliancesRow archived = addAppliance(ds, "A1");
            BrowserDataSet.AppliancesRow kept = addAppliance(ds, "A2");
            archived.Archived = 1;
            // The test sets both the Archived value and the MarkedForArchiveChange flag before
            // saving. With both set, the appliance is expected to leave the current data.
            archived.MarkedForArchiveChange = true;
            Assert.True(ds.Update());

            BrowserDataSet current = filled(false);
            Assert.Equal(new[] { kept.ApplianceId }, current.Appliances.Select(row => row.ApplianceId));
            // The two addAppliance calls made two buildings and two rooms, and all four stay in
            // the current data, including the premises of the archived appliance.
            Assert.Equal(4, current.Premises.Count);

            BrowserDataSet archive = filled(true);
            Assert.Equal(new[] { archived.ApplianceId }, archive.Appliances.Select(row => row.ApplianceId));
            // The archive holds only the archived appliance, with its own building, room and
            // project.
            Assert.Equal(new[] { "New building", "Room 1" }, archive.Premises.Select(row => row.Name).OrderBy(name => name));
            Assert.Single(archive.Projects);

            // Deleting the building in the archive deletes its location and the appliance too.
            archive.Premises.Single(row => row.IsParentIdNull()).Delete();
            Assert.True(archive.Update());
            // The archived appliance is gone from the archive, while the current one remains.
            Assert.Empty(filled(true).Appliances);
            Assert.Single(filled(false).Appliances);
            // The cleanup on the current set, run with 30, must leave the current appliance in
            // place.
            current.DoDataSetCleanup(30);
            Assert.Single(filled(false).Appliances);
        }

        [Fact]
        public void StoredMeasurementsAreReadBackAsResultsAndEditsAreWritten()
        {
            // The throwaway browser set only supplies the saved appliance and its id.
            BrowserDataSet.AppliancesRow appliance = addAppliance(filled(false), "A1");
            MeasurementsDataSet measurements = new MeasurementsDataSet();
            // Existing auto tests are loaded first, so the new one is added alongside them.
            measurements.FillAutoTests();
            MeasurementsDataSet.AutoTestsRow autoTest = measurements.AutoTests.NewAutoTestsRow();
            autoTest.TestCode = "T7";
            autoTest.InstrumentName = "PAT";
            autoTest.Name = "New test";
            measurements.AutoTests.AddAutoTestsRow(autoTest);
            MeasurementsDataSet.FunctionsRow function = measurements.Functions.NewFunctionsRow();
            function.Name = "Riso";
            function.ApplianceId = appliance.ApplianceId;
            function.Status = 1;
            // Each child row takes its parent's in-memory id. The assertion after Update checks
            // that the function, parameter and result keys still match their parents once saved.
            function.AutoTestId = autoTest.AutoTestId;
            measurements.Functions.AddFunctionsRow(function);
            MeasurementsDataSet.ParametersRow parameter = measurements.Parameters.NewParametersRow();
            parameter.FunctionId = function.FunctionId;
            parameter.Name = "Level1";
            parameter.Value = "500V";
            measurements.Parameters.AddParametersRow(parameter);
            MeasurementsDataSet.LimitsRow limit = measurements.Limits.NewLimitsRow();
            limit.FunctionId = function.FunctionId;
            limit.Name = "R";
            limit.Value1 = "1.0MOhm";
            measurements.Limits.AddLimitsRow(limit);
            MeasurementsDataSet.ResultsRow result = measurements.Results.NewResultsRow();
            result.LimitId = limit.LimitId;
            result.Status = 1;
            result.Value = "20MOhm";
            measurements.Results.AddResultsRow(result);
            Assert.True(measurements.Update());
            Assert.True(function.FunctionId > 0 && parameter.FunctionId == function.FunctionId && result.LimitId == limit.LimitId);

            // GetResults is expected to flatten the function, auto test, Level1 parameter, limit
            // and result into one row, and the caption expected here equals the function name.
            TestResultsDataSet results = TestResultsDataSet.GetResults(appliance, "en-GB");
            TestResultsDataSet.TestResultsRow row = results.TestResults.Single();
            Assert.Equal(new object[] { "Riso", "Riso", "T7", "500V", "R", "1.0MOhm", "20MOhm", (short)1 },
                new object[] { row.FunctionName, row.FunctionCaption, row.TestCode, row.Level1, row.LimitName, row.Limit, row.Result, row.ResultStatus });

            row.Result = "0.5MOhm";
            row.ResultStatus = 2;
            // Results and parameters are written by separate calls, and FillParameters loads the
            // function's parameters before one of them is edited.
            results.UpdateResults();
            results.FillParameters(row.FunctionId);
            results.FunctionParameters[0].Value = "250V";
            results.UpdateParameters();
            // A fresh read checks that both edits reached the database.
            row = TestResultsDataSet.GetResults(appliance, "en-GB").TestResults.Single();
            Assert.Equal(new object[] { "0.5MOhm", (short)2, "250V" }, new object[] { row.Result, row.ResultStatus, row.Level1 });
        }

        [Fact]
        public void DataListGroupsItemsAndChecksAreSavedAndAGroupOfThatNameIsReused()
        {
            DataListsDataSet lists = DataListsDataSet.Create("CheckBoxes", null);
            // The group is saved at once, since it has a positive id before any Update.
            DataListsDataSet.DataListGroupsRow group = lists.CreateDataListGroup("PAT_123", null);
            Assert.True(group.DataListGroupId > 0);
            DataListsDataSet.DataListItemsRow item = lists.DataListItems.NewDataListItemsRow();
            // Items and checks are linked through their parent rows rather than through ids.
            item.DataListGroupsRow = group;
            item.Name = "2024-05-06 10:00";
            item.Value = "1";
            lists.DataListItems.AddDataListItemsRow(item);
            DataListsDataSet.CheckBoxRow check = lists.CheckBox.NewCheckBoxRow();
            check.DataListItemsRow = item;
            check.FunctionIndex = 3;
            check.FunctionName = "Visual";
            check.Status = 1;
            lists.CheckBox.AddCheckBoxRow(check);
            Assert.True(lists.Update());

            DataListsDataSet again = DataListsDataSet.Create("CheckBoxes", null);
            // Asking again for a group named PAT_123 returns the stored group instead of adding
            // another.
            Assert.Equal(group.DataListGroupId, again.CreateDataListGroup("PAT_123", null).DataListGroupId);
            Assert.Equal(item.Name, again.CheckBox.Single().DataListItemsRow.Name);
            Assert.Equal("Visual", again.CheckBox.Single().FunctionCaption);
            // With only PAT_123 stored in this list, the new name for "Group" is expected to be
            // "Group 1".
            Assert.Equal("Group 1", again.GetNewGroupName("Group"));
            // Groups belong to one list kind, so the Sites list sees none of the CheckBoxes
            // groups.
            Assert.Empty(DataListsDataSet.Create("Sites", null).DataListGroups);
        }

        [Fact]
        public void ImportedDatabaseGetsNewIdsAndReusesKnownListEntries()
        {
            BrowserDataSet.AppliancesRow existing = addAppliance(filled(false), "A1");
            BrowserDataSet ds = filled(false);
            BrowserDataSet.UsersRow user = ds.Users.NewUsersRow();
            user.UserName = "jo";
            ds.Users.AddUsersRow(user);
            // The stored appliance and a user named jo give the import ids and a user name to
            // collide with.
            Assert.True(ds.Update());

            // The room appears before the house that is its parent, and the XML's ids can clash
            // with stored ones. The import therefore has to give new keys and still keep every
            // link, which the assertions below check.
            DatabaseDataSet import = new DatabaseDataSet();
            import.ReadXml(new StringReader(
                "<DatabaseDataSet><Users><UserId>1</UserId><UserName>jo</UserName></Users>"
                + "<Projects><ProjectId>1</ProjectId><Name>Imported</Name></Projects>"
                + "<Premises><PremisesId>2</PremisesId><Name>Room</Name><ParentId>1</ParentId><ProjectId>1</ProjectId></Premises>"
                + "<Premises><PremisesId>1</PremisesId><Name>House</Name><ProjectId>1</ProjectId></Premises>"
                + "<Appliances><ApplianceId>1</ApplianceId><ApplianceTag>B7</ApplianceTag><PremisesId>2</PremisesId><UserId>1</UserId></Appliances>"
                + "<Functions><FunctionId>1</FunctionId><ApplianceId>1</ApplianceId><Name>Riso</Name></Functions>"
                + "<Translations><Name>Riso</Name><Language>en</Language><Caption>Insulation</Caption></Translations></DatabaseDataSet>"));
            Assert.True(import.ImportToDatabase());

            BrowserDataSet after = filled(false);
            BrowserDataSet.AppliancesRow imported = after.Appliances.Single(row => row.ApplianceTag == "B7");
            // The imported appliance gets its own database id instead of reusing the stored one.
            Assert.NotEqual(existing.ApplianceId, imported.ApplianceId);
            Assert.Equal(new[] { "Room", "House", "Imported" }, new[] { imported.PremisesName, imported.ParentName, imported.PremisesRow.ProjectsRow.Name });
            // The imported user jo is matched to the stored user, so no second user is added.
            Assert.Equal(user.UserId, imported.UserId);
            Assert.Single(after.Users);
            // The caption of the culture's neutral language is taken when the culture has none.
            Assert.Equal("Insulation", TestResultsDataSet.GetResults(imported, "en-GB").TestResults.Single().FunctionCaption);
            // A culture without captions in its language takes the English ones (the plug-ins bring only those).
            Assert.Equal("Insulation", TestResultsDataSet.GetResults(imported, "de-DE").TestResults.Single().FunctionCaption);
        }
    }
}
