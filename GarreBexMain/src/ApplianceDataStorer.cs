/*
 * Stores instrument test records into two typed datasets: a browser dataset holding instruments,
 * projects, premises, users, repair codes, appliances and their properties, and a measurements
 * dataset holding autotests, functions, parameters, limits and results. Callers record the
 * instrument and any adapter with StoreInstrumentData and StoreAdapterData, set InstrumentPlugin
 * and optionally Premises, then call StoreAppliance once per appliance. Each StoreAppliance call
 * finds or creates the lookup rows an appliance refers to, adds the appliance row, and then writes
 * its measurements. Instrument, project, premises, user and default-name results are kept in
 * fields and reused by later appliances. The browser dataset is saved before the measurements so
 * that function rows can be pointed at the saved appliance id, and any exception rolls back
 * pending changes in both datasets.
 */
using System;
using System.Data;
using NLog;

using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;

namespace GarreBex.Main {
    public class ApplianceDataStorer {
        private Logger logger = LogManager.GetCurrentClassLogger();

        private BrowserDataSet browserDataSet;
        private MeasurementsDataSet measurementsDataSet;
        /// <summary>
        /// Instrument row from StoreInstrumentData; its PATId goes onto every appliance stored
        /// afterwards.
        /// </summary>
        private BrowserDataSet.PATSRow pat;
        /// <summary>
        /// Adapter row from StoreAdapterData, written as PATId2; it stays set from an earlier call
        /// when a later adapter is null.
        /// </summary>
        private BrowserDataSet.PATSRow pat2;
        private BrowserDataSet.PremisesRow premises;
        private BrowserDataSet.ProjectsRow project;
        /// <summary>
        /// Cached user and premises rows let consecutive appliances with the same user or place
        /// skip a table search.
        /// </summary>
        private BrowserDataSet.UsersRow lastUser;
        private BrowserDataSet.PremisesRow lastPremises;
        private IInstrumentPlugin instrumentPlugin;
        /// <summary>
        /// Computed once per storer, for the first project that needs it, and then reused for every
        /// project.
        /// </summary>
        private string defaultPremisesName;
        /// <summary>
        /// Set only by CancelStoring and never cleared, so once set every later StoreAppliance
        /// returns Failure before touching any data.
        /// </summary>
        private bool cancelPending = false;

        public ApplianceDataStorer(BrowserDataSet browserDataSet) {
            this.browserDataSet = browserDataSet;

            // The measurements dataset belongs to this storer; autotests are filled up front so
            // getAutoTest can match existing rows before adding a new one.
            measurementsDataSet = new MeasurementsDataSet();
            measurementsDataSet.FillAutoTests();
        }

        public bool StoreInstrumentData(InstrumentData instrumentData) {
            // The instrument is matched on its identity fields and added only when no row matches;
            // Update then saves it so appliances can reference it.
            this.pat = (findInstrument(instrumentData) ?? addInstrument(instrumentData));
            return browserDataSet.Update();
        }

        /// <summary>
        /// A null adapter changes nothing and reports success.
        /// </summary>
        public bool StoreAdapterData(InstrumentData adapterData) {
            if (adapterData != null) {
                this.pat2 = (findInstrument(adapterData) ?? addInstrument(adapterData));
                return browserDataSet.Update();
            }
            return true;
        }

        public bool StoreTranslations() {
            return TestLocalization.UpdateTranslations(this.instrumentPlugin);
        }

        /// <summary>
        /// Returns Failure after cancellation, Skip for a duplicate unless storeDuplicates is true,
        /// and otherwise Success or Failure from the measurement save.
        /// </summary>
        public ThreeStateStatus StoreAppliance(Appliance appliance, bool storeDuplicates) {
            if (cancelPending) {
                return ThreeStateStatus.Failure;
            }

            if (!storeDuplicates && browserDataSet.Appliances.IsDuplicate(appliance)) {
                return ThreeStateStatus.Skip;
            }

            this.cancelPending = false;
            // A chosen Premises row decides the project, so the appliance lands in the same
            // project as its premises.
            if (premises != null) {
                this.project = premises.ProjectsRow;
            }
            // A cached project created by a failed store is detached by RejectChanges, since
            // rejecting an added row removes it, so a fresh project is created instead of
            // referencing the discarded one.
            if (project == null || project.RowState == DataRowState.Detached) {
                this.project = addProject();
            }

            BrowserDataSet.AppliancesRow applianceRow = addApplianceRow(project, appliance);
            addAdditionalProperties(appliance, applianceRow);
            bool success = addMeasurementData(appliance, applianceRow);
            // The event fires with 1 of 1 whether the store succeeded or failed, so listeners must
            // check the success flag.
            OnAfterApplianceAdded(1, 1, success);
            return Common.GetThreeStateStatus(success);
        }

        /// <summary>
        /// Adds one function, with no autotest, to an appliance that is already stored; only the
        /// measurements dataset is saved, and any exception is logged and turned into false.
        /// </summary>
        public bool AppendFunction(Function function, int applianceId) {

            bool result = true;
            var functions = new Functions();
            functions.Add(function);
            try {
                addFunctions(functions, applianceId);
                result = measurementsDataSet.Update();
            } catch (Exception ex) {
                logger.ErrorException("Function appending failed.", ex);
                result = false;
            }

            return result;
        }

        public void CancelStoring() {
            this.cancelPending = true;
        }

        /// <summary>
        /// Writes one property row per key, linked through the appliance row's current id.
        /// </summary>
        private void addAdditionalProperties(Appliance appliance, BrowserDataSet.AppliancesRow applianceRow) {
            foreach (string key in appliance.AdditionalProperties.Keys) {
                BrowserDataSet.AppliancePropertiesRow row = browserDataSet.ApplianceProperties.NewAppliancePropertiesRow();
                row.ApplianceId = applianceRow.ApplianceId;
                row.Name = key;
                row.Value = appliance.AdditionalProperties[key];
                browserDataSet.ApplianceProperties.AddAppliancePropertiesRow(row);
            }
        }
        
        /// <summary>
        /// The explicitly chosen Premises row wins; otherwise the building and location are
        /// resolved from the appliance's own text.
        /// </summary>
        private BrowserDataSet.AppliancesRow addApplianceRow(BrowserDataSet.ProjectsRow project, Appliance appliance) {
            BrowserDataSet.PremisesRow building = premises ?? this.getBuilding(appliance, project.ProjectId);
            BrowserDataSet.UsersRow user = this.getUser(appliance.UserName);

            BrowserDataSet.AppliancesRow applianceRow = browserDataSet.Appliances.NewAppliancesRow();

            #region assembling Appliances row
            // Repair code is found or created by its text; an empty code leaves RepairCodeId
            // unset.
            BrowserDataSet.RepairCodesRow repairCodeRow = this.getRepairCode(appliance.RepairCode);
            applianceRow.ApplianceTag = appliance.ApplianceId;
            applianceRow.ApplianceName = appliance.ApplianceName;
            applianceRow.Appliance2Tag = appliance.Appliance2Id;
            applianceRow.Appliance2Name = appliance.Appliance2Name;
            applianceRow.PremisesId = building.PremisesId;
            applianceRow.SetPremisesNames(building);
            applianceRow.Location = appliance.Location;
            applianceRow.Comment = appliance.Comment;
            applianceRow.Status = (short)appliance.Status;
            applianceRow.Site = appliance.Site;

            // Missing dates are left unset on the row rather than given a default.
            if (appliance.RetestDate.HasValue) {
                applianceRow.RetestDate = appliance.RetestDate.Value;
            }
            if (appliance.TestDate.HasValue) {
                applianceRow.TestDate = appliance.TestDate.Value;
            }

            if (user != null) {
                applianceRow.UserId = user.UserId;
            }

            // The stored instrument takes priority; without one, the id is resolved from the
            // plugin name, and with neither, PATId stays unset.
            if (pat != null) {
                applianceRow.PATId = pat.PATId;
            } else if (instrumentPlugin != null) {
                applianceRow.PATId = findPATId();
            }

            if (pat2 != null) {
                applianceRow.PATId2 = pat2.PATId;
            }

            if (repairCodeRow != null) {
                applianceRow.RepairCodeId = repairCodeRow.RepairCodeId;
            }
            applianceRow.Attachments = appliance.Attachments;
            #endregion

            browserDataSet.Appliances.AddAppliancesRow(applianceRow);
            return applianceRow;
        }

        private void OnAfterApplianceAdded(int applianceNumber, int applianceCount,
                                                   bool success) {
            if (ApplianceStored != null) {
                ApplianceStored(this, new DataItemEventArgs(applianceNumber, applianceCount, success));
            }
        }

        public event DataItemEventHandler ApplianceStored;

        #region Instrument related methods

        /// <summary>
        /// LastCalibration takes part in the match only when it is known, so a row with no
        /// calibration date can still be matched.
        /// </summary>
        private BrowserDataSet.PATSRow findInstrument(InstrumentData instrumentData) {
            if (instrumentData.LastCalibration.HasValue) {
                return browserDataSet.PATS.Find(instrumentData.MI, instrumentData.Name, instrumentData.Serial,
                                                       instrumentData.Version, instrumentData.LastCalibration,
                                                       instrumentData.Type);
            } else {
                return browserDataSet.PATS.Find(instrumentData.MI, instrumentData.Name, instrumentData.Serial,
                                                       instrumentData.Version, instrumentData.Type);
            }
        }

        //try to find PAT Instrument in the database, if not found - add it
        private int findPATId() {
            // Collects every instrument row whose Name equals the plugin name; when several match,
            // the last one is used.
            BrowserDataSet.PATSRow[] rows =
                    GarreBex.Util.DataTableHelper.FindAll(browserDataSet.PATS, "Name", instrumentPlugin.Name)
                        as BrowserDataSet.PATSRow[];

            BrowserDataSet.PATSRow found;
            if (rows.Length > 0) //found something, take the last one
            {
                found = rows[rows.Length - 1];
            } else //add a new row to the database
            {
                found = browserDataSet.PATS.NewPATSRow();
                // Known model names are shortened to their prefix, and the type is PAT when the
                // plugin name ends in PAT and MULTI otherwise. AS5130/1 is tested before AS5130
                // because the shorter prefix also matches the longer one: "AS5130/1 PAT" yields
                // Name AS5130/1 and Type PAT. Other names are kept whole and leave Type unset.
                if (instrumentPlugin.Name.StartsWith("Multiservicer XA-EU")) {
                    found.Name = "Multiservicer XA-EU";
                    found.Type = instrumentPlugin.Name.EndsWith("PAT") ? "PAT" : "MULTI";
                } else if (instrumentPlugin.Name.StartsWith("CA6155")) {
                    found.Name = "CA6155";
                    found.Type = instrumentPlugin.Name.EndsWith("PAT") ? "PAT" : "MULTI";
                } else if (instrumentPlugin.Name.StartsWith("AS5130/1")) {
                    found.Name = "AS5130/1";
                    found.Type = instrumentPlugin.Name.EndsWith("PAT") ? "PAT" : "MULTI";
                } else if (instrumentPlugin.Name.StartsWith("AS5130")) {
                    found.Name = "AS5130";
                    found.Type = instrumentPlugin.Name.EndsWith("PAT") ? "PAT" : "MULTI";
                } else {
                    found.Name = instrumentPlugin.Name;
                }
                found.SerialNumber = string.Empty;

                browserDataSet.PATS.AddPATSRow(found);
            }
            //return id
            return found.PATId;
        }

        /// <summary>
        /// Copies the instrument details into a new row and adds it to the table; saving is left to
        /// the caller's Update.
        /// </summary>
        private BrowserDataSet.PATSRow addInstrument(InstrumentData instrumentData) {
            BrowserDataSet.PATSRow instrumentRow = browserDataSet.PATS.NewPATSRow();

            instrumentRow.MI = instrumentData.MI;
            instrumentRow.Name = instrumentData.Name;
            instrumentRow.SerialNumber = instrumentData.Serial;
            instrumentRow.SWVersion = instrumentData.Version;
            instrumentRow.Type = instrumentData.Type;
            if (instrumentData.LastCalibration.HasValue) {
                instrumentRow.LastCalibration = instrumentData.LastCalibration.Value;
            }

            browserDataSet.PATS.AddPATSRow(instrumentRow);

            return instrumentRow;
        }

        #endregion

        /// <summary>
        /// The getter throws when no plugin is set, but this class reads the field directly, so the
        /// check applies only to outside callers.
        /// </summary>
        public IInstrumentPlugin InstrumentPlugin {
            get {
                if (instrumentPlugin == null) {
                    throw new ArgumentNullException("Instrument plugin is null.");
                }
                return instrumentPlugin;
            }
            set { instrumentPlugin = value; }
        }

        #region Project/Premises related methods

        /// <summary>
        /// The new project gets a name built from the NewProject resource by CreateNewProjectName.
        /// </summary>
        private BrowserDataSet.ProjectsRow addProject() {
            string projectName = browserDataSet.Projects.CreateNewProjectName(Res.NewProject);

            BrowserDataSet.ProjectsRow projectRow = browserDataSet.Projects.NewProjectsRow();
            projectRow.Name = projectName;
            browserDataSet.Projects.AddProjectsRow(projectRow);

            return projectRow;
        }
        /// <summary>
        /// An empty building name falls back to the default premises name. The cached premises row
        /// is returned when it is still attached, belongs to the same project and matches: by name
        /// when there is no location, or by location name and parent building name when there is
        /// one. Otherwise the building is found or created, and if a location is given and
        /// ShowLocation is set, a child location is found or created under it. For example,
        /// Building "A" with Location "Room 1" creates A and then Room 1 under it, and the next
        /// identical appliance gets Room 1 straight from the cache.
        /// </summary>
        private BrowserDataSet.PremisesRow getBuilding(Appliance appliance, int projectId) {
            string buildingName = appliance.Building;
            if (string.IsNullOrEmpty(appliance.Building)) {
                buildingName = getDefaultPremisesName(projectId);
            }

            if (lastPremises != null && lastPremises.RowState != DataRowState.Detached
             && lastPremises.ProjectId == projectId) {
                if (string.IsNullOrEmpty(appliance.Location)) {
                    if (lastPremises.Name.Equals(buildingName)) {
                        return lastPremises;
                    }
                } else {
                    if (lastPremises.Name.Equals(appliance.Location)
                     && lastPremises.PremisesRowParentByFK_Premises_Premises1.Name.Equals(buildingName)) {
                        return lastPremises;
                    }
                }
            }

            this.lastPremises = browserDataSet.Premises.Find(buildingName, projectId)
                             ?? createBuilding(null, buildingName, projectId);

            if (!string.IsNullOrEmpty(appliance.Location) && appliance.ShowLocation) {
                this.lastPremises = browserDataSet.Premises.Find(appliance.Location, lastPremises.PremisesId, projectId)
                                 ?? createBuilding(lastPremises, appliance.Location, projectId);
            }

            return lastPremises;
        }

        private string getDefaultPremisesName(int projectId) {
            if (string.IsNullOrEmpty(defaultPremisesName)) {
                this.defaultPremisesName = browserDataSet.Premises.CreateNewPremisesName(Res.NewBuilding, projectId);
            }
            return defaultPremisesName;
        }
        /// <summary>
        /// A null parent makes a top-level building; otherwise the new row is a location under the
        /// parent.
        /// </summary>
        private BrowserDataSet.PremisesRow createBuilding(BrowserDataSet.PremisesRow parentPremises,
                                                                 string buildingName,
                                                                 int projectId) {
            BrowserDataSet.PremisesRow premisesRow = browserDataSet.Premises.NewPremisesRow();
            premisesRow.Name = buildingName;
            premisesRow.ProjectId = projectId;
            if (parentPremises != null) {
                premisesRow.ParentId = parentPremises.PremisesId;
            }

            browserDataSet.Premises.AddPremisesRow(premisesRow);
            return premisesRow;
        }

        /// <summary>
        /// When set, every following appliance is stored in this premises and its project, and
        /// getBuilding is skipped.
        /// </summary>
        public BrowserDataSet.PremisesRow Premises {
            get { return premises; }
            set { premises = value; }
        }

        #endregion

        #region User methods

        /// <summary>
        /// An empty user name returns null, so the appliance gets no UserId.
        /// </summary>
        private BrowserDataSet.UsersRow getUser(string userName) {
            if (string.IsNullOrEmpty(userName)) {
                return null;
            }

            if (lastUser != null && lastUser.UserName != null && lastUser.Equals(userName)) {
                return lastUser;
            }

            // Looked up by user name and created when absent; the result is cached for the next
            // appliance.
            this.lastUser = browserDataSet.Users.Find(userName) ?? createUser(userName);
            return lastUser;
        }

        /// <summary>
        /// The login name also becomes the first name, since nothing else about the user is known
        /// here.
        /// </summary>
        private BrowserDataSet.UsersRow createUser(string userName) {
            BrowserDataSet.UsersRow userRow = browserDataSet.Users.NewUsersRow();
            userRow.FirstName = userName;
            userRow.UserName = userName;

            browserDataSet.Users.AddUsersRow(userRow);

            return userRow;
        }

        #endregion

        #region Repair code methods

        /// <summary>
        /// An empty code returns null; any other code is found or added to the table.
        /// </summary>
        private BrowserDataSet.RepairCodesRow getRepairCode(string repairCode) {
            if (string.IsNullOrEmpty(repairCode)) {
                return null;
            }

            return browserDataSet.RepairCodes.Find(repairCode) ?? createRepairCode(repairCode);
        }

        private BrowserDataSet.RepairCodesRow createRepairCode(string repairCode) {
            BrowserDataSet.RepairCodesRow repaireCodeRow = browserDataSet.RepairCodes.NewRepairCodesRow();
            repaireCodeRow.RepairCode = repairCode;

            browserDataSet.RepairCodes.AddRepairCodesRow(repaireCodeRow);

            return repaireCodeRow;
        }

        #endregion

        /// <summary>
        /// Each autotest is stored under an autotest row matched by its code and the plugin name,
        /// so autotests need InstrumentPlugin set. An autotest with no functions still gets a
        /// placeholder function with status NONE so it is recorded. Appliance-level functions are
        /// stored with no autotest. If any step throws, the error is logged, pending changes in
        /// both datasets are rejected and false is returned.
        /// </summary>
        private bool addMeasurementData(Appliance appliance, BrowserDataSet.AppliancesRow applianceRow) {
            bool success = true;

            #region save data to Measurements.mdb
            try {
                #region Add autotest functions 
                foreach (AutoTest autoTest in appliance.AutoTests) {
                    MeasurementsDataSet.AutoTestsRow autoTestRow = getAutoTest(autoTest.Code, instrumentPlugin.Name);
                    if (autoTest.Functions != null && autoTest.Functions.Count != 0) {
                        addFunctions(autoTest.Functions, applianceRow.ApplianceId, autoTestRow.AutoTestId);
                    } else {
                        addFunction(BusinessLayer.Utility.Constants.PlaceholderFunction, applianceRow.ApplianceId, autoTestRow.AutoTestId, Status.NONE);
                    }
                }
                #endregion

                #region Add independent functions 
                if (appliance.Functions != null && appliance.Functions.Count != 0) {
                    addFunctions(appliance.Functions, applianceRow.ApplianceId);
                }
                #endregion

                //appliance has to be saved first, and then functions and subsequent data
                int tempId = applianceRow.ApplianceId;
                // Success is combined with &=, so a false from this save is reported at the end
                // while the measurement save is still attempted.
                success &= browserDataSet.Update();

                #region update foreign keys index to Appliances

                // The appliance id may change when the browser dataset is saved, so every function
                // row still holding the id read before saving is pointed at the id the row has
                // afterwards.
                foreach (MeasurementsDataSet.FunctionsRow functionRow in measurementsDataSet.Functions.Rows) {
                    if (functionRow.ApplianceId == tempId) {
                        functionRow.ApplianceId = applianceRow.ApplianceId;
                    }
                }
                #endregion

                // Saves functions, parameters, limits and results only after their appliance ids
                // are final.
                success &= measurementsDataSet.Update();
            } catch (Exception ex) {
                logger.ErrorException("Appliance storing failed.", ex);
                browserDataSet.RejectChanges();
                measurementsDataSet.RejectChanges();
                success = false;
            }
            #endregion

            return success;
        }

        /// <summary>
        /// Each function becomes one function row, followed by its parameter rows and its limit and
        /// result rows.
        /// </summary>
        private void addFunctions(Functions functions, int applianceId, int? autoTestId) {
            foreach (Function function in functions) {
                //add the independent function part
                MeasurementsDataSet.FunctionsRow functionsRow = addFunction(function.Name, applianceId, autoTestId, function.Status);

                //parameters and results part
                addParameters(functionsRow.FunctionId, function.Parameters);
                addResults(functionsRow, function.LimitResultsCollection);
            }
        }

        private void addFunctions(Functions functions, int applianceId) {
            addFunctions(functions, applianceId, null);
        }

        /// <summary>
        /// Each limit becomes one limit row, with empty limit values left unset, and each of its
        /// results becomes a result row under it. The function's status is raised to the highest
        /// result status, so a function stored as 1 with a result of 2 ends up as 2. An empty
        /// Quantity is left unset.
        /// </summary>
        private void addResults(MeasurementsDataSet.FunctionsRow functionRow,
                                      LimitResultsCollection limitResultsCollection) {
            if (limitResultsCollection.Count == 0) {
                return;
            }
            foreach (LimitResults limit in limitResultsCollection) {
                var limitsRow = measurementsDataSet.Limits.NewLimitsRow();
                limitsRow.FunctionId = functionRow.FunctionId;
                limitsRow.Name = limit.Name;
                if (!string.IsNullOrEmpty(limit.Limit1)) {
                    limitsRow.Value1 = limit.Limit1;
                }
                if (!string.IsNullOrEmpty(limit.Limit2)) {
                    limitsRow.Value2 = limit.Limit2;
                }
                measurementsDataSet.Limits.AddLimitsRow(limitsRow);

                foreach (Result result in limit.Results) {
                    var resultsRow = measurementsDataSet.Results.NewResultsRow();
                    resultsRow.LimitId = limitsRow.LimitId;
                    resultsRow.Status = (short)result.Status;
                    if (resultsRow.Status > functionRow.Status) {
                        functionRow.Status = resultsRow.Status;
                    }
                    if (result.Value != null) {
                        resultsRow.Value = result.Value;
                    }
                    if (result.Quantity != null && !result.Quantity.Equals("")) {
                        resultsRow.Quantity = result.Quantity;
                    }
                    measurementsDataSet.Results.AddResultsRow(resultsRow);
                }
            }
        }

        /// <summary>
        /// One parameter row per parameter; a null value leaves the column unset.
        /// </summary>
        private void addParameters(int functionId, Parameters parameters) {
            foreach (Parameter parameter in parameters) {
                var parametersRow = measurementsDataSet.Parameters.NewParametersRow();
                parametersRow.FunctionId = functionId;
                parametersRow.Name = parameter.Name;
                if (parameter.Value != null) {
                    parametersRow.Value = parameter.Value;
                }
                measurementsDataSet.Parameters.AddParametersRow(parametersRow);
            }
        }

        /// <summary>
        /// AutoTestId is left unset for functions that belong to no autotest.
        /// </summary>
        private MeasurementsDataSet.FunctionsRow addFunction(string functionName, int applianceId, int? autoTestId, Status status) {
            var functionsRow = this.measurementsDataSet.Functions.NewFunctionsRow();
            functionsRow.Name = functionName;
            functionsRow.ApplianceId = applianceId;
            functionsRow.Status = (short)status;
            if (autoTestId.HasValue) {
                functionsRow.AutoTestId = autoTestId.Value;
            }
            this.measurementsDataSet.Functions.AddFunctionsRow(functionsRow);
            return functionsRow;
        }

        /// <summary>
        /// The match uses the plugin name, the same name that the only caller passes in. A new
        /// autotest row gets the NewTest resource as its display name.
        /// </summary>
        private MeasurementsDataSet.AutoTestsRow getAutoTest(string autoTestCode, string instrumentName) {
            MeasurementsDataSet.AutoTestsRow autoTestRow
                    = this.measurementsDataSet.AutoTests.Find(autoTestCode, this.instrumentPlugin.Name);
            if (autoTestRow == null) {
                autoTestRow = this.measurementsDataSet.AutoTests.NewAutoTestsRow();
                autoTestRow.TestCode = autoTestCode;
                autoTestRow.InstrumentName = instrumentName;
                autoTestRow.Name = Res.NewTest;

                this.measurementsDataSet.AutoTests.AddAutoTestsRow(autoTestRow);
            }
            return autoTestRow;
        }
    }
}
