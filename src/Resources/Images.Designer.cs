namespace Resources {
    using System;
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Images {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Images() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Images", typeof(Images).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string AccountLocked {
            get {
                return ResourceManager.GetString("AccountLocked", resourceCulture);
            }
        }
        
        public static string AccountLocked_Tooltip {
            get {
                return ResourceManager.GetString("AccountLocked.Tooltip", resourceCulture);
            }
        }
        
        public static string AccountSettings {
            get {
                return ResourceManager.GetString("AccountSettings", resourceCulture);
            }
        }
        
        public static string AdverseEvent {
            get {
                return ResourceManager.GetString("AdverseEvent", resourceCulture);
            }
        }
        
        public static string AssignUniversalVariables {
            get {
                return ResourceManager.GetString("AssignUniversalVariables", resourceCulture);
            }
        }
        
        public static string Attribute {
            get {
                return ResourceManager.GetString("Attribute", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string Blank {
            get {
                return ResourceManager.GetString("Blank", resourceCulture);
            }
        }
        
        public static string CalculatedVariable {
            get {
                return ResourceManager.GetString("CalculatedVariable", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Chart {
            get {
                return ResourceManager.GetString("Chart", resourceCulture);
            }
        }
        
        public static string ChartItem {
            get {
                return ResourceManager.GetString("ChartItem", resourceCulture);
            }
        }
        
        public static string ClearSearch {
            get {
                return ResourceManager.GetString("ClearSearch", resourceCulture);
            }
        }
        
        public static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        public static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        public static string Complete_Tooltip {
            get {
                return ResourceManager.GetString("Complete.Tooltip", resourceCulture);
            }
        }
        
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyDisabled {
            get {
                return ResourceManager.GetString("CopyDisabled", resourceCulture);
            }
        }
        
        public static string Csv {
            get {
                return ResourceManager.GetString("Csv", resourceCulture);
            }
        }
        
        public static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        public static string Dashboard {
            get {
                return ResourceManager.GetString("Dashboard", resourceCulture);
            }
        }
        
        public static string Database {
            get {
                return ResourceManager.GetString("Database", resourceCulture);
            }
        }
        
        public static string DataManagement {
            get {
                return ResourceManager.GetString("DataManagement", resourceCulture);
            }
        }
        
        public static string DataSet {
            get {
                return ResourceManager.GetString("DataSet", resourceCulture);
            }
        }
        
        public static string DataView {
            get {
                return ResourceManager.GetString("DataView", resourceCulture);
            }
        }
        
        public static string DataViewItem {
            get {
                return ResourceManager.GetString("DataViewItem", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteDisabled {
            get {
                return ResourceManager.GetString("DeleteDisabled", resourceCulture);
            }
        }
        
        public static string Dependency {
            get {
                return ResourceManager.GetString("Dependency", resourceCulture);
            }
        }
        
        public static string DescriptiveStatistics {
            get {
                return ResourceManager.GetString("DescriptiveStatistics", resourceCulture);
            }
        }
        
        public static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        public static string DownArrow {
            get {
                return ResourceManager.GetString("DownArrow", resourceCulture);
            }
        }
        
        public static string ElectronicSignature {
            get {
                return ResourceManager.GetString("ElectronicSignature", resourceCulture);
            }
        }
        
        public static string Encounter {
            get {
                return ResourceManager.GetString("Encounter", resourceCulture);
            }
        }
        
        public static string Enroll {
            get {
                return ResourceManager.GetString("Enroll", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string Excel {
            get {
                return ResourceManager.GetString("Excel", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string Feature {
            get {
                return ResourceManager.GetString("Feature", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        public static string FindUsages {
            get {
                return ResourceManager.GetString("FindUsages", resourceCulture);
            }
        }
        
        public static string GroupBy {
            get {
                return ResourceManager.GetString("GroupBy", resourceCulture);
            }
        }
        
        public static string help {
            get {
                return ResourceManager.GetString("help", resourceCulture);
            }
        }
        
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string InComplete {
            get {
                return ResourceManager.GetString("InComplete", resourceCulture);
            }
        }
        
        public static string InComplete_Tooltip {
            get {
                return ResourceManager.GetString("InComplete.Tooltip", resourceCulture);
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        public static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        public static string IntervalExpression {
            get {
                return ResourceManager.GetString("IntervalExpression", resourceCulture);
            }
        }
        
        public static string IntervalVariableGroup {
            get {
                return ResourceManager.GetString("IntervalVariableGroup", resourceCulture);
            }
        }
        
        public static string IntervalVariableGroupVersioned {
            get {
                return ResourceManager.GetString("IntervalVariableGroupVersioned", resourceCulture);
            }
        }
        
        public static string InvalidConfiguration {
            get {
                return ResourceManager.GetString("InvalidConfiguration", resourceCulture);
            }
        }
        
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        public static string Lock {
            get {
                return ResourceManager.GetString("Lock", resourceCulture);
            }
        }
        
        public static string Log {
            get {
                return ResourceManager.GetString("Log", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string Mail {
            get {
                return ResourceManager.GetString("Mail", resourceCulture);
            }
        }
        
        public static string Medication {
            get {
                return ResourceManager.GetString("Medication", resourceCulture);
            }
        }
        
        public static string MedicationClass {
            get {
                return ResourceManager.GetString("MedicationClass", resourceCulture);
            }
        }
        
        public static string MedicationGroup {
            get {
                return ResourceManager.GetString("MedicationGroup", resourceCulture);
            }
        }
        
        public static string MoveLeft {
            get {
                return ResourceManager.GetString("MoveLeft", resourceCulture);
            }
        }
        
        public static string MoveRight {
            get {
                return ResourceManager.GetString("MoveRight", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewDisabled {
            get {
                return ResourceManager.GetString("NewDisabled", resourceCulture);
            }
        }
        
        public static string NewVersion {
            get {
                return ResourceManager.GetString("NewVersion", resourceCulture);
            }
        }
        
        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string OutputIntervalGroup {
            get {
                return ResourceManager.GetString("OutputIntervalGroup", resourceCulture);
            }
        }
        
        public static string OverviewHelp {
            get {
                return ResourceManager.GetString("OverviewHelp", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string PDF {
            get {
                return ResourceManager.GetString("PDF", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        public static string ProjectExpression {
            get {
                return ResourceManager.GetString("ProjectExpression", resourceCulture);
            }
        }
        
        public static string ProjectGlobalCode {
            get {
                return ResourceManager.GetString("ProjectGlobalCode", resourceCulture);
            }
        }
        
        public static string ProjectSubjectVariableGroup {
            get {
                return ResourceManager.GetString("ProjectSubjectVariableGroup", resourceCulture);
            }
        }
        
        public static string ProjectSubjectVariableGroupVersioned {
            get {
                return ResourceManager.GetString("ProjectSubjectVariableGroupVersioned", resourceCulture);
            }
        }
        
        public static string Publish {
            get {
                return ResourceManager.GetString("Publish", resourceCulture);
            }
        }
        
        public static string QuickEdit {
            get {
                return ResourceManager.GetString("QuickEdit", resourceCulture);
            }
        }
        
        public static string Randomization {
            get {
                return ResourceManager.GetString("Randomization", resourceCulture);
            }
        }
        
        public static string RecodedVariable {
            get {
                return ResourceManager.GetString("RecodedVariable", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RemoveDisabled {
            get {
                return ResourceManager.GetString("RemoveDisabled", resourceCulture);
            }
        }
        
        public static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        public static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        public static string Run {
            get {
                return ResourceManager.GetString("Run", resourceCulture);
            }
        }
        
        public static string Sas {
            get {
                return ResourceManager.GetString("Sas", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string ScreeningExpression {
            get {
                return ResourceManager.GetString("ScreeningExpression", resourceCulture);
            }
        }
        
        public static string SelectMedicationClass {
            get {
                return ResourceManager.GetString("SelectMedicationClass", resourceCulture);
            }
        }
        
        public static string SelectMedicationClass_Tooltip {
            get {
                return ResourceManager.GetString("SelectMedicationClass.Tooltip", resourceCulture);
            }
        }
        
        public static string Session {
            get {
                return ResourceManager.GetString("Session", resourceCulture);
            }
        }
        
        public static string ShowTreatment {
            get {
                return ResourceManager.GetString("ShowTreatment", resourceCulture);
            }
        }
        
        public static string SignedVariableGroup {
            get {
                return ResourceManager.GetString("SignedVariableGroup", resourceCulture);
            }
        }
        
        public static string Site {
            get {
                return ResourceManager.GetString("Site", resourceCulture);
            }
        }
        
        public static string Spss {
            get {
                return ResourceManager.GetString("Spss", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string StatusGreen {
            get {
                return ResourceManager.GetString("StatusGreen", resourceCulture);
            }
        }
        
        public static string StatusRed {
            get {
                return ResourceManager.GetString("StatusRed", resourceCulture);
            }
        }
        
        public static string StratificationFactors {
            get {
                return ResourceManager.GetString("StratificationFactors", resourceCulture);
            }
        }
        
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        public static string SubjectDisabled {
            get {
                return ResourceManager.GetString("SubjectDisabled", resourceCulture);
            }
        }
        
        public static string SubjectHomeForms {
            get {
                return ResourceManager.GetString("SubjectHomeForms", resourceCulture);
            }
        }
        
        public static string SubjectHomeMyResults {
            get {
                return ResourceManager.GetString("SubjectHomeMyResults", resourceCulture);
            }
        }
        
        public static string SubjectHomeNextFollowUp {
            get {
                return ResourceManager.GetString("SubjectHomeNextFollowUp", resourceCulture);
            }
        }
        
        public static string SubjectReport {
            get {
                return ResourceManager.GetString("SubjectReport", resourceCulture);
            }
        }
        
        public static string SubjectVariableGroup {
            get {
                return ResourceManager.GetString("SubjectVariableGroup", resourceCulture);
            }
        }
        
        public static string SubjectVariableGroupVersioned {
            get {
                return ResourceManager.GetString("SubjectVariableGroupVersioned", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string SystemAdministration {
            get {
                return ResourceManager.GetString("SystemAdministration", resourceCulture);
            }
        }
        
        public static string SystemConfiguration {
            get {
                return ResourceManager.GetString("SystemConfiguration", resourceCulture);
            }
        }
        
        public static string SystemSetup {
            get {
                return ResourceManager.GetString("SystemSetup", resourceCulture);
            }
        }
        
        public static string SystemTools {
            get {
                return ResourceManager.GetString("SystemTools", resourceCulture);
            }
        }
        
        public static string Table {
            get {
                return ResourceManager.GetString("Table", resourceCulture);
            }
        }
        
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        public static string TreatmentGroup {
            get {
                return ResourceManager.GetString("TreatmentGroup", resourceCulture);
            }
        }
        
        public static string UnAssignDisabled {
            get {
                return ResourceManager.GetString("UnAssignDisabled", resourceCulture);
            }
        }
        
        public static string UnEnroll {
            get {
                return ResourceManager.GetString("UnEnroll", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string Unlock {
            get {
                return ResourceManager.GetString("Unlock", resourceCulture);
            }
        }
        
        public static string UnPublish {
            get {
                return ResourceManager.GetString("UnPublish", resourceCulture);
            }
        }
        
        public static string UnRandomize {
            get {
                return ResourceManager.GetString("UnRandomize", resourceCulture);
            }
        }
        
        public static string UnsignedVariableGroup {
            get {
                return ResourceManager.GetString("UnsignedVariableGroup", resourceCulture);
            }
        }
        
        public static string UpArrow {
            get {
                return ResourceManager.GetString("UpArrow", resourceCulture);
            }
        }
        
        public static string UpgradeVariableGroup {
            get {
                return ResourceManager.GetString("UpgradeVariableGroup", resourceCulture);
            }
        }
        
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        public static string UserPreference {
            get {
                return ResourceManager.GetString("UserPreference", resourceCulture);
            }
        }
        
        public static string Validate {
            get {
                return ResourceManager.GetString("Validate", resourceCulture);
            }
        }
        
        public static string Variable {
            get {
                return ResourceManager.GetString("Variable", resourceCulture);
            }
        }
        
        public static string VariableGroup {
            get {
                return ResourceManager.GetString("VariableGroup", resourceCulture);
            }
        }
        
        public static string VariableGroupDependencies {
            get {
                return ResourceManager.GetString("VariableGroupDependencies", resourceCulture);
            }
        }
        
        public static string VariableSearch {
            get {
                return ResourceManager.GetString("VariableSearch", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string Word {
            get {
                return ResourceManager.GetString("Word", resourceCulture);
            }
        }
        
        public static string Workbench {
            get {
                return ResourceManager.GetString("Workbench", resourceCulture);
            }
        }
        
        public static string Workspace {
            get {
                return ResourceManager.GetString("Workspace", resourceCulture);
            }
        }
    }
}
