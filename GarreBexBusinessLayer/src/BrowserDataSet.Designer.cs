#pragma warning disable 1591

namespace GarreBex.BusinessLayer {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class BrowserDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class AppliancesRow : global::System.Data.DataRow {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime TestDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAppliances.TestDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TestDate\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.TestDateColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime RetestDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableAppliances.RetestDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RetestDate\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.RetestDateColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Location {
                get {
                    try {
                        return ((string)(this[this.tableAppliances.LocationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Location\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.LocationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableAppliances.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.UserIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Comment {
                get {
                    try {
                        return ((string)(this[this.tableAppliances.CommentColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Comment\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.CommentColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ActivityId {
                get {
                    try {
                        return ((int)(this[this.tableAppliances.ActivityIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ActivityId\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.ActivityIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short Status {
                get {
                    try {
                        return ((short)(this[this.tableAppliances.StatusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Status\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.StatusColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PremisesId {
                get {
                    return ((int)(this[this.tableAppliances.PremisesIdColumn]));
                }
                set {
                    this[this.tableAppliances.PremisesIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PATId {
                get {
                    try {
                        return ((int)(this[this.tableAppliances.PATIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATId\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.PATIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NextApplianceId {
                get {
                    try {
                        return ((int)(this[this.tableAppliances.NextApplianceIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NextApplianceId\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.NextApplianceIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int Archived {
                get {
                    try {
                        return ((int)(this[this.tableAppliances.ArchivedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Archived\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.ArchivedColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool MarkedForArchiveChange {
                get {
                    try {
                        return ((bool)(this[this.tableAppliances.MarkedForArchiveChangeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MarkedForArchiveChange\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.MarkedForArchiveChangeColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RepairCodeId {
                get {
                    try {
                        return ((int)(this[this.tableAppliances.RepairCodeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RepairCodeId\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.RepairCodeIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Appliance2Name {
                get {
                    if (this.IsAppliance2NameNull()) {
                        return string.Empty;
                    }
                    return ((string)(this[this.tableAppliances.Appliance2NameColumn]));
                }
                set {
                    this[this.tableAppliances.Appliance2NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Appliance2Tag {
                get {
                    if (this.IsAppliance2TagNull()) {
                        return string.Empty;
                    }
                    return ((string)(this[this.tableAppliances.Appliance2TagColumn]));
                }
                set {
                    this[this.tableAppliances.Appliance2TagColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ApplianceName {
                get {
                    if (this.IsApplianceNameNull()) {
                        return string.Empty;
                    }
                    return ((string)(this[this.tableAppliances.ApplianceNameColumn]));
                }
                set {
                    this[this.tableAppliances.ApplianceNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Site {
                get {
                    try {
                        return ((string)(this[this.tableAppliances.SiteColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Site\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.SiteColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PATId2 {
                get {
                    try {
                        return ((int)(this[this.tableAppliances.PATId2Column]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PATId2\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.PATId2Column] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Attachments {
                get {
                    if (this.IsAttachmentsNull()) {
                        return string.Empty;
                    }
                    return ((string)(this[this.tableAppliances.AttachmentsColumn]));
                }
                set {
                    this[this.tableAppliances.AttachmentsColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string PremisesName {
                get {
                    try {
                        return ((string)(this[this.tableAppliances.PremisesNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PremisesName\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.PremisesNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ParentName {
                get {
                    try {
                        return ((string)(this[this.tableAppliances.ParentNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentName\' in table \'Appliances\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAppliances.ParentNameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PremisesRow PremisesRow {
                get {
                    return ((PremisesRow)(this.GetParentRow(this.Table.ParentRelations["FK_Appliances_Premises"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Appliances_Premises"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RepairCodesRow RepairCodesRow {
                get {
                    return ((RepairCodesRow)(this.GetParentRow(this.Table.ParentRelations["FK_RepairCodes_Appliances"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_RepairCodes_Appliances"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public UsersRow UsersRow {
                get {
                    return ((UsersRow)(this.GetParentRow(this.Table.ParentRelations["FK_Appliances_Users"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Appliances_Users"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ActivitiesRow ActivitiesRow {
                get {
                    return ((ActivitiesRow)(this.GetParentRow(this.Table.ParentRelations["FK_Appliances_Activities"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Appliances_Activities"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PATSRow PATSRow {
                get {
                    return ((PATSRow)(this.GetParentRow(this.Table.ParentRelations["FK_Appliances_PATS"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_Appliances_PATS"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public PATSRow PATSRowByPATS_Appliances_PATId2 {
                get {
                    return ((PATSRow)(this.GetParentRow(this.Table.ParentRelations["PATS_Appliances_PATId2"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["PATS_Appliances_PATId2"]);
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsApplianceTagNull() {
                return this.IsNull(this.tableAppliances.ApplianceTagColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetApplianceTagNull() {
                this[this.tableAppliances.ApplianceTagColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTestDateNull() {
                return this.IsNull(this.tableAppliances.TestDateColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTestDateNull() {
                this[this.tableAppliances.TestDateColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRetestDateNull() {
                return this.IsNull(this.tableAppliances.RetestDateColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRetestDateNull() {
                this[this.tableAppliances.RetestDateColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLocationNull() {
                return this.IsNull(this.tableAppliances.LocationColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLocationNull() {
                this[this.tableAppliances.LocationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsUserIdNull() {
                return this.IsNull(this.tableAppliances.UserIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetUserIdNull() {
                this[this.tableAppliances.UserIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCommentNull() {
                return this.IsNull(this.tableAppliances.CommentColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCommentNull() {
                this[this.tableAppliances.CommentColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsActivityIdNull() {
                return this.IsNull(this.tableAppliances.ActivityIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetActivityIdNull() {
                this[this.tableAppliances.ActivityIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStatusNull() {
                return this.IsNull(this.tableAppliances.StatusColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStatusNull() {
                this[this.tableAppliances.StatusColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATIdNull() {
                return this.IsNull(this.tableAppliances.PATIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATIdNull() {
                this[this.tableAppliances.PATIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsNextApplianceIdNull() {
                return this.IsNull(this.tableAppliances.NextApplianceIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetNextApplianceIdNull() {
                this[this.tableAppliances.NextApplianceIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsArchivedNull() {
                return this.IsNull(this.tableAppliances.ArchivedColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetArchivedNull() {
                this[this.tableAppliances.ArchivedColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMarkedForArchiveChangeNull() {
                return this.IsNull(this.tableAppliances.MarkedForArchiveChangeColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMarkedForArchiveChangeNull() {
                this[this.tableAppliances.MarkedForArchiveChangeColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRepairCodeIdNull() {
                return this.IsNull(this.tableAppliances.RepairCodeIdColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRepairCodeIdNull() {
                this[this.tableAppliances.RepairCodeIdColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAppliance2NameNull() {
                return this.IsNull(this.tableAppliances.Appliance2NameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAppliance2NameNull() {
                this[this.tableAppliances.Appliance2NameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAppliance2TagNull() {
                return this.IsNull(this.tableAppliances.Appliance2TagColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAppliance2TagNull() {
                this[this.tableAppliances.Appliance2TagColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsApplianceNameNull() {
                return this.IsNull(this.tableAppliances.ApplianceNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetApplianceNameNull() {
                this[this.tableAppliances.ApplianceNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSiteNull() {
                return this.IsNull(this.tableAppliances.SiteColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSiteNull() {
                this[this.tableAppliances.SiteColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPATId2Null() {
                return this.IsNull(this.tableAppliances.PATId2Column);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPATId2Null() {
                this[this.tableAppliances.PATId2Column] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsAttachmentsNull() {
                return this.IsNull(this.tableAppliances.AttachmentsColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetAttachmentsNull() {
                this[this.tableAppliances.AttachmentsColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPremisesNameNull() {
                return this.IsNull(this.tableAppliances.PremisesNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPremisesNameNull() {
                this[this.tableAppliances.PremisesNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsParentNameNull() {
                return this.IsNull(this.tableAppliances.ParentNameColumn);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetParentNameNull() {
                this[this.tableAppliances.ParentNameColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public AppliancePropertiesRow[] GetAppliancePropertiesRows() {
                if ((this.Table.ChildRelations["Appliances_ApplianceProperties"] == null)) {
                    return new AppliancePropertiesRow[0];
                }
                return ((AppliancePropertiesRow[])(this.GetChildRows(this.Table.ChildRelations["Appliances_ApplianceProperties"])));
            }

            public GarreBex.InstrumentPlugins.Appliance GetAppliance() {
                GarreBex.InstrumentPlugins.Appliance result = this.createAppliance();
                int currentFunctionId = -1;
                int currentLimitId = -1;
                GarreBex.InstrumentPlugins.Function currentFunction = null;
                GarreBex.InstrumentPlugins.LimitResults currentLimitResults = null;
                foreach (TestResultsDataSet.TestResultsRow testResult in this.TestResultCollection.TestResults) {
                    result.AutoTests[0].Code = testResult.TestCode;
                    if (testResult.FunctionName.Equals(Utility.Constants.PlaceholderFunction)) {
                        continue;
                    }
                    if ((currentFunctionId != testResult.FunctionId)) {
                        if ((currentFunction != null)) {
                            result.Functions.Add(currentFunction);
                            if ((currentLimitResults != null)) {
                                currentFunction.LimitResultsCollection.Add(currentLimitResults);
                            }
                        }
                        currentFunction = new GarreBex.InstrumentPlugins.Function(testResult.FunctionName);
                        currentFunction.Status = ((GarreBex.InstrumentPlugins.Status)(testResult.FunctionStatus));
                        if (!testResult.IsLevel1Null()) {
                            currentFunction.Parameters.Add("Level1", testResult.Level1);
                        }
                        if (!testResult.IsLevel2Null()) {
                            currentFunction.Parameters.Add("Level2", testResult.Level2);
                        }
                        currentFunctionId = testResult.FunctionId;
                        currentLimitResults = new GarreBex.InstrumentPlugins.LimitResults();
                        if (!testResult.IsLimitIdNull()) {
                            currentLimitId = testResult.LimitId;
                        }
                    }
                    else if ((currentLimitId != testResult.LimitId)) {
                        if ((currentLimitResults != null)) {
                            currentFunction.LimitResultsCollection.Add(currentLimitResults);
                        }
                        currentLimitResults = new GarreBex.InstrumentPlugins.LimitResults();
                        currentLimitId = testResult.LimitId;
                    }
                    if (!testResult.IsResultNull()) {
                        currentLimitResults.Results.Add(testResult.Result, ((GarreBex.InstrumentPlugins.Status)(testResult.ResultStatus)));
                    }
                }
                if ((currentLimitResults != null)) {
                    currentFunction.LimitResultsCollection.Add(currentLimitResults);
                }
                if ((!(result.Functions.Contains(currentFunction)) 
                            && (currentFunction != null))) {
                    result.Functions.Add(currentFunction);
                }
                return result;
            }

            public void UpdateResults() {
                this.TestResultCollection.UpdateResults();
                (this.Table.DataSet as BrowserDataSet).UpdateApplianceStatus(this);
            }

            public void DeleteFunction(GarreBex.BusinessLayer.FunctionDefinitions.IFunction function) {
                this.TestResultCollection.DeleteFunction(function);
                this.UpdateResults();
            }

            public global::System.Data.DataView FindReferencedPats() {
                if ((this == null)) {
                    return null;
                }
                global::System.Collections.Generic.List<int> patIDs = new global::System.Collections.Generic.List<int>();
                if (!patIDs.Contains(this.PATId)) {
                    patIDs.Add(this.PATId);
                }
                if (!this.IsPATId2Null()) {
                    foreach (GarreBex.Util.NameValuePair appProperty in this.ApplianceProperties) {
                        if (((appProperty.Name.ToUpper().Equals("A1322") 
                                    || appProperty.Name.ToUpper().Equals("A1422PLUS")) 
                                    && (!string.IsNullOrEmpty(appProperty.Value) 
                                    && !patIDs.Contains(this.PATId2)))) {
                            patIDs.Add(this.PATId2);
                        }
                    }
                }
                string filter = GarreBex.Util.Database.CreateFilter(patIDs, "PatID");
                return new global::System.Data.DataView(((global::System.Data.DataTable)((this.Table.DataSet as BrowserDataSet).PATS)), filter, string.Empty, global::System.Data.DataViewRowState.CurrentRows);
            }

            public TestResultCollection TestResultCollection {
                get {
                    return TestResultCollectionCache.GetCollection(this);
                }
            }

            public global::System.Data.DataView PastAppliances {
                get {
                    if (InstrumentPlugin != null && InstrumentPlugin.ShownApplianceProperties.Contains("ApplianceName")) {
                        this.TestResultCollection.PastAppliances.DefaultView.RowFilter =
                                        string.Format("{0}='{1}'", "ApplianceName", ApplianceName.Replace("'", "''"));
                    }
                    return this.TestResultCollection.PastAppliances.DefaultView;
                }
            }

            public global::System.Collections.Specialized.StringCollection SupportedApplianceProperties {
                get {
                    return SupportedAppliancePropertiesCache.GetSupportedApplianceProperties(this);
                }
            }

            public global::System.Collections.Specialized.StringCollection SupportedAdditionalProperties {
                get {
                    return SupportedAppliancePropertiesCache.GetSupportedAdditionalProperties(this);
                }
            }

            public global::System.ComponentModel.BindingList<GarreBex.Util.NameValuePair> ApplianceProperties {
                get {
                    if (this.properties != null) {
                        return this.properties;
                    }
                    this.properties = new global::System.ComponentModel.BindingList<GarreBex.Util.NameValuePair>();
                    this.properties.ListChanged += properties_ListChanged;
                    foreach (string property in this.SupportedAdditionalProperties ?? new global::System.Collections.Specialized.StringCollection()) {
                        AppliancePropertiesRow row = this.findPropertyRow(property);
                        if (row == null) {
                            row = this.appliancePropertiesTable.NewAppliancePropertiesRow();
                            row.Name = property;
                            row.ApplianceId = this.ApplianceId;
                            this.appliancePropertiesTable.AddAppliancePropertiesRow(row);
                        }
                        this.properties.Add(new GarreBex.Util.NameValuePair(row.Name, row.Name, (!row.IsValueNull() ? row.Value : string.Empty)));
                    }
                    return this.properties;
                }
            }

            public GarreBex.InstrumentPlugins.Interfaces.IInstrumentPlugin InstrumentPlugin {
                get {
                    if ((this.PATSRow == null)) {
                        return null;
                    }
                    return Utility.InstrumentPluginManager.GetPlugin(this.PATSRow.Name);
                }
            }

            public bool IsLicensed {
                get {
                    return GarreBex.BusinessLayer.License.LicenseValidator.IsApplianceLicensed(this);
                }
            }

            public GarreBex.InstrumentPlugins.InstrumentPluginCollection UploadPlugins {
                get {
                    GarreBex.InstrumentPlugins.InstrumentPluginCollection plugins 
                                = new GarreBex.InstrumentPlugins.InstrumentPluginCollection();
                    if ((InstrumentPlugin != null) 
                                && InstrumentPlugin.SupportsDataUpload) {
                        plugins.Add(InstrumentPlugin);
                    }
                    return plugins;
                }
            }

            private AppliancePropertiesRow findPropertyRow(string name) {
                return GarreBex.Util.DataTableHelper.Find(this.appliancePropertiesTable, new string[] {
                            "Name",
                            "ApplianceId"}, new object[] {
                            name,
                            this.ApplianceId}) as AppliancePropertiesRow;
            }

            private AppliancePropertiesDataTable appliancePropertiesTable {
                get {
                    return this.Table.DataSet.Tables["ApplianceProperties"] as AppliancePropertiesDataTable;
                }
            }

            private void properties_ListChanged(object sender, global::System.ComponentModel.ListChangedEventArgs e) {
                if ((e.ListChangedType 
                            == global::System.ComponentModel.ListChangedType.ItemChanged)) {
                    global::System.ComponentModel.BindingList<GarreBex.Util.NameValuePair> properties 
                                    = sender as global::System.ComponentModel.BindingList<GarreBex.Util.NameValuePair>;
                    this.findPropertyRow(properties[e.NewIndex].Name).Value = 
                                    properties[e.NewIndex].Value;
                }
            }

            private GarreBex.InstrumentPlugins.Appliance createAppliance() {
                GarreBex.InstrumentPlugins.Appliance result = new GarreBex.InstrumentPlugins.Appliance();
                result.ApplianceId = this.ApplianceTag;
                if (!this.IsApplianceNameNull()) {
                    result.ApplianceName = this.ApplianceName;
                }
                if (!this.IsAppliance2TagNull()) {
                    result.Appliance2Id = this.Appliance2Tag;
                }
                if (!this.IsAppliance2NameNull()) {
                    result.Appliance2Name = this.Appliance2Name;
                }
                if (!this.IsCommentNull()) {
                    result.Comment = this.Comment;
                }
                if (!this.IsSiteNull()) {
                    result.Site = this.Site;
                }
                // substitute code id with text
                if (!this.IsRepairCodeIdNull()) {
                    result.RepairCode = this.RepairCodesRow.RepairCode;
                }
                if (!this.IsRetestDateNull()) {
                    result.RetestDate = new System.Nullable<System.DateTime>(this.RetestDate);
                }
                if (!this.IsStatusNull()) {
                    result.Status = ((GarreBex.InstrumentPlugins.Status)(this.Status));
                }
                if (!this.IsTestDateNull()) {
                    result.TestDate = new System.Nullable<System.DateTime>(this.TestDate);
                }
                if (!this.IsUserIdNull()) {
                    result.UserName = this.UsersRow.UserName;
                }
                result.AutoTests = new GarreBex.InstrumentPlugins.AutoTests();
                result.AutoTests.Add(((string)(null)));
                foreach (GarreBex.Util.NameValuePair property in this.ApplianceProperties) {
                    result.AdditionalProperties.Add(property.Name, property.Value);
                }
                if ((this.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)) {
                    result.Building = this.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                    result.Location = this.PremisesRow.Name;
                }
                else {
                    result.Building = this.PremisesRow.Name;
                }
                return result;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class PremisesRow : global::System.Data.DataRow {
            private PremisesDataTable tablePremises;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal PremisesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePremises = ((PremisesDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int PremisesId {
                get {
                    return ((int)(this[this.tablePremises.PremisesIdColumn]));
                }
                set {
                    this[this.tablePremises.PremisesIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Name {
                get {
                    return ((string)(this[this.tablePremises.NameColumn]));
                }
                set {
                    this[this.tablePremises.NameColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ParentId {
                get {
                    try {
                        return ((int)(this[this.tablePremises.ParentIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ParentId\' in table \'Premises\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePremises.ParentIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProjectId {
                get {
                    return ((int)(this[this.tablePremises.ProjectIdColumn]));
                }
                set {
                    this[this.tablePremises.ProjectIdColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int NextPremisesId {
                get {
                    try {
                        return ((int)(this[this.tablePremises.NextPremisesIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NextPremisesId\' in table \'Premises\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePremises.NextPremisesIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
