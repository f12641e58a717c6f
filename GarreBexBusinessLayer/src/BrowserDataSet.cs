using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GarreBex.BusinessLayer.BrowserDataSetTableAdapters;
using GarreBex.BusinessLayer.DataLayerControl;
using NLog;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The browser data: projects, premises (buildings and their locations), appliances with their
    /// properties, and the lists they refer to. Fill loads either the current or the archived
    /// records; Update writes every pending change back.
    /// </summary>
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    public partial class BrowserDataSet : DataSet
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public BrowserDataSet()
        {
            DataSetName = "BrowserDataSet";
            Tables.Add(new ProjectsDataTable());
            Tables.Add(new PremisesDataTable());
            Tables.Add(new AppliancesDataTable());
            Tables.Add(new AppliancePropertiesDataTable());
            Tables.Add(new ActivitiesDataTable());
            Tables.Add(new PATSDataTable());
            Tables.Add(new RepairCodesDataTable());
            Tables.Add(new CustomersDataTable());
            Tables.Add(new ValidatorsDataTable());
            Tables.Add(new UsersDataTable());

            // Ownership (project > premises > location > appliance > property) deletes in
            // cascade; a list entry that appliances still use cannot be deleted.
            relate("FK_Premises_Projects", Projects.ProjectIdColumn, Premises.ProjectIdColumn, Rule.Cascade);
            // A location refers to its building in the same table. Deleting a building deletes its
            // locations, and a new building's id reaches them through the update cascade.
            relate("FK_Premises_Premises1", Premises.PremisesIdColumn, Premises.ParentIdColumn, Rule.Cascade);
            relate("FK_Appliances_Premises", Premises.PremisesIdColumn, Appliances.PremisesIdColumn, Rule.Cascade);
            relate("Appliances_ApplianceProperties", Appliances.ApplianceIdColumn, ApplianceProperties.ApplianceIdColumn, Rule.Cascade);
            relate("FK_RepairCodes_Appliances", RepairCodes.RepairCodeIdColumn, Appliances.RepairCodeIdColumn, Rule.None);
            relate("FK_Appliances_Users", Users.UserIdColumn, Appliances.UserIdColumn, Rule.None);
            relate("FK_Appliances_Activities", Activities.ActivityIdColumn, Appliances.ActivityIdColumn, Rule.None);
            relate("FK_Appliances_PATS", PATS.PATIdColumn, Appliances.PATIdColumn, Rule.None);
            relate("PATS_Appliances_PATId2", PATS.PATIdColumn, Appliances.PATId2Column, Rule.None);
            // Customers and validators are two views of the business subjects, so a project may
            // name a subject that the other view holds: these two relations carry no constraint.
            Relations.Add(new DataRelation("FK_Projects_Validators", Validators.SubjectIdColumn, Projects.ValidatorIdColumn, false));
            Relations.Add(new DataRelation("FK_Projects_Customers", Customers.SubjectIdColumn, Projects.CustomerIdColumn, false));
        }

        private void relate(string name, DataColumn parent, DataColumn child, Rule deleteRule)
        {
            DataRelation relation = new DataRelation(name, parent, child, true);
            Relations.Add(relation);
            // The update rule cascades on every relation. When a new parent row is given its
            // database id on saving, the child rows that still hold the temporary id take the new
            // one. Update relies on this for projects, premises and appliances.
            relation.ChildKeyConstraint.UpdateRule = Rule.Cascade;
            relation.ChildKeyConstraint.DeleteRule = deleteRule;
        }

        /// <summary>
        /// Tables are looked up by name on each access, so these names must match the ones given in
        /// the table constructors.
        /// </summary>
        public ProjectsDataTable Projects => (ProjectsDataTable)Tables["Projects"];
        public PremisesDataTable Premises => (PremisesDataTable)Tables["Premises"];
        public AppliancesDataTable Appliances => (AppliancesDataTable)Tables["Appliances"];
        public AppliancePropertiesDataTable ApplianceProperties => (AppliancePropertiesDataTable)Tables["ApplianceProperties"];
        public ActivitiesDataTable Activities => (ActivitiesDataTable)Tables["Activities"];
        public PATSDataTable PATS => (PATSDataTable)Tables["PATS"];
        public RepairCodesDataTable RepairCodes => (RepairCodesDataTable)Tables["RepairCodes"];
        public CustomersDataTable Customers => (CustomersDataTable)Tables["Customers"];
        public ValidatorsDataTable Validators => (ValidatorsDataTable)Tables["Validators"];
        public UsersDataTable Users => (UsersDataTable)Tables["Users"];

        #region Fill / Update

        /// <summary>
        /// Loads the archived records (archived = true) or the current ones. Premises and projects
        /// are loaded when their own flag matches or when they hold a loaded record, so an
        /// archived appliance still shows under its current building, and the other way round.
        /// </summary>
        public void Fill(bool archived)
        {
            // 1 for the archived view, 0 for the current one; it is compared with Archived in the
            // queries and in removeOtherView.
            int flag = archived ? 1 : 0;
            string archivedAppliances = "COALESCE(Archived, 0) = @Archived";
            // Constraints are off for the load because the tables fill one at a time and the trim
            // removes rows afterwards. The finally block restores the caller's setting, and
            // turning it back on checks every relation at that point.
            bool enforce = EnforceConstraints;
            EnforceConstraints = false;
            try
            {
                Clear();
                TestResultCollectionCache.ClearCache();
                using (SqlConnection connection = DataAccess.OpenConnection())
                {
                    // Projects and premises are read in both states. removeOtherView needs all of
                    // them to keep the buildings and projects that hold loaded appliances of the
                    // other state.
                    ProjectsTA.Adapter.Load(Projects, connection, null);
                    PremisesTA.Adapter.Load(Premises, connection, null);
                    // A null Archived counts as current (0). Only the appliances' own flag decides
                    // which of them are loaded.
                    AppliancesTA.Load(Appliances, connection, "COALESCE(a.Archived, 0) = @Archived", "@Archived", flag);
                    AppliancePropertiesTA.Adapter.Load(ApplianceProperties, connection,
                        "ApplianceId IN (SELECT ApplianceId FROM Appliances WHERE " + archivedAppliances + ")", "@Archived", flag);
                    ActivitiesTA.Adapter.Load(Activities, connection, null);
                    PATSTA.Adapter.Load(PATS, connection, null);
                    RepairCodesTA.Adapter.Load(RepairCodes, connection, null);
                    UsersTA.Adapter.Load(Users, connection, null);
                    // The two loads split the subjects by NameType: the validator type goes into
                    // Validators, and every other type into Customers.
                    BusinessSubjectsTA.Adapter.Load(Customers, connection, "NameType <> @NameType", "@NameType", BusinessSubjectsTA.ValidatorNameType);
                    BusinessSubjectsTA.Adapter.Load(Validators, connection, "NameType = @NameType", "@NameType", BusinessSubjectsTA.ValidatorNameType);
                }
                // Trimming runs before AcceptChanges and while constraints are still off. Removed
                // rows therefore leave no pending deletions, and the cascade can remove their
                // locations without a check against half-loaded tables.
                removeOtherView(flag);
                AcceptChanges();
            }
            finally
            {
                EnforceConstraints = enforce;
            }
        }

        private void removeOtherView(int flag)
        {
            HashSet<int> premisesIds = new HashSet<int>(Appliances.Select(row => row.PremisesId));
            premisesIds.UnionWith(Premises.Where(row => archiveFlag(row, Premises.ArchivedColumn) == flag).Select(row => row.PremisesId));
            // Copied to an array because the walk below adds to the set being enumerated.
            foreach (int id in premisesIds.ToArray())
            {
                // Buildings above a loaded location are loaded too.
                PremisesRow row = Premises.FindByPremisesId(id);
                // Walks up the parents. Add returns false once a parent is already in the set,
                // which ends the walk there, and also ends it on a loop of parents.
                while (row != null && !row.IsParentIdNull() && premisesIds.Add(row.ParentId))
                {
                    row = Premises.FindByPremisesId(row.ParentId);
                }
            }
            // Copied to an array because rows are removed while iterating.
            foreach (PremisesRow row in Premises.Where(row => !premisesIds.Contains(row.PremisesId)).ToArray())
            {
                // Removing a building removes its locations with it.
                if (row.RowState != DataRowState.Detached)
                {
                    Premises.Rows.Remove(row);
                }
            }
            HashSet<int> projectIds = new HashSet<int>(Premises.Select(row => row.ProjectId));
            // A project is kept when it holds a kept premises, whatever its own flag. A project
            // without kept premises stays only when its own flag matches the loaded view.
            foreach (ProjectsRow row in Projects.Where(row => !projectIds.Contains(row.ProjectId)
                                                        && archiveFlag(row, Projects.ArchivedColumn) != flag).ToArray())
            {
                Projects.Rows.Remove(row);
            }
        }

        private static int archiveFlag(DataRow row, DataColumn column)
        {
            // A null flag counts as 0 (current), the same as COALESCE(Archived, 0) in the load
            // queries.
            return row.IsNull(column) ? 0 : Convert.ToInt32(row[column]);
        }

        /// <summary>
        /// Writes every pending change in one transaction: deletions children first, insertions
        /// and updates parents first. New rows get the ids the database assigns (their children
        /// follow through the relations). Returns false, with the changes still pending, when the
        /// database refuses them.
        /// </summary>
        public bool Update()
        {
            // With nothing to write, no connection or transaction is opened.
            if (!HasChanges())
            {
                return true;
            }
            try
            {
                DataAccess.InTransaction((connection, transaction) =>
                {
                    // Deletions run children first so that no database row is left referring to a
                    // deleted one. After them, inserts and updates run parents first so that each
                    // child can refer to a row that already exists.
                    AppliancePropertiesTA.Adapter.WriteDeletes(ApplianceProperties, connection, transaction);
                    AppliancesTA.Adapter.WriteDeletes(Appliances, connection, transaction);
                    // Premises refer to each other, so within the table locations are deleted
                    // before the buildings above them. The insert and update pass below writes
                    // them parents first.
                    PremisesTA.Adapter.DeleteRows(PremisesTA.ChildrenFirst(Premises), connection, transaction);
                    ProjectsTA.Adapter.WriteDeletes(Projects, connection, transaction);
                    UsersTA.Adapter.WriteDeletes(Users, connection, transaction);
                    RepairCodesTA.Adapter.WriteDeletes(RepairCodes, connection, transaction);
                    ActivitiesTA.Adapter.WriteDeletes(Activities, connection, transaction);
                    PATSTA.Adapter.WriteDeletes(PATS, connection, transaction);
                    BusinessSubjectsTA.Adapter.WriteDeletes(Customers, connection, transaction);
                    BusinessSubjectsTA.Adapter.WriteDeletes(Validators, connection, transaction);

                    // Subjects are written before projects, so that the projects' references
                    // already hold database ids when the projects are written.
                    writeSubjects(Customers, Projects.CustomerIdColumn, connection, transaction);
                    writeSubjects(Validators, Projects.ValidatorIdColumn, connection, transaction);
                    UsersTA.Adapter.WriteChanges(Users, connection, transaction);
                    ActivitiesTA.Adapter.WriteChanges(Activities, connection, transaction);
                    RepairCodesTA.Adapter.WriteChanges(RepairCodes, connection, transaction);
                    PATSTA.Adapter.WriteChanges(PATS, connection, transaction);
                    // Projects are written before premises, so a new project's database id reaches
                    // its premises through the cascading update rule before they are written.
                    ProjectsTA.Adapter.WriteChanges(Projects, connection, transaction);
                    PremisesTA.Adapter.WriteRowChanges(PremisesTA.ParentsFirst(Premises), connection, transaction);
                    AppliancesTA.Adapter.WriteChanges(Appliances, connection, transaction);
                    AppliancePropertiesTA.Adapter.WriteChanges(ApplianceProperties, connection, transaction);
                });
                // Pending changes are accepted only after the whole transaction has succeeded. On
                // failure the catch returns false and the rows stay pending.
                AcceptChanges();
                return true;
            }
            catch (Exception ex)
            {
                // Every exception is logged and turned into false, so the caller sees no
                // exception.
                logger.ErrorException("Saving the browser data failed.", ex);
                return false;
            }
        }

        /// <summary>
        /// Writes customers or validators. Their relations to the projects carry no constraint,
        /// so the projects that name a new subject are given its database id here.
        /// </summary>
        private void writeSubjects(DataTable subjects, DataColumn reference, SqlConnection connection, SqlTransaction transaction)
        {
            // The temporary ids must be taken before WriteChanges replaces them with the database
            // ids. ToList runs the query now rather than after the write.
            var added = subjects.Rows.Cast<DataRow>().Where(row => row.RowState == DataRowState.Added)
                                .Select(row => new { Row = row, TemporaryId = row["SubjectId"] }).ToList();
            BusinessSubjectsTA.Adapter.WriteChanges(subjects, connection, transaction);
            foreach (var subject in added)
            {
                // Deleted projects are skipped because their values cannot be read. Equals
                // compares the boxed ids by value, so a project that names no subject (DBNull)
                // never matches.
                foreach (ProjectsRow project in Projects.Where(row => row.RowState != DataRowState.Deleted && subject.TemporaryId.Equals(row[reference])))
                {
                    // Done by hand because these two relations carry no constraint and so get no
                    // update cascade.
                    project[reference] = subject.Row["SubjectId"];
                }
            }
        }

        /// <summary>
        /// Removes measurement data that no appliance record owns any more: functions of deleted
        /// appliances with their parameters, limits and results, and properties of deleted
        /// appliances. Data of existing appliances is never touched, so no appliance inside the
        /// upcoming-retest window of <paramref name="days"/> days, or any other, loses its results.
        /// </summary>
        public void DoDataSetCleanup(int days)
        {
            DataAccess.InTransaction((connection, transaction) =>
            {
                // The order matters: functions go first, then the parameters and limits of removed
                // functions, then the results of removed limits. In another order, the later rows
                // would still find their parent rows and survive until the next run.
                foreach (string sql in new string[] {
                    "DELETE FROM Functions WHERE ApplianceId NOT IN (SELECT ApplianceId FROM Appliances)",
                    "DELETE FROM Parameters WHERE FunctionId NOT IN (SELECT FunctionId FROM Functions)",
                    "DELETE FROM Limits WHERE FunctionId NOT IN (SELECT FunctionId FROM Functions)",
                    "DELETE FROM Results WHERE LimitId NOT IN (SELECT LimitId FROM Limits)",
                    "DELETE FROM ApplianceProperties WHERE ApplianceId NOT IN (SELECT ApplianceId FROM Appliances)" })
                {
                    DataAccess.Execute(connection, transaction, sql);
                }
            });
        }

        #endregion

        /// <summary>
        /// The appliances of a premises and of the locations below it that pass the row filter (a
        /// BindingSource filter on Appliances; empty means all).
        /// </summary>
        public ApplianceRowCollection GetAppliancesInPremises(int premisesId, string rowFilter)
        {
            List<int> ids = new List<int>();
            addPremises(Premises.FindByPremisesId(premisesId), ids);
            return getAppliances(ids, rowFilter);
        }

        public ApplianceRowCollection GetAppliancesInProject(int projectId, string rowFilter)
        {
            List<int> ids = new List<int>();
            // Every premises row, building or location, carries its project id, so this finds all
            // levels without walking the tree. Deleted premises are skipped.
            foreach (PremisesRow premises in Premises.Where(row => row.RowState != DataRowState.Deleted && row.ProjectId == projectId))
            {
                ids.Add(premises.PremisesId);
            }
            return getAppliances(ids, rowFilter);
        }

        private void addPremises(PremisesRow premises, List<int> ids)
        {
            if (premises == null)
            {
                return;
            }
            ids.Add(premises.PremisesId);
            // Recurses through every level of locations below the premises.
            foreach (PremisesRow child in premises.GetPremisesRowsByFK_Premises_Premises1())
            {
                addPremises(child, ids);
            }
        }

        private ApplianceRowCollection getAppliances(List<int> premisesIds, string rowFilter)
        {
            ApplianceRowCollection result = new ApplianceRowCollection();
            // With no premises the IN list would be empty and would not parse, so an empty
            // collection is returned at once. This also covers an unknown premises id.
            if (premisesIds.Count == 0)
            {
                return result;
            }
            string filter = string.Format("PremisesId IN ({0})", string.Join(",", premisesIds));
            if (!string.IsNullOrEmpty(rowFilter))
            {
                // The caller's filter is parenthesised so that an OR in it cannot escape the
                // premises condition. For example, "Status = 2 OR Status = 3" becomes "(Status = 2
                // OR Status = 3) AND PremisesId IN (5,7)".
                filter = string.Format("({0}) AND {1}", rowFilter, filter);
            }
            // CurrentRows leaves out deleted appliances and includes added and modified ones with
            // their current values.
            foreach (DataRowView view in new DataView(Appliances, filter, string.Empty, DataViewRowState.CurrentRows))
            {
                result.Add((AppliancesRow)view.Row);
            }
            return result;
        }

        /// <summary>
        /// The appliance's status becomes the worst status of its results; a status 4 set by hand
        /// is kept unless a result failed (2). The status is written to the database at once and
        /// adds no pending change.
        /// </summary>
        public void UpdateApplianceStatus(AppliancesRow row)
        {
            // The status is 0 when the appliance has no results, otherwise the highest result
            // status; for example, results 1 and 3 give 3.
            short status = 0;
            foreach (TestResult result in row.TestResultCollection)
            {
                status = Math.Max(status, result.Status);
            }
            // A status 4 stays as it is unless the worst result is 2. With results 1 and 3 it
            // stays 4; with results 1 and 2 it becomes 2.
            if (status != 2 && !row.IsStatusNull() && row.Status == 4)
            {
                return;
            }
            // Taken before the assignment, because the assignment makes an unchanged row Modified.
            bool unchanged = row.RowState == DataRowState.Unchanged;
            row.Status = status;
            // A new row has no database record yet; its status is written with its insert on
            // Update.
            if (row.RowState == DataRowState.Added)
            {
                return;
            }
            DataAccess.InTransaction((connection, transaction) => DataAccess.Execute(connection, transaction,
                "UPDATE Appliances SET Status = @Status WHERE ApplianceId = @ApplianceId", "@Status", status, "@ApplianceId", row.ApplianceId));
            // Only a row that had no other pending edit is accepted again. Accepting a modified
            // row would drop its other edits from the next Update.
            if (unchanged)
            {
                row.AcceptChanges();
            }
        }

        #region Tables

        public class ProjectsDataTable : TypedTable<ProjectsRow>
        {
            public ProjectsDataTable() : base("Projects")
            {
                AddKeyColumn("ProjectId");
                AddColumn("Name", typeof(string), false);
                AddColumn("ValidatorId", typeof(int));
                AddColumn("CustomerId", typeof(int));
                AddColumn("Archived", typeof(int), true, 0);
                AddColumn("MarkedForArchiveChange", typeof(bool), true, false);
            }
            public DataColumn ProjectIdColumn => Columns["ProjectId"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn ValidatorIdColumn => Columns["ValidatorId"];
            public DataColumn CustomerIdColumn => Columns["CustomerId"];
            public DataColumn ArchivedColumn => Columns["Archived"];
            public DataColumn MarkedForArchiveChangeColumn => Columns["MarkedForArchiveChange"];
            public ProjectsRow NewProjectsRow() => (ProjectsRow)NewRow();
            public void AddProjectsRow(ProjectsRow row) => Rows.Add(row);
            public void RemoveProjectsRow(ProjectsRow row) => Rows.Remove(row);
            public ProjectsRow FindByProjectId(int projectId) => FindByKey(projectId);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ProjectsRow(builder);

            /// <summary>
            /// The base name, or the base name with the first free number, e.g. "New project 2".
            /// </summary>
            public string CreateNewProjectName(string baseName)
            {
                // Deleted projects do not hold on to their names, and the comparison is
                // case-sensitive.
                return UniqueName(baseName, name => this.Any(row => row.RowState != DataRowState.Deleted && row.Name == name));
            }
        }

        public class PremisesDataTable : TypedTable<PremisesRow>
        {
            public PremisesDataTable() : base("Premises")
            {
                AddKeyColumn("PremisesId");
                AddColumn("Name", typeof(string), false);
                AddColumn("ParentId", typeof(int));
                AddColumn("ProjectId", typeof(int), false);
                AddColumn("NextPremisesId", typeof(int));
                AddColumn("Archived", typeof(int), true, 0);
                AddColumn("MarkedForArchiveChange", typeof(bool), true, false);
            }
            public DataColumn PremisesIdColumn => Columns["PremisesId"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn ParentIdColumn => Columns["ParentId"];
            public DataColumn ProjectIdColumn => Columns["ProjectId"];
            public DataColumn NextPremisesIdColumn => Columns["NextPremisesId"];
            public DataColumn ArchivedColumn => Columns["Archived"];
            public DataColumn MarkedForArchiveChangeColumn => Columns["MarkedForArchiveChange"];
            public PremisesRow NewPremisesRow() => (PremisesRow)NewRow();
            public void AddPremisesRow(PremisesRow row) => Rows.Add(row);
            public void RemovePremisesRow(PremisesRow row) => Rows.Remove(row);
            public PremisesRow FindByPremisesId(int premisesId) => FindByKey(premisesId);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PremisesRow(builder);

            /// <summary>
            /// The building (premises without parent) of that name in the project.
            /// </summary>
            public PremisesRow Find(string name, int projectId)
            {
                return live().FirstOrDefault(row => row.IsParentIdNull() && row.ProjectId == projectId && row.Name == name);
            }

            /// <summary>
            /// The location of that name below the given premises of the project.
            /// </summary>
            public PremisesRow Find(string name, int parentPremisesId, int projectId)
            {
                return live().FirstOrDefault(row => !row.IsParentIdNull() && row.ParentId == parentPremisesId
                                                    && row.ProjectId == projectId && row.Name == name);
            }

            public string CreateNewPremisesName(string baseName, int projectId)
            {
                // Names are unique per project across buildings and locations together, not per
                // level.
                return UniqueName(baseName, name => live().Any(row => row.ProjectId == projectId && row.Name == name));
            }

            /// <summary>
            /// Deleted rows are left out because their field values cannot be read.
            /// </summary>
            private IEnumerable<PremisesRow> live() => this.Where(row => row.RowState != DataRowState.Deleted);
        }

        public class AppliancesDataTable : TypedTable<AppliancesRow>
        {
            public AppliancesDataTable() : base("Appliances")
            {
                AddKeyColumn("ApplianceId");
                AddColumn("ApplianceTag", typeof(string));
                AddColumn("TestDate", typeof(DateTime));
                AddColumn("RetestDate", typeof(DateTime));
                AddColumn("Location", typeof(string));
                AddColumn("UserId", typeof(int));
                AddColumn("Comment", typeof(string));
                AddColumn("ActivityId", typeof(int));
                AddColumn("Status", typeof(short));
                AddColumn("PremisesId", typeof(int), false);
                AddColumn("PATId", typeof(int));
                AddColumn("NextApplianceId", typeof(int));
                AddColumn("Archived", typeof(int), true, 0);
                AddColumn("MarkedForArchiveChange", typeof(bool), true, false);
                AddColumn("RepairCodeId", typeof(int));
                AddColumn("Appliance2Name", typeof(string));
                AddColumn("Appliance2Tag", typeof(string));
                AddColumn("ApplianceName", typeof(string));
                AddColumn("Site", typeof(string));
                AddColumn("PATId2", typeof(int));
                AddColumn("Attachments", typeof(string));
                AddColumn("PremisesName", typeof(string));
                AddColumn("ParentName", typeof(string));
            }
            public DataColumn ApplianceIdColumn => Columns["ApplianceId"];
            public DataColumn ApplianceTagColumn => Columns["ApplianceTag"];
            public DataColumn TestDateColumn => Columns["TestDate"];
            public DataColumn RetestDateColumn => Columns["RetestDate"];
            public DataColumn LocationColumn => Columns["Location"];
            public DataColumn UserIdColumn => Columns["UserId"];
            public DataColumn CommentColumn => Columns["Comment"];
            public DataColumn ActivityIdColumn => Columns["ActivityId"];
            public DataColumn StatusColumn => Columns["Status"];
            public DataColumn PremisesIdColumn => Columns["PremisesId"];
            public DataColumn PATIdColumn => Columns["PATId"];
            public DataColumn NextApplianceIdColumn => Columns["NextApplianceId"];
            public DataColumn ArchivedColumn => Columns["Archived"];
            public DataColumn MarkedForArchiveChangeColumn => Columns["MarkedForArchiveChange"];
            public DataColumn RepairCodeIdColumn => Columns["RepairCodeId"];
            public DataColumn Appliance2NameColumn => Columns["Appliance2Name"];
            public DataColumn Appliance2TagColumn => Columns["Appliance2Tag"];
            public DataColumn ApplianceNameColumn => Columns["ApplianceName"];
            public DataColumn SiteColumn => Columns["Site"];
            public DataColumn PATId2Column => Columns["PATId2"];
            public DataColumn AttachmentsColumn => Columns["Attachments"];
            public DataColumn PremisesNameColumn => Columns["PremisesName"];
            public DataColumn ParentNameColumn => Columns["ParentName"];
            public AppliancesRow NewAppliancesRow() => (AppliancesRow)NewRow();
            public void AddAppliancesRow(AppliancesRow row) => Rows.Add(row);
            public void RemoveAppliancesRow(AppliancesRow row) => Rows.Remove(row);
            public AppliancesRow FindByApplianceId(int applianceId) => FindByKey(applianceId);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new AppliancesRow(builder);

            /// <summary>
            /// True when an appliance with the same "UniqueCode" property as the downloaded one is
            /// already stored. Only instruments that report that property can be checked.
            /// </summary>
            public bool IsDuplicate(GarreBex.InstrumentPlugins.Appliance appliance)
            {
                return global::GarreBex.BusinessLayer.Validators.ApplianceDuplicates.IsDuplicate((BrowserDataSet)DataSet, appliance);
            }
        }

        public class AppliancePropertiesDataTable : TypedTable<AppliancePropertiesRow>
        {
            public AppliancePropertiesDataTable() : base("ApplianceProperties")
            {
                AddKeyColumn("AppliancePropertyId");
                AddColumn("ApplianceId", typeof(int), false);
                AddColumn("Name", typeof(string), false);
                AddColumn("Value", typeof(string));
            }
            public DataColumn AppliancePropertyIdColumn => Columns["AppliancePropertyId"];
            public DataColumn ApplianceIdColumn => Columns["ApplianceId"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn ValueColumn => Columns["Value"];
            public AppliancePropertiesRow NewAppliancePropertiesRow() => (AppliancePropertiesRow)NewRow();
            public void AddAppliancePropertiesRow(AppliancePropertiesRow row) => Rows.Add(row);
            public AppliancePropertiesRow FindByAppliancePropertyId(int id) => FindByKey(id);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new AppliancePropertiesRow(builder);
        }

        public class ActivitiesDataTable : TypedTable<ActivitiesRow>
        {
            public ActivitiesDataTable() : base("Activities")
            {
                AddKeyColumn("ActivityId");
                AddColumn("Name", typeof(string), false);
                AddColumn("UseCount", typeof(int));
            }
            public DataColumn ActivityIdColumn => Columns["ActivityId"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn UseCountColumn => Columns["UseCount"];
            public ActivitiesRow NewActivitiesRow() => (ActivitiesRow)NewRow();
            public void AddActivitiesRow(ActivitiesRow row) => Rows.Add(row);
            public ActivitiesRow FindByActivityId(int id) => FindByKey(id);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ActivitiesRow(builder);
        }

        public class PATSDataTable : TypedTable<PATSRow>
        {
            public PATSDataTable() : base("PATS")
            {
                AddKeyColumn("PATId");
                AddColumn("Name", typeof(string));
                AddColumn("MI", typeof(string));
                AddColumn("SWVersion", typeof(string));
                AddColumn("SerialNumber", typeof(string), false);
                AddColumn("LastCalibration", typeof(DateTime));
                AddColumn("Type", typeof(string));
            }
            public DataColumn PATIdColumn => Columns["PATId"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn MIColumn => Columns["MI"];
            public DataColumn SWVersionColumn => Columns["SWVersion"];
            public DataColumn SerialNumberColumn => Columns["SerialNumber"];
            public DataColumn LastCalibrationColumn => Columns["LastCalibration"];
            public DataColumn TypeColumn => Columns["Type"];
            public PATSRow NewPATSRow() => (PATSRow)NewRow();
            public void AddPATSRow(PATSRow row) => Rows.Add(row);
            public PATSRow FindByPATId(int id) => FindByKey(id);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new PATSRow(builder);

            /// <summary>
            /// The instrument with exactly these data; the calibration date is part of the match.
            /// </summary>
            public PATSRow Find(string mi, string name, string serial, string version, DateTime? lastCalibration, string type)
            {
                return this.FirstOrDefault(row => row.RowState != DataRowState.Deleted && matches(row, mi, name, serial, version, type)
                                                  && Same(row, LastCalibrationColumn, lastCalibration));
            }

            /// <summary>
            /// The same match as above without the calibration date; the first matching instrument
            /// wins.
            /// </summary>
            public PATSRow Find(string mi, string name, string serial, string version, string type)
            {
                return this.FirstOrDefault(row => row.RowState != DataRowState.Deleted && matches(row, mi, name, serial, version, type));
            }

            private bool matches(PATSRow row, string mi, string name, string serial, string version, string type)
            {
                return Same(row, MIColumn, mi) && Same(row, NameColumn, name) && Same(row, SerialNumberColumn, serial)
                    && Same(row, SWVersionColumn, version) && Same(row, TypeColumn, type);
            }

            /// <summary>
            /// The instrument names for the instrument filter: item 0 is empty and stands for all
            /// instruments, then each name once, sorted.
            /// </summary>
            public List<string> PATNames
            {
                get
                {
                    // The empty entry is added before the sorted names, so it is always item 0.
                    List<string> names = new List<string> { string.Empty };
                    names.AddRange(this.Where(row => row.RowState != DataRowState.Deleted && !row.IsNameNull())
                                       .Select(row => row.Name).Distinct().OrderBy(name => name));
                    return names;
                }
            }

            /// <summary>
            /// A filter on Appliances for the appliances measured with instruments of that name;
            /// null for no instrument (all appliances).
            /// </summary>
            public string GetInstrumentFilter(string instrumentName)
            {
                if (string.IsNullOrEmpty(instrumentName))
                {
                    return null;
                }
                List<int> ids = this.Where(row => row.RowState != DataRowState.Deleted && !row.IsNameNull() && row.Name == instrumentName)
                                    .Select(row => row.PATId).ToList();
                // When no instrument has that name, this filter can never be true, so the view is
                // empty. Returning null instead would show all appliances.
                return ids.Count == 0 ? "PATId IS NULL AND PATId IS NOT NULL" : string.Format("PATId IN ({0})", string.Join(",", ids));
            }
        }

        public class RepairCodesDataTable : TypedTable<RepairCodesRow>
        {
            public RepairCodesDataTable() : base("RepairCodes")
            {
                AddKeyColumn("RepairCodeId");
                AddColumn("RepairCode", typeof(string), false);
                AddColumn("Description", typeof(string));
                AddColumn("Price", typeof(double));
            }
            public DataColumn RepairCodeIdColumn => Columns["RepairCodeId"];
            public DataColumn RepairCodeColumn => Columns["RepairCode"];
            public DataColumn DescriptionColumn => Columns["Description"];
            public DataColumn PriceColumn => Columns["Price"];
            public RepairCodesRow NewRepairCodesRow() => (RepairCodesRow)NewRow();
            public void AddRepairCodesRow(RepairCodesRow row) => Rows.Add(row);
            public RepairCodesRow FindByRepairCodeId(int id) => FindByKey(id);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new RepairCodesRow(builder);

            public RepairCodesRow Find(string repairCode)
            {
                return this.FirstOrDefault(row => row.RowState != DataRowState.Deleted && row.RepairCode == repairCode);
            }
        }

        /// <summary>
        /// Business subjects (customers or validators): both tables have the same columns.
        /// </summary>
        public abstract class SubjectsDataTable<TRow> : TypedTable<TRow> where TRow : DataRow
        {
            protected SubjectsDataTable(string tableName) : base(tableName)
            {
                AddKeyColumn("SubjectId");
                AddColumn("NameType", typeof(int), false);
                AddColumn("Name", typeof(string));
                AddColumn("Description", typeof(string));
            }
            public DataColumn SubjectIdColumn => Columns["SubjectId"];
            public DataColumn NameTypeColumn => Columns["NameType"];
            public DataColumn NameColumn => Columns["Name"];
            public DataColumn DescriptionColumn => Columns["Description"];
            public TRow FindBySubjectId(int subjectId) => FindByKey(subjectId);
        }

        public class CustomersDataTable : SubjectsDataTable<CustomersRow>
        {
            public CustomersDataTable() : base("Customers") { }
            public CustomersRow NewCustomersRow() => (CustomersRow)NewRow();
            public void AddCustomersRow(CustomersRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CustomersRow(builder);
        }

        public class ValidatorsDataTable : SubjectsDataTable<ValidatorsRow>
        {
            public ValidatorsDataTable() : base("Validators") { }
            public ValidatorsRow NewValidatorsRow() => (ValidatorsRow)NewRow();
            public void AddValidatorsRow(ValidatorsRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ValidatorsRow(builder);
        }

        public class UsersDataTable : TypedTable<UsersRow>
        {
            public UsersDataTable() : base("Users")
            {
                AddKeyColumn("UserId");
                AddColumn("UserName", typeof(string));
                AddColumn("FirstName", typeof(string));
            }
            public DataColumn UserIdColumn => Columns["UserId"];
            public DataColumn UserNameColumn => Columns["UserName"];
            public DataColumn FirstNameColumn => Columns["FirstName"];
            public UsersRow NewUsersRow() => (UsersRow)NewRow();
            public void AddUsersRow(UsersRow row) => Rows.Add(row);
            public UsersRow FindByUserId(int id) => FindByKey(id);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new UsersRow(builder);

            public UsersRow Find(string userName)
            {
                return this.FirstOrDefault(row => row.RowState != DataRowState.Deleted && Same(row, UserNameColumn, userName));
            }
        }

        /// <summary>
        /// The base name when no existing name takes it, otherwise the base name with the first
        /// free number from 2, e.g. "New building 2".
        /// </summary>
        internal static string UniqueName(string baseName, Func<string, bool> taken)
        {
            string name = baseName;
            // Numbers start at 2, so the bare base name counts as the first. With "New building"
            // and "New building 2" taken, the result is "New building 3".
            for (int i = 2; taken(name); i++)
            {
                name = string.Format("{0} {1}", baseName, i);
            }
            return name;
        }

        #endregion

        #region Rows (the parts the designer files do not hold)

        public partial class AppliancesRow
        {
            private AppliancesDataTable tableAppliances;
            private BindingList<GarreBex.Util.NameValuePair> properties;

            internal AppliancesRow(DataRowBuilder rb) : base(rb)
            {
                tableAppliances = (AppliancesDataTable)Table;
            }

            /// <summary>The room and building names the table view shows, from the appliance's premises.</summary>
            public void SetPremisesNames(PremisesRow premises)
            {
                PremisesName = premises.Name;
                // For a building, which has no parent, ParentName is left as it was rather than
                // cleared.
                if (premises.PremisesRowParentByFK_Premises_Premises1 != null)
                {
                    ParentName = premises.PremisesRowParentByFK_Premises_Premises1.Name;
                }
            }

            public int ApplianceId
            {
                get { return (int)this[tableAppliances.ApplianceIdColumn]; }
                set { this[tableAppliances.ApplianceIdColumn] = value; }
            }

            public string ApplianceTag
            {
                // A null tag reads as an empty string, whereas the users' names read as null.
                get { return IsApplianceTagNull() ? string.Empty : (string)this[tableAppliances.ApplianceTagColumn]; }
                set { this[tableAppliances.ApplianceTagColumn] = value; }
            }
        }

        public class UsersRow : DataRow
        {
            private UsersDataTable tableUsers;

            internal UsersRow(DataRowBuilder rb) : base(rb)
            {
                tableUsers = (UsersDataTable)Table;
            }

            public int UserId
            {
                get { return (int)this[tableUsers.UserIdColumn]; }
                set { this[tableUsers.UserIdColumn] = value; }
            }

            public string UserName
            {
                get { return IsUserNameNull() ? null : (string)this[tableUsers.UserNameColumn]; }
                set { this[tableUsers.UserNameColumn] = value; }
            }

            public string FirstName
            {
                get { return IsFirstNameNull() ? null : (string)this[tableUsers.FirstNameColumn]; }
                set { this[tableUsers.FirstNameColumn] = value; }
            }

            public bool IsUserNameNull() => IsNull(tableUsers.UserNameColumn);
            public bool IsFirstNameNull() => IsNull(tableUsers.FirstNameColumn);

            public AppliancesRow[] GetAppliancesRows()
            {
                // The relation is found by the name the data set constructor gives it, so renaming
                // it there breaks this lookup.
                return (AppliancesRow[])GetChildRows(Table.ChildRelations["FK_Appliances_Users"]);
            }
        }

        #endregion
    }
}
