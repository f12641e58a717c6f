#pragma warning disable 1591

namespace GarreBex.Main.Properties {
	using System;

	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "3.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	public class Res {
		public static object InternalSyncObject {
			get {
				if ((_internalSyncObject == null)) {
					System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
				}
				return _internalSyncObject;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if ((_resourceManager == null)) {
					System.Threading.Monitor.Enter(InternalSyncObject);
					try {
						if ((_resourceManager == null)) {
							System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("GarreBex.Main.Properties.Res", typeof(Res).Assembly));
						}
					} finally {
						System.Threading.Monitor.Exit(InternalSyncObject);
					}
				}
				return _resourceManager;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture {
			get {
				return _resourceCulture;
			}
			set {
				_resourceCulture = value;
			}
		}

		public static string Active {
			get {
				return ResourceManager.GetString("Active", _resourceCulture);
			}
		}

		public static string Activity {
			get {
				return ResourceManager.GetString("Activity", _resourceCulture);
			}
		}

		public static string ADAPTER {
			get {
				return ResourceManager.GetString("ADAPTER", _resourceCulture);
			}
		}

		public static string AddResultsManually {
			get {
				return ResourceManager.GetString("AddResultsManually", _resourceCulture);
			}
		}

		public static string All {
			get {
				return ResourceManager.GetString("All", _resourceCulture);
			}
		}

		public static string AllFiles {
			get {
				return ResourceManager.GetString("AllFiles", _resourceCulture);
			}
		}

		public static string Appliance2Id {
			get {
				return ResourceManager.GetString("Appliance2Id", _resourceCulture);
			}
		}

		public static string Appliance2Name {
			get {
				return ResourceManager.GetString("Appliance2Name", _resourceCulture);
			}
		}

		public static string ApplianceCount {
			get {
				return ResourceManager.GetString("ApplianceCount", _resourceCulture);
			}
		}

		public static string ApplianceId {
			get {
				return ResourceManager.GetString("ApplianceId", _resourceCulture);
			}
		}

		public static string ApplianceInfoAdditional {
			get {
				return ResourceManager.GetString("ApplianceInfoAdditional", _resourceCulture);
			}
		}

		public static string ApplianceInfoBasic {
			get {
				return ResourceManager.GetString("ApplianceInfoBasic", _resourceCulture);
			}
		}

		public static string ApplianceName {
			get {
				return ResourceManager.GetString("ApplianceName", _resourceCulture);
			}
		}

		public static string ApplianceStatus {
			get {
				return ResourceManager.GetString("ApplianceStatus", _resourceCulture);
			}
		}

		public static string ApplianceTag {
			get {
				return ResourceManager.GetString("ApplianceTag", _resourceCulture);
			}
		}

		public static string ArchivedData {
			get {
				return ResourceManager.GetString("ArchivedData", _resourceCulture);
			}
		}

		public static string Attachments {
			get {
				return ResourceManager.GetString("Attachments", _resourceCulture);
			}
		}

		public static string Auto {
			get {
				return ResourceManager.GetString("Auto", _resourceCulture);
			}
		}

		public static string AutoTestType {
			get {
				return ResourceManager.GetString("AutoTestType", _resourceCulture);
			}
		}

		public static string Building {
			get {
				return ResourceManager.GetString("Building", _resourceCulture);
			}
		}

		public static string Cancel {
			get {
				return ResourceManager.GetString("Cancel", _resourceCulture);
			}
		}

		public static string CannotDeleteData {
			get {
				return ResourceManager.GetString("CannotDeleteData", _resourceCulture);
			}
		}

		public static string CannotDisplayFunctionDetails {
			get {
				return ResourceManager.GetString("CannotDisplayFunctionDetails", _resourceCulture);
			}
		}

		public static string CannotExport {
			get {
				return ResourceManager.GetString("CannotExport", _resourceCulture);
			}
		}

		public static string CanNotFindInstrument {
			get {
				return ResourceManager.GetString("CanNotFindInstrument", _resourceCulture);
			}
		}

		public static string CannotGetCount {
			get {
				return ResourceManager.GetString("CannotGetCount", _resourceCulture);
			}
		}

		public static string CannotImportData {
			get {
				return ResourceManager.GetString("CannotImportData", _resourceCulture);
			}
		}

		public static string CannotOverwrite {
			get {
				return ResourceManager.GetString("CannotOverwrite", _resourceCulture);
			}
		}

		public static string CannotReadData {
			get {
				return ResourceManager.GetString("CannotReadData", _resourceCulture);
			}
		}

		public static string CannotStoreData {
			get {
				return ResourceManager.GetString("CannotStoreData", _resourceCulture);
			}
		}

		public static string CheckBoxStatusFail {
			get {
				return ResourceManager.GetString("CheckBoxStatusFail", _resourceCulture);
			}
		}

		public static string CheckBoxStatusNone {
			get {
				return ResourceManager.GetString("CheckBoxStatusNone", _resourceCulture);
			}
		}

		public static string CheckBoxStatusPass {
			get {
				return ResourceManager.GetString("CheckBoxStatusPass", _resourceCulture);
			}
		}

		public static string City {
			get {
				return ResourceManager.GetString("City", _resourceCulture);
			}
		}

		public static string Client {
			get {
				return ResourceManager.GetString("Client", _resourceCulture);
			}
		}

		public static string ClientRepresentative {
			get {
				return ResourceManager.GetString("ClientRepresentative", _resourceCulture);
			}
		}

		public static string Close {
			get {
				return ResourceManager.GetString("Close", _resourceCulture);
			}
		}

		public static string ClosingConnection {
			get {
				return ResourceManager.GetString("ClosingConnection", _resourceCulture);
			}
		}

		public static string Columns {
			get {
				return ResourceManager.GetString("Columns", _resourceCulture);
			}
		}

		public static string Comment {
			get {
				return ResourceManager.GetString("Comment", _resourceCulture);
			}
		}

		public static string Company {
			get {
				return ResourceManager.GetString("Company", _resourceCulture);
			}
		}

		public static string ConnectingToDatabase {
			get {
				return ResourceManager.GetString("ConnectingToDatabase", _resourceCulture);
			}
		}

		public static string Contact {
			get {
				return ResourceManager.GetString("Contact", _resourceCulture);
			}
		}

		public static string Continuous {
			get {
				return ResourceManager.GetString("Continuous", _resourceCulture);
			}
		}

		public static string Contractor {
			get {
				return ResourceManager.GetString("Contractor", _resourceCulture);
			}
		}

		public static string CopyOf {
			get {
				return ResourceManager.GetString("CopyOf", _resourceCulture);
			}
		}

		public static string Copyright {
			get {
				return ResourceManager.GetString("Copyright", _resourceCulture);
			}
		}

		public static string Country {
			get {
				return ResourceManager.GetString("Country", _resourceCulture);
			}
		}

		public static string CSV {
			get {
				return ResourceManager.GetString("CSV", _resourceCulture);
			}
		}

		public static string CurrentData {
			get {
				return ResourceManager.GetString("CurrentData", _resourceCulture);
			}
		}

		public static string Customer {
			get {
				return ResourceManager.GetString("Customer", _resourceCulture);
			}
		}

		public static string DataStoringSuccess {
			get {
				return ResourceManager.GetString("DataStoringSuccess", _resourceCulture);
			}
		}

		public static string Date {
			get {
				return ResourceManager.GetString("Date", _resourceCulture);
			}
		}

		public static string DefaultCultureSet {
			get {
				return ResourceManager.GetString("DefaultCultureSet", _resourceCulture);
			}
		}

		public static string DeleteCheckBoxResult {
			get {
				return ResourceManager.GetString("DeleteCheckBoxResult", _resourceCulture);
			}
		}

		public static string DeletingCheckbox {
			get {
				return ResourceManager.GetString("DeletingCheckbox", _resourceCulture);
			}
		}

		public static string DeletingCurrentList {
			get {
				return ResourceManager.GetString("DeletingCurrentList", _resourceCulture);
			}
		}

		public static string Department {
			get {
				return ResourceManager.GetString("Department", _resourceCulture);
			}
		}

		public static string Description {
			get {
				return ResourceManager.GetString("Description", _resourceCulture);
			}
		}

		public static string DetectingInstrument {
			get {
				return ResourceManager.GetString("DetectingInstrument", _resourceCulture);
			}
		}

		public static string Disabled {
			get {
				return ResourceManager.GetString("Disabled", _resourceCulture);
			}
		}

		public static string DonotShowMessageAgain {
			get {
				return ResourceManager.GetString("DonotShowMessageAgain", _resourceCulture);
			}
		}

		public static string DoubleClickOnFile {
			get {
				return ResourceManager.GetString("DoubleClickOnFile", _resourceCulture);
			}
		}

		public static string DuplicateAppliancesWarning {
			get {
				return ResourceManager.GetString("DuplicateAppliancesWarning", _resourceCulture);
			}
		}

		public static string DuplicateDataListWarning {
			get {
				return ResourceManager.GetString("DuplicateDataListWarning", _resourceCulture);
			}
		}

		public static string Edit {
			get {
				return ResourceManager.GetString("Edit", _resourceCulture);
			}
		}

		public static string EditCustomers {
			get {
				return ResourceManager.GetString("EditCustomers", _resourceCulture);
			}
		}

		public static string EditUsers {
			get {
				return ResourceManager.GetString("EditUsers", _resourceCulture);
			}
		}

		public static string EditValidators {
			get {
				return ResourceManager.GetString("EditValidators", _resourceCulture);
			}
		}

		public static string Email {
			get {
				return ResourceManager.GetString("Email", _resourceCulture);
			}
		}

		public static string Enabled {
			get {
				return ResourceManager.GetString("Enabled", _resourceCulture);
			}
		}

		public static string EnterValidEmail {
			get {
				return ResourceManager.GetString("EnterValidEmail", _resourceCulture);
			}
		}

		public static string ErrorCaption {
			get {
				return ResourceManager.GetString("ErrorCaption", _resourceCulture);
			}
		}

		public static string ExcelXP {
			get {
				return ResourceManager.GetString("ExcelXP", _resourceCulture);
			}
		}

		public static string ExportedData {
			get {
				return ResourceManager.GetString("ExportedData", _resourceCulture);
			}
		}

		public static string ExportSuccessfull {
			get {
				return ResourceManager.GetString("ExportSuccessfull", _resourceCulture);
			}
		}

		public static string FailedToCreateFunction {
			get {
				return ResourceManager.GetString("FailedToCreateFunction", _resourceCulture);
			}
		}

		public static string Fax {
			get {
				return ResourceManager.GetString("Fax", _resourceCulture);
			}
		}

		public static string FeatureNotAvailable {
			get {
				return ResourceManager.GetString("FeatureNotAvailable", _resourceCulture);
			}
		}

		public static string FieldContainInvalidValues {
			get {
				return ResourceManager.GetString("FieldContainInvalidValues", _resourceCulture);
			}
		}

		public static string FileNotFound {
			get {
				return ResourceManager.GetString("FileNotFound", _resourceCulture);
			}
		}

		public static string Filter {
			get {
				return ResourceManager.GetString("Filter", _resourceCulture);
			}
		}

		public static string FilterDisabled {
			get {
				return ResourceManager.GetString("FilterDisabled", _resourceCulture);
			}
		}

		public static string FilterEnabled {
			get {
				return ResourceManager.GetString("FilterEnabled", _resourceCulture);
			}
		}

		public static string FirstName {
			get {
				return ResourceManager.GetString("FirstName", _resourceCulture);
			}
		}

		public static string FreezeThisColumn {
			get {
				return ResourceManager.GetString("FreezeThisColumn", _resourceCulture);
			}
		}

		public static string Function {
			get {
				return ResourceManager.GetString("Function", _resourceCulture);
			}
		}

		public static string FunctionCaption {
			get {
				return ResourceManager.GetString("FunctionCaption", _resourceCulture);
			}
		}

		public static string FunctionModeContinuous {
			get {
				return ResourceManager.GetString("FunctionModeContinuous", _resourceCulture);
			}
		}

		public static string FunctionModeSingle {
			get {
				return ResourceManager.GetString("FunctionModeSingle", _resourceCulture);
			}
		}

		public static string FunctionModeSkip {
			get {
				return ResourceManager.GetString("FunctionModeSkip", _resourceCulture);
			}
		}

		public static string Group {
			get {
				return ResourceManager.GetString("Group", _resourceCulture);
			}
		}

		public static string HideThisColumn {
			get {
				return ResourceManager.GetString("HideThisColumn", _resourceCulture);
			}
		}

		public static string Idiff {
			get {
				return ResourceManager.GetString("Idiff", _resourceCulture);
			}
		}

		public static string IECLEAD {
			get {
				return ResourceManager.GetString("IECLEAD", _resourceCulture);
			}
		}

		public static string Iload {
			get {
				return ResourceManager.GetString("Iload", _resourceCulture);
			}
		}

		public static string ImageError {
			get {
				return ResourceManager.GetString("ImageError", _resourceCulture);
			}
		}

		public static string ImportFailed {
			get {
				return ResourceManager.GetString("ImportFailed", _resourceCulture);
			}
		}

		public static string ImportSuccessful {
			get {
				return ResourceManager.GetString("ImportSuccessful", _resourceCulture);
			}
		}

		public static string IncompatibleInstrumentWarning {
			get {
				return ResourceManager.GetString("IncompatibleInstrumentWarning", _resourceCulture);
			}
		}

		public static string InfoCaption {
			get {
				return ResourceManager.GetString("InfoCaption", _resourceCulture);
			}
		}

		public static string InfoReportGenerating {
			get {
				return ResourceManager.GetString("InfoReportGenerating", _resourceCulture);
			}
		}

		public static string Initializing {
			get {
				return ResourceManager.GetString("Initializing", _resourceCulture);
			}
		}

		public static string Instrument {
			get {
				return ResourceManager.GetString("Instrument", _resourceCulture);
			}
		}

		public static string InstrumentNotReady {
			get {
				return ResourceManager.GetString("InstrumentNotReady", _resourceCulture);
			}
		}

		public static string Ipe {
			get {
				return ResourceManager.GetString("Ipe", _resourceCulture);
			}
		}

		public static string ItemCountWarning {
			get {
				return ResourceManager.GetString("ItemCountWarning", _resourceCulture);
			}
		}

		public static string L_OPEN {
			get {
				return ResourceManager.GetString("L_OPEN", _resourceCulture);
			}
		}

		public static string LastCalibration {
			get {
				return ResourceManager.GetString("LastCalibration", _resourceCulture);
			}
		}

		public static string LastName {
			get {
				return ResourceManager.GetString("LastName", _resourceCulture);
			}
		}

		public static string LicenseAlreadyEntered {
			get {
				return ResourceManager.GetString("LicenseAlreadyEntered", _resourceCulture);
			}
		}

		public static string Licensed {
			get {
				return ResourceManager.GetString("Licensed", _resourceCulture);
			}
		}

		public static string LicenseInvalid {
			get {
				return ResourceManager.GetString("LicenseInvalid", _resourceCulture);
			}
		}

		public static string Limit {
			get {
				return ResourceManager.GetString("Limit", _resourceCulture);
			}
		}

		public static string LN_CROSS {
			get {
				return ResourceManager.GetString("LN_CROSS", _resourceCulture);
			}
		}

		public static string LN_SHORT {
			get {
				return ResourceManager.GetString("LN_SHORT", _resourceCulture);
			}
		}

		public static string Location {
			get {
				return ResourceManager.GetString("Location", _resourceCulture);
			}
		}

		public static string LPE_CROSS {
			get {
				return ResourceManager.GetString("LPE_CROSS", _resourceCulture);
			}
		}

		public static string LPE_SHORT {
			get {
				return ResourceManager.GetString("LPE_SHORT", _resourceCulture);
			}
		}

		public static string Machine {
			get {
				return ResourceManager.GetString("Machine", _resourceCulture);
			}
		}

		public static string Make {
			get {
				return ResourceManager.GetString("Make", _resourceCulture);
			}
		}

		public static string Measurement {
			get {
				return ResourceManager.GetString("Measurement", _resourceCulture);
			}
		}

		public static string MissingRequiredField {
			get {
				return ResourceManager.GetString("MissingRequiredField", _resourceCulture);
			}
		}

		public static string Model {
			get {
				return ResourceManager.GetString("Model", _resourceCulture);
			}
		}

		public static string MULTIPLE_FAULTS {
			get {
				return ResourceManager.GetString("MULTIPLE_FAULTS", _resourceCulture);
			}
		}

		public static string N_OPEN {
			get {
				return ResourceManager.GetString("N_OPEN", _resourceCulture);
			}
		}

		public static string Name {
			get {
				return ResourceManager.GetString("Name", _resourceCulture);
			}
		}

		public static string NewAppliance {
			get {
				return ResourceManager.GetString("NewAppliance", _resourceCulture);
			}
		}

		public static string NewBuilding {
			get {
				return ResourceManager.GetString("NewBuilding", _resourceCulture);
			}
		}

		public static string NewFilter {
			get {
				return ResourceManager.GetString("NewFilter", _resourceCulture);
			}
		}

		public static string NewProject {
			get {
				return ResourceManager.GetString("NewProject", _resourceCulture);
			}
		}

		public static string NewTest {
			get {
				return ResourceManager.GetString("NewTest", _resourceCulture);
			}
		}

		public static string Normal {
			get {
				return ResourceManager.GetString("Normal", _resourceCulture);
			}
		}

		public static string NOT_TESTED {
			get {
				return ResourceManager.GetString("NOT_TESTED", _resourceCulture);
			}
		}

		public static string NotEnoughMemory {
			get {
				return ResourceManager.GetString("NotEnoughMemory", _resourceCulture);
			}
		}

		public static string NotEnoughPrivileges {
			get {
				return ResourceManager.GetString("NotEnoughPrivileges", _resourceCulture);
			}
		}

		public static string NPE_CROSS {
			get {
				return ResourceManager.GetString("NPE_CROSS", _resourceCulture);
			}
		}

		public static string NPE_SHORT {
			get {
				return ResourceManager.GetString("NPE_SHORT", _resourceCulture);
			}
		}

		public static string OK {
			get {
				return ResourceManager.GetString("OK", _resourceCulture);
			}
		}

		public static string OnlyFirstDisplay {
			get {
				return ResourceManager.GetString("OnlyFirstDisplay", _resourceCulture);
			}
		}

		public static string OpeningSerialPort {
			get {
				return ResourceManager.GetString("OpeningSerialPort", _resourceCulture);
			}
		}

		public static string OperationCancelledByUser {
			get {
				return ResourceManager.GetString("OperationCancelledByUser", _resourceCulture);
			}
		}

		public static string OR {
			get {
				return ResourceManager.GetString("OR", _resourceCulture);
			}
		}

		public static string PE_OPEN {
			get {
				return ResourceManager.GetString("PE_OPEN", _resourceCulture);
			}
		}

		public static string Phone {
			get {
				return ResourceManager.GetString("Phone", _resourceCulture);
			}
		}

		public static string PleaseRestart {
			get {
				return ResourceManager.GetString("PleaseRestart", _resourceCulture);
			}
		}

		public static string PleaseWait {
			get {
				return ResourceManager.GetString("PleaseWait", _resourceCulture);
			}
		}

		public static string Premises {
			get {
				return ResourceManager.GetString("Premises", _resourceCulture);
			}
		}

		public static string ProcessingJob {
			get {
				return ResourceManager.GetString("ProcessingJob", _resourceCulture);
			}
		}

		public static string Project {
			get {
				return ResourceManager.GetString("Project", _resourceCulture);
			}
		}

		public static string ProjectInfo {
			get {
				return ResourceManager.GetString("ProjectInfo", _resourceCulture);
			}
		}

		public static string ProjectName {
			get {
				return ResourceManager.GetString("ProjectName", _resourceCulture);
			}
		}

		public static string QuestionCaption {
			get {
				return ResourceManager.GetString("QuestionCaption", _resourceCulture);
			}
		}

		public static string Reading {
			get {
				return ResourceManager.GetString("Reading", _resourceCulture);
			}
		}

		public static string ReadingInstrumentData {
			get {
				return ResourceManager.GetString("ReadingInstrumentData", _resourceCulture);
			}
		}

		public static string ReadingList {
			get {
				return ResourceManager.GetString("ReadingList", _resourceCulture);
			}
		}

		public static string ReadingMeasurements {
			get {
				return ResourceManager.GetString("ReadingMeasurements", _resourceCulture);
			}
		}

		public static string ReceivingDataList {
			get {
				return ResourceManager.GetString("ReceivingDataList", _resourceCulture);
			}
		}

		public static string RegistryNotAccessible {
			get {
				return ResourceManager.GetString("RegistryNotAccessible", _resourceCulture);
			}
		}

		public static string RepairCode {
			get {
				return ResourceManager.GetString("RepairCode", _resourceCulture);
			}
		}

		public static string Reset {
			get {
				return ResourceManager.GetString("Reset", _resourceCulture);
			}
		}

		public static string RestrictedDataDownload {
			get {
				return ResourceManager.GetString("RestrictedDataDownload", _resourceCulture);
			}
		}

		public static string Result {
			get {
				return ResourceManager.GetString("Result", _resourceCulture);
			}
		}

		public static string Result1 {
			get {
				return ResourceManager.GetString("Result1", _resourceCulture);
			}
		}

		public static string Result2 {
			get {
				return ResourceManager.GetString("Result2", _resourceCulture);
			}
		}

		public static string ResultStatus {
			get {
				return ResourceManager.GetString("ResultStatus", _resourceCulture);
			}
		}

		public static string RetestDate {
			get {
				return ResourceManager.GetString("RetestDate", _resourceCulture);
			}
		}

		public static string SECLEAD {
			get {
				return ResourceManager.GetString("SECLEAD", _resourceCulture);
			}
		}

		public static string SelectCorrectInstrument {
			get {
				return ResourceManager.GetString("SelectCorrectInstrument", _resourceCulture);
			}
		}

		public static string SendingCommand {
			get {
				return ResourceManager.GetString("SendingCommand", _resourceCulture);
			}
		}

		public static string SendingDataList {
			get {
				return ResourceManager.GetString("SendingDataList", _resourceCulture);
			}
		}

		public static string SendingList {
			get {
				return ResourceManager.GetString("SendingList", _resourceCulture);
			}
		}

		public static string SendingMeasurements {
			get {
				return ResourceManager.GetString("SendingMeasurements", _resourceCulture);
			}
		}

		public static string SerialNumber {
			get {
				return ResourceManager.GetString("SerialNumber", _resourceCulture);
			}
		}

		public static string ShortcutNumber {
			get {
				return ResourceManager.GetString("ShortcutNumber", _resourceCulture);
			}
		}

		public static string Single {
			get {
				return ResourceManager.GetString("Single", _resourceCulture);
			}
		}

		public static string Site {
			get {
				return ResourceManager.GetString("Site", _resourceCulture);
			}
		}

		public static string Start {
			get {
				return ResourceManager.GetString("Start", _resourceCulture);
			}
		}

		public static string Status {
			get {
				return ResourceManager.GetString("Status", _resourceCulture);
			}
		}

		public static string Status3Ph {
			get {
				return ResourceManager.GetString("Status3Ph", _resourceCulture);
			}
		}

		public static string StatusFail {
			get {
				return ResourceManager.GetString("StatusFail", _resourceCulture);
			}
		}

		public static string StatusFailConditional {
			get {
				return ResourceManager.GetString("StatusFailConditional", _resourceCulture);
			}
		}

		public static string StatusNothing {
			get {
				return ResourceManager.GetString("StatusNothing", _resourceCulture);
			}
		}

		public static string StatusPass {
			get {
				return ResourceManager.GetString("StatusPass", _resourceCulture);
			}
		}

		public static string StatusPassConditional {
			get {
				return ResourceManager.GetString("StatusPassConditional", _resourceCulture);
			}
		}

		public static string Stop {
			get {
				return ResourceManager.GetString("Stop", _resourceCulture);
			}
		}

		public static string StoringInstrumentData {
			get {
				return ResourceManager.GetString("StoringInstrumentData", _resourceCulture);
			}
		}

		public static string StoringList {
			get {
				return ResourceManager.GetString("StoringList", _resourceCulture);
			}
		}

		public static string StoringMeasurements {
			get {
				return ResourceManager.GetString("StoringMeasurements", _resourceCulture);
			}
		}

		public static string Street1 {
			get {
				return ResourceManager.GetString("Street1", _resourceCulture);
			}
		}

		public static string Street2 {
			get {
				return ResourceManager.GetString("Street2", _resourceCulture);
			}
		}

		public static string Subject {
			get {
				return ResourceManager.GetString("Subject", _resourceCulture);
			}
		}

		public static string SWVersion {
			get {
				return ResourceManager.GetString("SWVersion", _resourceCulture);
			}
		}

		public static string TestDate {
			get {
				return ResourceManager.GetString("TestDate", _resourceCulture);
			}
		}

		public static string TestProtocolMeasurements {
			get {
				return ResourceManager.GetString("TestProtocolMeasurements", _resourceCulture);
			}
		}

		public static string TextAreBeingCutted {
			get {
				return ResourceManager.GetString("TextAreBeingCutted", _resourceCulture);
			}
		}

		public static string ThanxForPurchase {
			get {
				return ResourceManager.GetString("ThanxForPurchase", _resourceCulture);
			}
		}

		public static string ThanxForPurchaseLite {
			get {
				return ResourceManager.GetString("ThanxForPurchaseLite", _resourceCulture);
			}
		}

		public static string TreeViewLevel1 {
			get {
				return ResourceManager.GetString("TreeViewLevel1", _resourceCulture);
			}
		}

		public static string TreeViewLevel2 {
			get {
				return ResourceManager.GetString("TreeViewLevel2", _resourceCulture);
			}
		}

		public static string Trend {
			get {
				return ResourceManager.GetString("Trend", _resourceCulture);
			}
		}

		public static string TwoManyItemsSelected {
			get {
				return ResourceManager.GetString("TwoManyItemsSelected", _resourceCulture);
			}
		}

		public static string UnfreezeThisColumn {
			get {
				return ResourceManager.GetString("UnfreezeThisColumn", _resourceCulture);
			}
		}

		public static string UnknownError {
			get {
				return ResourceManager.GetString("UnknownError", _resourceCulture);
			}
		}

		public static string Url {
			get {
				return ResourceManager.GetString("Url", _resourceCulture);
			}
		}

		public static string User {
			get {
				return ResourceManager.GetString("User", _resourceCulture);
			}
		}

		public static string Validator {
			get {
				return ResourceManager.GetString("Validator", _resourceCulture);
			}
		}

		public static string WantToDeleteAppliance {
			get {
				return ResourceManager.GetString("WantToDeleteAppliance", _resourceCulture);
			}
		}

		public static string WantToDeleteFunction {
			get {
				return ResourceManager.GetString("WantToDeleteFunction", _resourceCulture);
			}
		}

		public static string WantToDeleteItem {
			get {
				return ResourceManager.GetString("WantToDeleteItem", _resourceCulture);
			}
		}

		public static string WantToDeleteLicense {
			get {
				return ResourceManager.GetString("WantToDeleteLicense", _resourceCulture);
			}
		}

		public static string WantToDeleteParentNode {
			get {
				return ResourceManager.GetString("WantToDeleteParentNode", _resourceCulture);
			}
		}

		public static string WantToSaveChanges {
			get {
				return ResourceManager.GetString("WantToSaveChanges", _resourceCulture);
			}
		}

		public static string WantToSaveDuplicates {
			get {
				return ResourceManager.GetString("WantToSaveDuplicates", _resourceCulture);
			}
		}

		public static string WarningCaption {
			get {
				return ResourceManager.GetString("WarningCaption", _resourceCulture);
			}
		}

		public static string CopyOfFormat(object arg0) {
			return string.Format(_resourceCulture, CopyOf, arg0);
		}

		public static string CopyrightFormat(object arg0, object arg1) {
			return string.Format(_resourceCulture, Copyright, arg0, arg1);
		}

		public static string DuplicateAppliancesWarningFormat(object arg0) {
			return string.Format(_resourceCulture, DuplicateAppliancesWarning, arg0);
		}

		public static string DuplicateDataListWarningFormat(object arg0) {
			return string.Format(_resourceCulture, DuplicateDataListWarning, arg0);
		}

		public static string FileNotFoundFormat(object arg0) {
			return string.Format(_resourceCulture, FileNotFound, arg0);
		}

		public static string IncompatibleInstrumentWarningFormat(object arg0) {
			return string.Format(_resourceCulture, IncompatibleInstrumentWarning, arg0);
		}

		public static string ItemCountWarningFormat(object arg0) {
			return string.Format(_resourceCulture, ItemCountWarning, arg0);
		}

		public static string RestrictedDataDownloadFormat(object arg0) {
			return string.Format(_resourceCulture, RestrictedDataDownload, arg0);
		}

		public static string ThanxForPurchaseFormat(object arg0) {
			return string.Format(_resourceCulture, ThanxForPurchase, arg0);
		}

		public static string ThanxForPurchaseLiteFormat(object arg0) {
			return string.Format(_resourceCulture, ThanxForPurchaseLite, arg0);
		}

		public class ResourceNames {

			public const string Active = "Active";

			public const string Activity = "Activity";

			public const string ADAPTER = "ADAPTER";

			public const string AddResultsManually = "AddResultsManually";

			public const string All = "All";

			public const string AllFiles = "AllFiles";

			public const string Appliance2Id = "Appliance2Id";

			public const string Appliance2Name = "Appliance2Name";

			public const string ApplianceCount = "ApplianceCount";

			public const string ApplianceId = "ApplianceId";

			public const string ApplianceInfoAdditional = "ApplianceInfoAdditional";

			public const string ApplianceInfoBasic = "ApplianceInfoBasic";

			public const string ApplianceName = "ApplianceName";

			public const string ApplianceStatus = "ApplianceStatus";

			public const string ApplianceTag = "ApplianceTag";

			public const string ArchivedData = "ArchivedData";

			public const string Attachments = "Attachments";

			public const string Auto = "Auto";

			public const string AutoTestType = "AutoTestType";

			public const string Building = "Building";

			public const string Cancel = "Cancel";

			public const string CannotDeleteData = "CannotDeleteData";

			public const string CannotDisplayFunctionDetails = "CannotDisplayFunctionDetails";

			public const string CannotExport = "CannotExport";

			public const string CanNotFindInstrument = "CanNotFindInstrument";

			public const string CannotGetCount = "CannotGetCount";

			public const string CannotImportData = "CannotImportData";

			public const string CannotOverwrite = "CannotOverwrite";

			public const string CannotReadData = "CannotReadData";

			public const string CannotStoreData = "CannotStoreData";

			public const string CheckBoxStatusFail = "CheckBoxStatusFail";

			public const string CheckBoxStatusNone = "CheckBoxStatusNone";

			public const string CheckBoxStatusPass = "CheckBoxStatusPass";

			public const string City = "City";

			public const string Client = "Client";

			public const string ClientRepresentative = "ClientRepresentative";

			public const string Close = "Close";

			public const string ClosingConnection = "ClosingConnection";

			public const string Columns = "Columns";

			public const string Comment = "Comment";

			public const string Company = "Company";

			public const string ConnectingToDatabase = "ConnectingToDatabase";

			public const string Contact = "Contact";

			public const string Continuous = "Continuous";

			public const string Contractor = "Contractor";

			public const string CopyOf = "CopyOf";

			public const string Copyright = "Copyright";

			public const string Country = "Country";

			public const string CSV = "CSV";

			public const string CurrentData = "CurrentData";

			public const string Customer = "Customer";

			public const string DataStoringSuccess = "DataStoringSuccess";

			public const string Date = "Date";

			public const string DefaultCultureSet = "DefaultCultureSet";

			public const string DeleteCheckBoxResult = "DeleteCheckBoxResult";

			public const string DeletingCheckbox = "DeletingCheckbox";

			public const string DeletingCurrentList = "DeletingCurrentList";

			public const string Department = "Department";

			public const string Description = "Description";

			public const string DetectingInstrument = "DetectingInstrument";

			public const string Disabled = "Disabled";

			public const string DonotShowMessageAgain = "DonotShowMessageAgain";

			public const string DoubleClickOnFile = "DoubleClickOnFile";

			public const string DuplicateAppliancesWarning = "DuplicateAppliancesWarning";

			public const string DuplicateDataListWarning = "DuplicateDataListWarning";

			public const string Edit = "Edit";

			public const string EditCustomers = "EditCustomers";

			public const string EditUsers = "EditUsers";

			public const string EditValidators = "EditValidators";

			public const string Email = "Email";

			public const string Enabled = "Enabled";

			public const string EnterValidEmail = "EnterValidEmail";

			public const string ErrorCaption = "ErrorCaption";

			public const string ExcelXP = "ExcelXP";

			public const string ExportedData = "ExportedData";

			public const string ExportSuccessfull = "ExportSuccessfull";

			public const string FailedToCreateFunction = "FailedToCreateFunction";

			public const string Fax = "Fax";

			public const string FeatureNotAvailable = "FeatureNotAvailable";

			public const string FieldContainInvalidValues = "FieldContainInvalidValues";

			public const string FileNotFound = "FileNotFound";

			public const string Filter = "Filter";

			public const string FilterDisabled = "FilterDisabled";

			public const string FilterEnabled = "FilterEnabled";

			public const string FirstName = "FirstName";

			public const string FreezeThisColumn = "FreezeThisColumn";

			public const string Function = "Function";

			public const string FunctionCaption = "FunctionCaption";

			public const string FunctionModeContinuous = "FunctionModeContinuous";

			public const string FunctionModeSingle = "FunctionModeSingle";

			public const string FunctionModeSkip = "FunctionModeSkip";

			public const string Group = "Group";

			public const string HideThisColumn = "HideThisColumn";

			public const string Idiff = "Idiff";

			public const string IECLEAD = "IECLEAD";

			public const string Iload = "Iload";

			public const string ImageError = "ImageError";

			public const string ImportFailed = "ImportFailed";

			public const string ImportSuccessful = "ImportSuccessful";

			public const string IncompatibleInstrumentWarning = "IncompatibleInstrumentWarning";

			public const string InfoCaption = "InfoCaption";

			public const string InfoReportGenerating = "InfoReportGenerating";

			public const string Initializing = "Initializing";

			public const string Instrument = "Instrument";

			public const string InstrumentNotReady = "InstrumentNotReady";

			public const string Ipe = "Ipe";

			public const string ItemCountWarning = "ItemCountWarning";

			public const string L_OPEN = "L_OPEN";

			public const string LastCalibration = "LastCalibration";

			public const string LastName = "LastName";

			public const string LicenseAlreadyEntered = "LicenseAlreadyEntered";

			public const string Licensed = "Licensed";

			public const string LicenseInvalid = "LicenseInvalid";

			public const string Limit = "Limit";

			public const string LN_CROSS = "LN_CROSS";

			public const string LN_SHORT = "LN_SHORT";

			public const string Location = "Location";

			public const string LPE_CROSS = "LPE_CROSS";

			public const string LPE_SHORT = "LPE_SHORT";

			public const string Machine = "Machine";

			public const string Make = "Make";

			public const string Measurement = "Measurement";

			public const string MissingRequiredField = "MissingRequiredField";

			public const string Model = "Model";

			public const string MULTIPLE_FAULTS = "MULTIPLE_FAULTS";

			public const string N_OPEN = "N_OPEN";

			public const string Name = "Name";

			public const string NewAppliance = "NewAppliance";

			public const string NewBuilding = "NewBuilding";

			public const string NewFilter = "NewFilter";

			public const string NewProject = "NewProject";

			public const string NewTest = "NewTest";

			public const string Normal = "Normal";

			public const string NOT_TESTED = "NOT_TESTED";

			public const string NotEnoughMemory = "NotEnoughMemory";

			public const string NotEnoughPrivileges = "NotEnoughPrivileges";

			public const string NPE_CROSS = "NPE_CROSS";

			public const string NPE_SHORT = "NPE_SHORT";

			public const string OK = "OK";

			public const string OnlyFirstDisplay = "OnlyFirstDisplay";

			public const string OpeningSerialPort = "OpeningSerialPort";

			public const string OperationCancelledByUser = "OperationCancelledByUser";

			public const string OR = "OR";

			public const string PE_OPEN = "PE_OPEN";

			public const string Phone = "Phone";

			public const string PleaseRestart = "PleaseRestart";

			public const string PleaseWait = "PleaseWait";

			public const string Premises = "Premises";

			public const string ProcessingJob = "ProcessingJob";

			public const string Project = "Project";

			public const string ProjectInfo = "ProjectInfo";

			public const string ProjectName = "ProjectName";

			public const string QuestionCaption = "QuestionCaption";

			public const string Reading = "Reading";

			public const string ReadingInstrumentData = "ReadingInstrumentData";

			public const string ReadingList = "ReadingList";

			public const string ReadingMeasurements = "ReadingMeasurements";

			public const string ReceivingDataList = "ReceivingDataList";

			public const string RegistryNotAccessible = "RegistryNotAccessible";

			public const string RepairCode = "RepairCode";

			public const string Reset = "Reset";

			public const string RestrictedDataDownload = "RestrictedDataDownload";

			public const string Result = "Result";

			public const string Result1 = "Result1";

			public const string Result2 = "Result2";

			public const string ResultStatus = "ResultStatus";

			public const string RetestDate = "RetestDate";

			public const string SECLEAD = "SECLEAD";

			public const string SelectCorrectInstrument = "SelectCorrectInstrument";

			public const string SendingCommand = "SendingCommand";

			public const string SendingDataList = "SendingDataList";

			public const string SendingList = "SendingList";

			public const string SendingMeasurements = "SendingMeasurements";

			public const string SerialNumber = "SerialNumber";

			public const string ShortcutNumber = "ShortcutNumber";

			public const string Single = "Single";

			public const string Site = "Site";

			public const string Start = "Start";

			public const string Status = "Status";

			public const string Status3Ph = "Status3Ph";

			public const string StatusFail = "StatusFail";

			public const string StatusFailConditional = "StatusFailConditional";

			public const string StatusNothing = "StatusNothing";

			public const string StatusPass = "StatusPass";

			public const string StatusPassConditional = "StatusPassConditional";

			public const string Stop = "Stop";

			public const string StoringInstrumentData = "StoringInstrumentData";

			public const string StoringList = "StoringList";

			public const string StoringMeasurements = "StoringMeasurements";

			public const string Street1 = "Street1";

			public const string Street2 = "Street2";

			public const string Subject = "Subject";

			public const string SWVersion = "SWVersion";

			public const string TestDate = "TestDate";

			public const string TestProtocolMeasurements = "TestProtocolMeasurements";

			public const string TextAreBeingCutted = "TextAreBeingCutted";

			public const string ThanxForPurchase = "ThanxForPurchase";

			public const string ThanxForPurchaseLite = "ThanxForPurchaseLite";

			public const string TreeViewLevel1 = "TreeViewLevel1";

			public const string TreeViewLevel2 = "TreeViewLevel2";

			public const string Trend = "Trend";

			public const string TwoManyItemsSelected = "TwoManyItemsSelected";

			public const string UnfreezeThisColumn = "UnfreezeThisColumn";

			public const string UnknownError = "UnknownError";

			public const string Url = "Url";

			public const string User = "User";

			public const string Validator = "Validator";

			public const string WantToDeleteAppliance = "WantToDeleteAppliance";

			public const string WantToDeleteFunction = "WantToDeleteFunction";

			public const string WantToDeleteItem = "WantToDeleteItem";

			public const string WantToDeleteLicense = "WantToDeleteLicense";

			public const string WantToDeleteParentNode = "WantToDeleteParentNode";

			public const string WantToSaveChanges = "WantToSaveChanges";

			public const string WantToSaveDuplicates = "WantToSaveDuplicates";

			public const string WarningCaption = "WarningCaption";

			public ResourceNames() {
			}
		}

		private static global::System.Resources.ResourceManager _resourceManager;

		private static object _internalSyncObject;

		private static global::System.Globalization.CultureInfo _resourceCulture;

		public Res() {
		}
	}
}

#pragma warning restore 1591
