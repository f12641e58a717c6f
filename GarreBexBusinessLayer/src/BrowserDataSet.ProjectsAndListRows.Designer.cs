#pragma warning disable 1591

namespace GarreBex.BusinessLayer {
    public partial class BrowserDataSet : global::System.Data.DataSet {

        public partial class PremisesRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Archived {
                get {
                    try {
                        return ((int)(this[this.tablePremises.ArchivedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Archived\' in table \'Premises\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePremises.ArchivedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool MarkedForArchiveChange {
                get {
                    try {
                        return ((bool)(this[this.tablePremises.MarkedForArchiveChangeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MarkedForArchiveChange\' in table \'Premises\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePremises.MarkedForArchiveChangeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectsRow ProjectsRow {
                get {
                    return ((ProjectsRow)(this.GetParentRow(this.Table.ParentRelations["FK_Premises_Projects"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Premises_Projects"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PremisesRow PremisesRowParentByFK_Premises_Premises1 {
                get {
                    return ((PremisesRow)(this.GetParentRow(this.Table.ParentRelations["FK_Premises_Premises1"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Premises_Premises1"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentIdNull() {
                return this.IsNull(this.tablePremises.ParentIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetParentIdNull() {
                this[this.tablePremises.ParentIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNextPremisesIdNull() {
                return this.IsNull(this.tablePremises.NextPremisesIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNextPremisesIdNull() {
                this[this.tablePremises.NextPremisesIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsArchivedNull() {
                return this.IsNull(this.tablePremises.ArchivedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetArchivedNull() {
                this[this.tablePremises.ArchivedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMarkedForArchiveChangeNull() {
                return this.IsNull(this.tablePremises.MarkedForArchiveChangeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMarkedForArchiveChangeNull() {
                this[this.tablePremises.MarkedForArchiveChangeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PremisesRow[] GetPremisesRowsByFK_Premises_Premises1() {
                if ((this.Table.ChildRelations["FK_Premises_Premises1"] == null)) {
                    return new PremisesRow[0];
                }
                else {
                    return ((PremisesRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Premises_Premises1"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRow[] GetAppliancesRows() {
                if ((this.Table.ChildRelations["FK_Appliances_Premises"] == null)) {
                    return new AppliancesRow[0];
                }
                else {
                    return ((AppliancesRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Appliances_Premises"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ProjectsRow : global::System.Data.DataRow {

            private ProjectsDataTable tableProjects;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ProjectsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProjects = ((ProjectsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProjectId {
                get {
                    return ((int)(this[this.tableProjects.ProjectIdColumn]));
                }
                set {
                    this[this.tableProjects.ProjectIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableProjects.NameColumn]));
                }
                set {
                    this[this.tableProjects.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ValidatorId {
                get {
                    try {
                        return ((int)(this[this.tableProjects.ValidatorIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ValidatorId\' in table \'Projects\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjects.ValidatorIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableProjects.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'Projects\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjects.CustomerIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Archived {
                get {
                    try {
                        return ((int)(this[this.tableProjects.ArchivedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Archived\' in table \'Projects\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjects.ArchivedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool MarkedForArchiveChange {
                get {
                    try {
                        return ((bool)(this[this.tableProjects.MarkedForArchiveChangeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MarkedForArchiveChange\' in table \'Projects\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableProjects.MarkedForArchiveChangeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ValidatorsRow ValidatorsRow {
                get {
                    return ((ValidatorsRow)(this.GetParentRow(this.Table.ParentRelations["FK_Projects_Validators"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Projects_Validators"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public CustomersRow CustomersRow {
                get {
                    return ((CustomersRow)(this.GetParentRow(this.Table.ParentRelations["FK_Projects_Customers"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Projects_Customers"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValidatorIdNull() {
                return this.IsNull(this.tableProjects.ValidatorIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValidatorIdNull() {
                this[this.tableProjects.ValidatorIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCustomerIdNull() {
                return this.IsNull(this.tableProjects.CustomerIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCustomerIdNull() {
                this[this.tableProjects.CustomerIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsArchivedNull() {
                return this.IsNull(this.tableProjects.ArchivedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetArchivedNull() {
                this[this.tableProjects.ArchivedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMarkedForArchiveChangeNull() {
                return this.IsNull(this.tableProjects.MarkedForArchiveChangeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMarkedForArchiveChangeNull() {
                this[this.tableProjects.MarkedForArchiveChangeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PremisesRow[] GetPremisesRows() {
                if ((this.Table.ChildRelations["FK_Premises_Projects"] == null)) {
                    return new PremisesRow[0];
                }
                else {
                    return ((PremisesRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Premises_Projects"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ActivitiesRow : global::System.Data.DataRow {

            private ActivitiesDataTable tableActivities;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ActivitiesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableActivities = ((ActivitiesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ActivityId {
                get {
                    return ((int)(this[this.tableActivities.ActivityIdColumn]));
                }
                set {
                    this[this.tableActivities.ActivityIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableActivities.NameColumn]));
                }
                set {
                    this[this.tableActivities.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int UseCount {
                get {
                    try {
                        return ((int)(this[this.tableActivities.UseCountColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UseCount\' in table \'Activities\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableActivities.UseCountColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUseCountNull() {
                return this.IsNull(this.tableActivities.UseCountColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUseCountNull() {
                this[this.tableActivities.UseCountColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRow[] GetAppliancesRows() {
                if ((this.Table.ChildRelations["FK_Appliances_Activities"] == null)) {
                    return new AppliancesRow[0];
                }
                else {
                    return ((AppliancesRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Appliances_Activities"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PATSRow : global::System.Data.DataRow {

            private PATSDataTable tablePATS;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PATSRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePATS = ((PATSDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PATId {
                get {
                    return ((int)(this[this.tablePATS.PATIdColumn]));
                }
                set {
                    this[this.tablePATS.PATIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tablePATS.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'PATS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePATS.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string MI {
                get {
                    try {
                        return ((string)(this[this.tablePATS.MIColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MI\' in table \'PATS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePATS.MIColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SWVersion {
                get {
                    try {
                        return ((string)(this[this.tablePATS.SWVersionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SWVersion\' in table \'PATS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePATS.SWVersionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string SerialNumber {
                get {
                    return ((string)(this[this.tablePATS.SerialNumberColumn]));
                }
                set {
                    this[this.tablePATS.SerialNumberColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastCalibration {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tablePATS.LastCalibrationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastCalibration\' in table \'PATS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePATS.LastCalibrationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Type {
                get {
                    try {
                        return ((string)(this[this.tablePATS.TypeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Type\' in table \'PATS\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePATS.TypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tablePATS.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tablePATS.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMINull() {
                return this.IsNull(this.tablePATS.MIColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMINull() {
                this[this.tablePATS.MIColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSWVersionNull() {
                return this.IsNull(this.tablePATS.SWVersionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSWVersionNull() {
                this[this.tablePATS.SWVersionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastCalibrationNull() {
                return this.IsNull(this.tablePATS.LastCalibrationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastCalibrationNull() {
                this[this.tablePATS.LastCalibrationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTypeNull() {
                return this.IsNull(this.tablePATS.TypeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTypeNull() {
                this[this.tablePATS.TypeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRow[] GetAppliancesRows() {
                if ((this.Table.ChildRelations["FK_Appliances_PATS"] == null)) {
                    return new AppliancesRow[0];
                }
                else {
                    return ((AppliancesRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Appliances_PATS"])));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRow[] GetAppliancesRowsByPATS_Appliances_PATId2() {
                if ((this.Table.ChildRelations["PATS_Appliances_PATId2"] == null)) {
                    return new AppliancesRow[0];
                }
                else {
                    return ((AppliancesRow[])(this.GetChildRows(this.Table.ChildRelations["PATS_Appliances_PATId2"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RepairCodesRow : global::System.Data.DataRow {

            private RepairCodesDataTable tableRepairCodes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RepairCodesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRepairCodes = ((RepairCodesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RepairCodeId {
                get {
                    return ((int)(this[this.tableRepairCodes.RepairCodeIdColumn]));
                }
                set {
                    this[this.tableRepairCodes.RepairCodeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string RepairCode {
                get {
                    return ((string)(this[this.tableRepairCodes.RepairCodeColumn]));
                }
                set {
                    this[this.tableRepairCodes.RepairCodeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableRepairCodes.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'RepairCodes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRepairCodes.DescriptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double Price {
                get {
                    try {
                        return ((double)(this[this.tableRepairCodes.PriceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Price\' in table \'RepairCodes\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRepairCodes.PriceColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableRepairCodes.DescriptionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableRepairCodes.DescriptionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriceNull() {
                return this.IsNull(this.tableRepairCodes.PriceColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriceNull() {
                this[this.tableRepairCodes.PriceColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRow[] GetAppliancesRows() {
                if ((this.Table.ChildRelations["FK_RepairCodes_Appliances"] == null)) {
                    return new AppliancesRow[0];
                }
                else {
                    return ((AppliancesRow[])(this.GetChildRows(this.Table.ChildRelations["FK_RepairCodes_Appliances"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AppliancePropertiesRow : global::System.Data.DataRow {

            private AppliancePropertiesDataTable tableApplianceProperties;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AppliancePropertiesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableApplianceProperties = ((AppliancePropertiesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AppliancePropertyId {
                get {
                    return ((int)(this[this.tableApplianceProperties.AppliancePropertyIdColumn]));
                }
                set {
                    this[this.tableApplianceProperties.AppliancePropertyIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ApplianceId {
                get {
                    return ((int)(this[this.tableApplianceProperties.ApplianceIdColumn]));
                }
                set {
                    this[this.tableApplianceProperties.ApplianceIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tableApplianceProperties.NameColumn]));
                }
                set {
                    this[this.tableApplianceProperties.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Value {
                get {
                    try {
                        return ((string)(this[this.tableApplianceProperties.ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Value\' in table \'ApplianceProperties\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableApplianceProperties.ValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRow AppliancesRow {
                get {
                    return ((AppliancesRow)(this.GetParentRow(this.Table.ParentRelations["Appliances_ApplianceProperties"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["Appliances_ApplianceProperties"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValueNull() {
                return this.IsNull(this.tableApplianceProperties.ValueColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValueNull() {
                this[this.tableApplianceProperties.ValueColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class CustomersRow : global::System.Data.DataRow {

            private CustomersDataTable tableCustomers;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal CustomersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableCustomers = ((CustomersDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SubjectId {
                get {
                    return ((int)(this[this.tableCustomers.SubjectIdColumn]));
                }
                set {
                    this[this.tableCustomers.SubjectIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NameType {
                get {
                    return ((int)(this[this.tableCustomers.NameTypeColumn]));
                }
                set {
                    this[this.tableCustomers.NameTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableCustomers.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Customers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCustomers.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableCustomers.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Customers\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableCustomers.DescriptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableCustomers.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableCustomers.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableCustomers.DescriptionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableCustomers.DescriptionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectsRow[] GetProjectsRows() {
                if ((this.Table.ChildRelations["FK_Projects_Customers"] == null)) {
                    return new ProjectsRow[0];
                }
                else {
                    return ((ProjectsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Projects_Customers"])));
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class ValidatorsRow : global::System.Data.DataRow {

            private ValidatorsDataTable tableValidators;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal ValidatorsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableValidators = ((ValidatorsDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SubjectId {
                get {
                    return ((int)(this[this.tableValidators.SubjectIdColumn]));
                }
                set {
                    this[this.tableValidators.SubjectIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NameType {
                get {
                    return ((int)(this[this.tableValidators.NameTypeColumn]));
                }
                set {
                    this[this.tableValidators.NameTypeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    try {
                        return ((string)(this[this.tableValidators.NameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Name\' in table \'Validators\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValidators.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableValidators.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Validators\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableValidators.DescriptionColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNameNull() {
                return this.IsNull(this.tableValidators.NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNameNull() {
                this[this.tableValidators.NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableValidators.DescriptionColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[this.tableValidators.DescriptionColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ProjectsRow[] GetProjectsRows() {
                if ((this.Table.ChildRelations["FK_Projects_Validators"] == null)) {
                    return new ProjectsRow[0];
                }
                else {
                    return ((ProjectsRow[])(this.GetChildRows(this.Table.ChildRelations["FK_Projects_Validators"])));
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class UsersRowChangeEvent : global::System.EventArgs {
        
            private UsersRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UsersRowChangeEvent(UsersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UsersRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class AppliancesRowChangeEvent : global::System.EventArgs {
        
            private AppliancesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRowChangeEvent(AppliancesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancesRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class PremisesRowChangeEvent : global::System.EventArgs {
        
            private PremisesRow eventRow;

            private global::System.Data.DataRowAction eventAction;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PremisesRowChangeEvent(PremisesRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PremisesRow Row {
                get {
                    return this.eventRow;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
