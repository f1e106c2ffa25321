namespace Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class EntityLists {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EntityLists() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.EntityLists", typeof(EntityLists).Assembly);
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
        
        public static string AdministrationRoute_0 {
            get {
                return ResourceManager.GetString("AdministrationRoute.0", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_1 {
            get {
                return ResourceManager.GetString("AdministrationRoute.1", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_2 {
            get {
                return ResourceManager.GetString("AdministrationRoute.2", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_3 {
            get {
                return ResourceManager.GetString("AdministrationRoute.3", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_4 {
            get {
                return ResourceManager.GetString("AdministrationRoute.4", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_5 {
            get {
                return ResourceManager.GetString("AdministrationRoute.5", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_6 {
            get {
                return ResourceManager.GetString("AdministrationRoute.6", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_7 {
            get {
                return ResourceManager.GetString("AdministrationRoute.7", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_8 {
            get {
                return ResourceManager.GetString("AdministrationRoute.8", resourceCulture);
            }
        }
        
        public static string AdministrationRoute_9 {
            get {
                return ResourceManager.GetString("AdministrationRoute.9", resourceCulture);
            }
        }
        
        public static string AdverseEventCausality_1 {
            get {
                return ResourceManager.GetString("AdverseEventCausality.1", resourceCulture);
            }
        }
        
        public static string AdverseEventCausality_2 {
            get {
                return ResourceManager.GetString("AdverseEventCausality.2", resourceCulture);
            }
        }
        
        public static string AdverseEventCausality_3 {
            get {
                return ResourceManager.GetString("AdverseEventCausality.3", resourceCulture);
            }
        }
        
        public static string AdverseEventCausality_4 {
            get {
                return ResourceManager.GetString("AdverseEventCausality.4", resourceCulture);
            }
        }
        
        public static string AdverseEventCausality_5 {
            get {
                return ResourceManager.GetString("AdverseEventCausality.5", resourceCulture);
            }
        }
        
        public static string AdverseEventSeriousness_1 {
            get {
                return ResourceManager.GetString("AdverseEventSeriousness.1", resourceCulture);
            }
        }
        
        public static string AdverseEventSeriousness_2 {
            get {
                return ResourceManager.GetString("AdverseEventSeriousness.2", resourceCulture);
            }
        }
        
        public static string AdverseEventSeriousness_3 {
            get {
                return ResourceManager.GetString("AdverseEventSeriousness.3", resourceCulture);
            }
        }
        
        public static string AdverseEventSeriousness_4 {
            get {
                return ResourceManager.GetString("AdverseEventSeriousness.4", resourceCulture);
            }
        }
        
        public static string AdverseEventSeriousness_5 {
            get {
                return ResourceManager.GetString("AdverseEventSeriousness.5", resourceCulture);
            }
        }
        
        public static string AdverseEventSeriousness_6 {
            get {
                return ResourceManager.GetString("AdverseEventSeriousness.6", resourceCulture);
            }
        }
        
        public static string AggregationMethod_1 {
            get {
                return ResourceManager.GetString("AggregationMethod.1", resourceCulture);
            }
        }
        
        public static string AggregationMethod_2 {
            get {
                return ResourceManager.GetString("AggregationMethod.2", resourceCulture);
            }
        }
        
        public static string AggregationMethod_3 {
            get {
                return ResourceManager.GetString("AggregationMethod.3", resourceCulture);
            }
        }
        
        public static string AggregationMethod_4 {
            get {
                return ResourceManager.GetString("AggregationMethod.4", resourceCulture);
            }
        }
        
        public static string AggregationMethod_5 {
            get {
                return ResourceManager.GetString("AggregationMethod.5", resourceCulture);
            }
        }
        
        public static string AggregationMethod_6 {
            get {
                return ResourceManager.GetString("AggregationMethod.6", resourceCulture);
            }
        }
        
        public static string AggregationMethod_7 {
            get {
                return ResourceManager.GetString("AggregationMethod.7", resourceCulture);
            }
        }
        
        public static string AggregationMethod_8 {
            get {
                return ResourceManager.GetString("AggregationMethod.8", resourceCulture);
            }
        }
        
        public static string AggregationMethod_9 {
            get {
                return ResourceManager.GetString("AggregationMethod.9", resourceCulture);
            }
        }
        
        public static string BlindingMethod_1 {
            get {
                return ResourceManager.GetString("BlindingMethod.1", resourceCulture);
            }
        }
        
        public static string BlindingMethod_2 {
            get {
                return ResourceManager.GetString("BlindingMethod.2", resourceCulture);
            }
        }
        
        public static string BlindingMethod_3 {
            get {
                return ResourceManager.GetString("BlindingMethod.3", resourceCulture);
            }
        }
        
        public static string ChartSeriesType_1 {
            get {
                return ResourceManager.GetString("ChartSeriesType.1", resourceCulture);
            }
        }
        
        public static string ChartSeriesType_2 {
            get {
                return ResourceManager.GetString("ChartSeriesType.2", resourceCulture);
            }
        }
        
        public static string ChartSeriesType_3 {
            get {
                return ResourceManager.GetString("ChartSeriesType.3", resourceCulture);
            }
        }
        
        public static string ChartSeriesType_4 {
            get {
                return ResourceManager.GetString("ChartSeriesType.4", resourceCulture);
            }
        }
        
        public static string ChartSeriesType_5 {
            get {
                return ResourceManager.GetString("ChartSeriesType.5", resourceCulture);
            }
        }
        
        public static string DataCompletionStatus_0 {
            get {
                return ResourceManager.GetString("DataCompletionStatus.0", resourceCulture);
            }
        }
        
        public static string DataCompletionStatus_1 {
            get {
                return ResourceManager.GetString("DataCompletionStatus.1", resourceCulture);
            }
        }
        
        public static string DataCompletionStatus_2 {
            get {
                return ResourceManager.GetString("DataCompletionStatus.2", resourceCulture);
            }
        }
        
        public static string DataCompletionStatus_3 {
            get {
                return ResourceManager.GetString("DataCompletionStatus.3", resourceCulture);
            }
        }
        
        public static string DataCompletionStatus_4 {
            get {
                return ResourceManager.GetString("DataCompletionStatus.4", resourceCulture);
            }
        }
        
        public static string DataCompletionStatus_5 {
            get {
                return ResourceManager.GetString("DataCompletionStatus.5", resourceCulture);
            }
        }
        
        public static string DataSetVariableType_Calculated {
            get {
                return ResourceManager.GetString("DataSetVariableType.Calculated", resourceCulture);
            }
        }
        
        public static string DataSetVariableType_MedicationDosage {
            get {
                return ResourceManager.GetString("DataSetVariableType.MedicationDosage", resourceCulture);
            }
        }
        
        public static string DataSetVariableType_MedicationExposure {
            get {
                return ResourceManager.GetString("DataSetVariableType.MedicationExposure", resourceCulture);
            }
        }
        
        public static string DataSetVariableType_MedicationGroupDosage {
            get {
                return ResourceManager.GetString("DataSetVariableType.MedicationGroupDosage", resourceCulture);
            }
        }
        
        public static string DataSetVariableType_MedicationGroupExposure {
            get {
                return ResourceManager.GetString("DataSetVariableType.MedicationGroupExposure", resourceCulture);
            }
        }
        
        public static string DataSetVariableType_Normal {
            get {
                return ResourceManager.GetString("DataSetVariableType.Normal", resourceCulture);
            }
        }
        
        public static string DataSetVariableType_Recoded {
            get {
                return ResourceManager.GetString("DataSetVariableType.Recoded", resourceCulture);
            }
        }
        
        public static string DataViewLayout_AMA {
            get {
                return ResourceManager.GetString("DataViewLayout.AMA", resourceCulture);
            }
        }
        
        public static string DataViewLayout_APA {
            get {
                return ResourceManager.GetString("DataViewLayout.APA", resourceCulture);
            }
        }
        
        public static string DataViewLayout_Basic {
            get {
                return ResourceManager.GetString("DataViewLayout.Basic", resourceCulture);
            }
        }
        
        public static string DateFormat_1 {
            get {
                return ResourceManager.GetString("DateFormat.1", resourceCulture);
            }
        }
        
        public static string DateFormat_2 {
            get {
                return ResourceManager.GetString("DateFormat.2", resourceCulture);
            }
        }
        
        public static string EnrollmentStatus_1 {
            get {
                return ResourceManager.GetString("EnrollmentStatus.1", resourceCulture);
            }
        }
        
        public static string EnrollmentStatus_2 {
            get {
                return ResourceManager.GetString("EnrollmentStatus.2", resourceCulture);
            }
        }
        
        public static string EnrollmentStatus_3 {
            get {
                return ResourceManager.GetString("EnrollmentStatus.3", resourceCulture);
            }
        }
        
        public static string EnrollmentStatus_4 {
            get {
                return ResourceManager.GetString("EnrollmentStatus.4", resourceCulture);
            }
        }
        
        public static string EnrollmentStatus_90 {
            get {
                return ResourceManager.GetString("EnrollmentStatus.90", resourceCulture);
            }
        }
        
        public static string EnrollmentStatus_98 {
            get {
                return ResourceManager.GetString("EnrollmentStatus.98", resourceCulture);
            }
        }
        
        public static string EnrollmentStatus_99 {
            get {
                return ResourceManager.GetString("EnrollmentStatus.99", resourceCulture);
            }
        }
        
        public static string EntityType_0 {
            get {
                return ResourceManager.GetString("EntityType.0", resourceCulture);
            }
        }
        
        public static string EntityType_1 {
            get {
                return ResourceManager.GetString("EntityType.1", resourceCulture);
            }
        }
        
        public static string EntityType_100 {
            get {
                return ResourceManager.GetString("EntityType.100", resourceCulture);
            }
        }
        
        public static string EntityType_1000 {
            get {
                return ResourceManager.GetString("EntityType.1000", resourceCulture);
            }
        }
        
        public static string EntityType_110 {
            get {
                return ResourceManager.GetString("EntityType.110", resourceCulture);
            }
        }
        
        public static string EntityType_1100 {
            get {
                return ResourceManager.GetString("EntityType.1100", resourceCulture);
            }
        }
        
        public static string EntityType_120 {
            get {
                return ResourceManager.GetString("EntityType.120", resourceCulture);
            }
        }
        
        public static string EntityType_1200 {
            get {
                return ResourceManager.GetString("EntityType.1200", resourceCulture);
            }
        }
        
        public static string EntityType_130 {
            get {
                return ResourceManager.GetString("EntityType.130", resourceCulture);
            }
        }
        
        public static string EntityType_140 {
            get {
                return ResourceManager.GetString("EntityType.140", resourceCulture);
            }
        }
        
        public static string EntityType_150 {
            get {
                return ResourceManager.GetString("EntityType.150", resourceCulture);
            }
        }
        
        public static string EntityType_160 {
            get {
                return ResourceManager.GetString("EntityType.160", resourceCulture);
            }
        }
        
        public static string EntityType_170 {
            get {
                return ResourceManager.GetString("EntityType.170", resourceCulture);
            }
        }
        
        public static string EntityType_2 {
            get {
                return ResourceManager.GetString("EntityType.2", resourceCulture);
            }
        }
        
        public static string EntityType_200 {
            get {
                return ResourceManager.GetString("EntityType.200", resourceCulture);
            }
        }
        
        public static string EntityType_2000 {
            get {
                return ResourceManager.GetString("EntityType.2000", resourceCulture);
            }
        }
        
        public static string EntityType_210 {
            get {
                return ResourceManager.GetString("EntityType.210", resourceCulture);
            }
        }
        
        public static string EntityType_2100 {
            get {
                return ResourceManager.GetString("EntityType.2100", resourceCulture);
            }
        }
        
        public static string EntityType_2200 {
            get {
                return ResourceManager.GetString("EntityType.2200", resourceCulture);
            }
        }
        
        public static string EntityType_250 {
            get {
                return ResourceManager.GetString("EntityType.250", resourceCulture);
            }
        }
        
        public static string EntityType_300 {
            get {
                return ResourceManager.GetString("EntityType.300", resourceCulture);
            }
        }
        
        public static string EntityType_3000 {
            get {
                return ResourceManager.GetString("EntityType.3000", resourceCulture);
            }
        }
        
        public static string EntityType_4 {
            get {
                return ResourceManager.GetString("EntityType.4", resourceCulture);
            }
        }
        
        public static string EntityType_4000 {
            get {
                return ResourceManager.GetString("EntityType.4000", resourceCulture);
            }
        }
        
        public static string EntityType_4100 {
            get {
                return ResourceManager.GetString("EntityType.4100", resourceCulture);
            }
        }
        
        public static string EntityType_4200 {
            get {
                return ResourceManager.GetString("EntityType.4200", resourceCulture);
            }
        }
        
        public static string EntityType_5000 {
            get {
                return ResourceManager.GetString("EntityType.5000", resourceCulture);
            }
        }
        
        public static string EntityType_6100 {
            get {
                return ResourceManager.GetString("EntityType.6100", resourceCulture);
            }
        }
        
        public static string EntityType_6200 {
            get {
                return ResourceManager.GetString("EntityType.6200", resourceCulture);
            }
        }
        
        public static string EntityType_6300 {
            get {
                return ResourceManager.GetString("EntityType.6300", resourceCulture);
            }
        }
        
        public static string EntityType_6400 {
            get {
                return ResourceManager.GetString("EntityType.6400", resourceCulture);
            }
        }
        
        public static string EntityType_7000 {
            get {
                return ResourceManager.GetString("EntityType.7000", resourceCulture);
            }
        }
        
        public static string EntityType_8 {
            get {
                return ResourceManager.GetString("EntityType.8", resourceCulture);
            }
        }
        
        public static string EntityType_8000 {
            get {
                return ResourceManager.GetString("EntityType.8000", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_0 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.0", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_1 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.1", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_10 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.10", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_2 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.2", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_3 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.3", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_4 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.4", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_5 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.5", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_6 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.6", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_7 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.7", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_8 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.8", resourceCulture);
            }
        }
        
        public static string IntervalEncounterStatus_9 {
            get {
                return ResourceManager.GetString("IntervalEncounterStatus.9", resourceCulture);
            }
        }
        
        public static string IntervalTimeUnit_Days {
            get {
                return ResourceManager.GetString("IntervalTimeUnit.Days", resourceCulture);
            }
        }
        
        public static string IntervalTimeUnit_Months {
            get {
                return ResourceManager.GetString("IntervalTimeUnit.Months", resourceCulture);
            }
        }
        
        public static string IntervalTimeUnit_Weeks {
            get {
                return ResourceManager.GetString("IntervalTimeUnit.Weeks", resourceCulture);
            }
        }
        
        public static string IntervalTimeUnit_Years {
            get {
                return ResourceManager.GetString("IntervalTimeUnit.Years", resourceCulture);
            }
        }
        
        public static string IntervalType_1 {
            get {
                return ResourceManager.GetString("IntervalType.1", resourceCulture);
            }
        }
        
        public static string IntervalType_2 {
            get {
                return ResourceManager.GetString("IntervalType.2", resourceCulture);
            }
        }
        
        public static string Language_de_DE {
            get {
                return ResourceManager.GetString("Language.de-DE", resourceCulture);
            }
        }
        
        public static string Language_Default {
            get {
                return ResourceManager.GetString("Language.Default", resourceCulture);
            }
        }
        
        public static string Language_en_US {
            get {
                return ResourceManager.GetString("Language.en-US", resourceCulture);
            }
        }
        
        public static string Language_es_ES {
            get {
                return ResourceManager.GetString("Language.es-ES", resourceCulture);
            }
        }
        
        public static string Language_fr_FR {
            get {
                return ResourceManager.GetString("Language.fr-FR", resourceCulture);
            }
        }
        
        public static string MedicationEntityGroup_1 {
            get {
                return ResourceManager.GetString("MedicationEntityGroup.1", resourceCulture);
            }
        }
        
        public static string MedicationEntityGroup_2 {
            get {
                return ResourceManager.GetString("MedicationEntityGroup.2", resourceCulture);
            }
        }
        
        public static string OutputIntervalGroupOptions__1 {
            get {
                return ResourceManager.GetString("OutputIntervalGroupOptions.-1", resourceCulture);
            }
        }
        
        public static string OutputIntervalGroupOptions__2 {
            get {
                return ResourceManager.GetString("OutputIntervalGroupOptions.-2", resourceCulture);
            }
        }
        
        public static string OutputVariableType_0 {
            get {
                return ResourceManager.GetString("OutputVariableType.0", resourceCulture);
            }
        }
        
        public static string OutputVariableType_1 {
            get {
                return ResourceManager.GetString("OutputVariableType.1", resourceCulture);
            }
        }
        
        public static string OutputVariableType_2 {
            get {
                return ResourceManager.GetString("OutputVariableType.2", resourceCulture);
            }
        }
        
        public static string OutputVariableType_3 {
            get {
                return ResourceManager.GetString("OutputVariableType.3", resourceCulture);
            }
        }
        
        public static string OutputVariableType_4 {
            get {
                return ResourceManager.GetString("OutputVariableType.4", resourceCulture);
            }
        }
        
        public static string PageResolution_1 {
            get {
                return ResourceManager.GetString("PageResolution.1", resourceCulture);
            }
        }
        
        public static string PageResolution_2 {
            get {
                return ResourceManager.GetString("PageResolution.2", resourceCulture);
            }
        }
        
        public static string PageResolution_3 {
            get {
                return ResourceManager.GetString("PageResolution.3", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_0 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.0", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_1 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.1", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_2 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.2", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_3 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.3", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_4 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.4", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_5 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.5", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_6 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.6", resourceCulture);
            }
        }
        
        public static string ProjectChecklistWarningMessage_7 {
            get {
                return ResourceManager.GetString("ProjectChecklistWarningMessage.7", resourceCulture);
            }
        }
        
        public static string RandomizationMethod_1 {
            get {
                return ResourceManager.GetString("RandomizationMethod.1", resourceCulture);
            }
        }
        
        public static string RandomizationMethod_2 {
            get {
                return ResourceManager.GetString("RandomizationMethod.2", resourceCulture);
            }
        }
        
        public static string RequiredType_1 {
            get {
                return ResourceManager.GetString("RequiredType.1", resourceCulture);
            }
        }
        
        public static string RequiredType_2 {
            get {
                return ResourceManager.GetString("RequiredType.2", resourceCulture);
            }
        }
        
        public static string RequiredType_3 {
            get {
                return ResourceManager.GetString("RequiredType.3", resourceCulture);
            }
        }
        
        public static string ScriptLanguage_1 {
            get {
                return ResourceManager.GetString("ScriptLanguage.1", resourceCulture);
            }
        }
        
        public static string ScriptLanguage_2 {
            get {
                return ResourceManager.GetString("ScriptLanguage.2", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__1 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-1", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__10 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-10", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__2 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-2", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__3 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-3", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__4 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-4", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__5 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-5", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__6 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-6", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__7 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-7", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__8 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-8", resourceCulture);
            }
        }
        
        public static string StandardReportDescription__9 {
            get {
                return ResourceManager.GetString("StandardReportDescription.-9", resourceCulture);
            }
        }
        
        public static string StandardReportName__1 {
            get {
                return ResourceManager.GetString("StandardReportName.-1", resourceCulture);
            }
        }
        
        public static string StandardReportName__10 {
            get {
                return ResourceManager.GetString("StandardReportName.-10", resourceCulture);
            }
        }
        
        public static string StandardReportName__2 {
            get {
                return ResourceManager.GetString("StandardReportName.-2", resourceCulture);
            }
        }
        
        public static string StandardReportName__3 {
            get {
                return ResourceManager.GetString("StandardReportName.-3", resourceCulture);
            }
        }
        
        public static string StandardReportName__4 {
            get {
                return ResourceManager.GetString("StandardReportName.-4", resourceCulture);
            }
        }
        
        public static string StandardReportName__5 {
            get {
                return ResourceManager.GetString("StandardReportName.-5", resourceCulture);
            }
        }
        
        public static string StandardReportName__6 {
            get {
                return ResourceManager.GetString("StandardReportName.-6", resourceCulture);
            }
        }
        
        public static string StandardReportName__7 {
            get {
                return ResourceManager.GetString("StandardReportName.-7", resourceCulture);
            }
        }
        
        public static string StandardReportName__8 {
            get {
                return ResourceManager.GetString("StandardReportName.-8", resourceCulture);
            }
        }
        
        public static string StandardReportName__9 {
            get {
                return ResourceManager.GetString("StandardReportName.-9", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_0 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.0", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_1 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.1", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_2 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.2", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_3 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.3", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_4 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.4", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_5 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.5", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_6 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.6", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_7 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.7", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_8 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.8", resourceCulture);
            }
        }
        
        public static string SubjectIntervalStatus_9 {
            get {
                return ResourceManager.GetString("SubjectIntervalStatus.9", resourceCulture);
            }
        }
        
        public static string SubjectSearchType_1 {
            get {
                return ResourceManager.GetString("SubjectSearchType.1", resourceCulture);
            }
        }
        
        public static string SubjectSearchType_2 {
            get {
                return ResourceManager.GetString("SubjectSearchType.2", resourceCulture);
            }
        }
        
        public static string SubjectSearchType_3 {
            get {
                return ResourceManager.GetString("SubjectSearchType.3", resourceCulture);
            }
        }
        
        public static string TaskFilterDateRangeType_1 {
            get {
                return ResourceManager.GetString("TaskFilterDateRangeType.1", resourceCulture);
            }
        }
        
        public static string TaskFilterDateRangeType_2 {
            get {
                return ResourceManager.GetString("TaskFilterDateRangeType.2", resourceCulture);
            }
        }
        
        public static string TaskFilterDateRangeType_3 {
            get {
                return ResourceManager.GetString("TaskFilterDateRangeType.3", resourceCulture);
            }
        }
        
        public static string TaskFilterDateRangeType_4 {
            get {
                return ResourceManager.GetString("TaskFilterDateRangeType.4", resourceCulture);
            }
        }
        
        public static string TaskPriority_1 {
            get {
                return ResourceManager.GetString("TaskPriority.1", resourceCulture);
            }
        }
        
        public static string TaskPriority_2 {
            get {
                return ResourceManager.GetString("TaskPriority.2", resourceCulture);
            }
        }
        
        public static string TaskPriority_3 {
            get {
                return ResourceManager.GetString("TaskPriority.3", resourceCulture);
            }
        }
        
        public static string TaskPriority_99 {
            get {
                return ResourceManager.GetString("TaskPriority.99", resourceCulture);
            }
        }
        
        public static string TaskStatus__99 {
            get {
                return ResourceManager.GetString("TaskStatus.-99", resourceCulture);
            }
        }
        
        public static string TaskStatus_0 {
            get {
                return ResourceManager.GetString("TaskStatus.0", resourceCulture);
            }
        }
        
        public static string TaskStatus_1 {
            get {
                return ResourceManager.GetString("TaskStatus.1", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_application {
            get {
                return ResourceManager.GetString("UnitOfMeasure.application", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_cap {
            get {
                return ResourceManager.GetString("UnitOfMeasure.cap", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_g {
            get {
                return ResourceManager.GetString("UnitOfMeasure.g", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_Gtt {
            get {
                return ResourceManager.GetString("UnitOfMeasure.Gtt", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_IU {
            get {
                return ResourceManager.GetString("UnitOfMeasure.IU", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_L {
            get {
                return ResourceManager.GetString("UnitOfMeasure.L", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_mcg {
            get {
                return ResourceManager.GetString("UnitOfMeasure.mcg", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_mcg_kg_min {
            get {
                return ResourceManager.GetString("UnitOfMeasure.mcg/kg/min", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_mcg_min {
            get {
                return ResourceManager.GetString("UnitOfMeasure.mcg/min", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_mEq {
            get {
                return ResourceManager.GetString("UnitOfMeasure.mEq", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_mg {
            get {
                return ResourceManager.GetString("UnitOfMeasure.mg", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_mL {
            get {
                return ResourceManager.GetString("UnitOfMeasure.mL", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_Mmol {
            get {
                return ResourceManager.GetString("UnitOfMeasure.Mmol", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_ng_kg_min {
            get {
                return ResourceManager.GetString("UnitOfMeasure.ng/kg/min", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_pack {
            get {
                return ResourceManager.GetString("UnitOfMeasure.pack", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_puff {
            get {
                return ResourceManager.GetString("UnitOfMeasure.puff", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_spray {
            get {
                return ResourceManager.GetString("UnitOfMeasure.spray", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_tab {
            get {
                return ResourceManager.GetString("UnitOfMeasure.tab", resourceCulture);
            }
        }
        
        public static string UnitOfMeasure_units {
            get {
                return ResourceManager.GetString("UnitOfMeasure.units", resourceCulture);
            }
        }
        
        public static string UserRole_1 {
            get {
                return ResourceManager.GetString("UserRole.1", resourceCulture);
            }
        }
        
        public static string UserRole_10 {
            get {
                return ResourceManager.GetString("UserRole.10", resourceCulture);
            }
        }
        
        public static string UserRole_11 {
            get {
                return ResourceManager.GetString("UserRole.11", resourceCulture);
            }
        }
        
        public static string UserRole_12 {
            get {
                return ResourceManager.GetString("UserRole.12", resourceCulture);
            }
        }
        
        public static string UserRole_13 {
            get {
                return ResourceManager.GetString("UserRole.13", resourceCulture);
            }
        }
        
        public static string UserRole_14 {
            get {
                return ResourceManager.GetString("UserRole.14", resourceCulture);
            }
        }
        
        public static string UserRole_15 {
            get {
                return ResourceManager.GetString("UserRole.15", resourceCulture);
            }
        }
        
        public static string UserRole_16 {
            get {
                return ResourceManager.GetString("UserRole.16", resourceCulture);
            }
        }
        
        public static string UserRole_2 {
            get {
                return ResourceManager.GetString("UserRole.2", resourceCulture);
            }
        }
        
        public static string UserRole_3 {
            get {
                return ResourceManager.GetString("UserRole.3", resourceCulture);
            }
        }
        
        public static string UserRole_4 {
            get {
                return ResourceManager.GetString("UserRole.4", resourceCulture);
            }
        }
        
        public static string UserRole_5 {
            get {
                return ResourceManager.GetString("UserRole.5", resourceCulture);
            }
        }
        
        public static string UserRole_6 {
            get {
                return ResourceManager.GetString("UserRole.6", resourceCulture);
            }
        }
        
        public static string UserRole_7 {
            get {
                return ResourceManager.GetString("UserRole.7", resourceCulture);
            }
        }
        
        public static string UserRole_8 {
            get {
                return ResourceManager.GetString("UserRole.8", resourceCulture);
            }
        }
        
        public static string UserRole_9 {
            get {
                return ResourceManager.GetString("UserRole.9", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterOperatorType_1 {
            get {
                return ResourceManager.GetString("VariableDetailFilterOperatorType.1", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterOperatorType_2 {
            get {
                return ResourceManager.GetString("VariableDetailFilterOperatorType.2", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterOperatorType_3 {
            get {
                return ResourceManager.GetString("VariableDetailFilterOperatorType.3", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterOperatorType_4 {
            get {
                return ResourceManager.GetString("VariableDetailFilterOperatorType.4", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterOperatorType_5 {
            get {
                return ResourceManager.GetString("VariableDetailFilterOperatorType.5", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterOperatorType_6 {
            get {
                return ResourceManager.GetString("VariableDetailFilterOperatorType.6", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterOperatorType_7 {
            get {
                return ResourceManager.GetString("VariableDetailFilterOperatorType.7", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterType_1 {
            get {
                return ResourceManager.GetString("VariableDetailFilterType.1", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterType_2 {
            get {
                return ResourceManager.GetString("VariableDetailFilterType.2", resourceCulture);
            }
        }
        
        public static string VariableDetailFilterType_3 {
            get {
                return ResourceManager.GetString("VariableDetailFilterType.3", resourceCulture);
            }
        }
        
        public static string VariableFinderSearchType_1 {
            get {
                return ResourceManager.GetString("VariableFinderSearchType.1", resourceCulture);
            }
        }
        
        public static string VariableFinderSearchType_2 {
            get {
                return ResourceManager.GetString("VariableFinderSearchType.2", resourceCulture);
            }
        }
        
        public static string VariableFinderSearchType_3 {
            get {
                return ResourceManager.GetString("VariableFinderSearchType.3", resourceCulture);
            }
        }
        
        public static string VariableGroupCategory_1 {
            get {
                return ResourceManager.GetString("VariableGroupCategory.1", resourceCulture);
            }
        }
        
        public static string VariableGroupCategory_2 {
            get {
                return ResourceManager.GetString("VariableGroupCategory.2", resourceCulture);
            }
        }
        
        public static string VariableGroupCategory_3 {
            get {
                return ResourceManager.GetString("VariableGroupCategory.3", resourceCulture);
            }
        }
        
        public static string VariableGroupCategory_4 {
            get {
                return ResourceManager.GetString("VariableGroupCategory.4", resourceCulture);
            }
        }
        
        public static string VariableGroupLayoutTemplate_0 {
            get {
                return ResourceManager.GetString("VariableGroupLayoutTemplate.0", resourceCulture);
            }
        }
        
        public static string VariableGroupLayoutTemplate_1 {
            get {
                return ResourceManager.GetString("VariableGroupLayoutTemplate.1", resourceCulture);
            }
        }
        
        public static string VariableGroupLayoutTemplate_3 {
            get {
                return ResourceManager.GetString("VariableGroupLayoutTemplate.3", resourceCulture);
            }
        }
        
        public static string VariableGroupLayoutTemplate_4 {
            get {
                return ResourceManager.GetString("VariableGroupLayoutTemplate.4", resourceCulture);
            }
        }
        
        public static string VariableGroupLayoutTemplate_99 {
            get {
                return ResourceManager.GetString("VariableGroupLayoutTemplate.99", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_0 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.0", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_1 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.1", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_2 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.2", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_3 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.3", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_6 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.6", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_7 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.7", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_8 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.8", resourceCulture);
            }
        }
        
        public static string VariableLayoutTemplate_99 {
            get {
                return ResourceManager.GetString("VariableLayoutTemplate.99", resourceCulture);
            }
        }
        
        public static string VariableType_1 {
            get {
                return ResourceManager.GetString("VariableType.1", resourceCulture);
            }
        }
        
        public static string VariableType_10 {
            get {
                return ResourceManager.GetString("VariableType.10", resourceCulture);
            }
        }
        
        public static string VariableType_11 {
            get {
                return ResourceManager.GetString("VariableType.11", resourceCulture);
            }
        }
        
        public static string VariableType_2 {
            get {
                return ResourceManager.GetString("VariableType.2", resourceCulture);
            }
        }
        
        public static string VariableType_3 {
            get {
                return ResourceManager.GetString("VariableType.3", resourceCulture);
            }
        }
        
        public static string VariableType_4 {
            get {
                return ResourceManager.GetString("VariableType.4", resourceCulture);
            }
        }
        
        public static string VariableType_5 {
            get {
                return ResourceManager.GetString("VariableType.5", resourceCulture);
            }
        }
        
        public static string VariableType_6 {
            get {
                return ResourceManager.GetString("VariableType.6", resourceCulture);
            }
        }
        
        public static string VariableType_7 {
            get {
                return ResourceManager.GetString("VariableType.7", resourceCulture);
            }
        }
        
        public static string VariableType_9 {
            get {
                return ResourceManager.GetString("VariableType.9", resourceCulture);
            }
        }
        
        public static string YesNo_False {
            get {
                return ResourceManager.GetString("YesNo.False", resourceCulture);
            }
        }
        
        public static string YesNo_True {
            get {
                return ResourceManager.GetString("YesNo.True", resourceCulture);
            }
        }
        
        public static string YesNoYesRecommended_False {
            get {
                return ResourceManager.GetString("YesNoYesRecommended.False", resourceCulture);
            }
        }
        
        public static string YesNoYesRecommended_True {
            get {
                return ResourceManager.GetString("YesNoYesRecommended.True", resourceCulture);
            }
        }
    }
}
