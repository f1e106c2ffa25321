namespace Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    internal class Entities {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Entities() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Entities", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AccountAttributes_Description {
            get {
                return ResourceManager.GetString("AccountAttributes.Description", resourceCulture);
            }
        }
        
        internal static string AccountAttributes_Icon {
            get {
                return ResourceManager.GetString("AccountAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string AccountAttributes_Text {
            get {
                return ResourceManager.GetString("AccountAttributes.Text", resourceCulture);
            }
        }
        
        internal static string AccountPreferences_Description {
            get {
                return ResourceManager.GetString("AccountPreferences.Description", resourceCulture);
            }
        }
        
        internal static string AccountPreferences_Icon {
            get {
                return ResourceManager.GetString("AccountPreferences.Icon", resourceCulture);
            }
        }
        
        internal static string AccountPreferences_Text {
            get {
                return ResourceManager.GetString("AccountPreferences.Text", resourceCulture);
            }
        }
        
        internal static string AccountRoleList_Description {
            get {
                return ResourceManager.GetString("AccountRoleList.Description", resourceCulture);
            }
        }
        
        internal static string AccountRoleList_Icon {
            get {
                return ResourceManager.GetString("AccountRoleList.Icon", resourceCulture);
            }
        }
        
        internal static string AccountRoleList_Text {
            get {
                return ResourceManager.GetString("AccountRoleList.Text", resourceCulture);
            }
        }
        
        internal static string AddAllSearchResults_Icon {
            get {
                return ResourceManager.GetString("AddAllSearchResults.Icon", resourceCulture);
            }
        }
        
        internal static string AddAllSearchResults_Text {
            get {
                return ResourceManager.GetString("AddAllSearchResults.Text", resourceCulture);
            }
        }
        
        internal static string AddAllSearchResults_Tooltip {
            get {
                return ResourceManager.GetString("AddAllSearchResults.Tooltip", resourceCulture);
            }
        }
        
        internal static string AddMedication_Icon {
            get {
                return ResourceManager.GetString("AddMedication.Icon", resourceCulture);
            }
        }
        
        internal static string AddMedication_Text {
            get {
                return ResourceManager.GetString("AddMedication.Text", resourceCulture);
            }
        }
        
        internal static string AddMedication_Tooltip {
            get {
                return ResourceManager.GetString("AddMedication.Tooltip", resourceCulture);
            }
        }
        
        internal static string AddUserDisabled_Icon {
            get {
                return ResourceManager.GetString("AddUserDisabled.Icon", resourceCulture);
            }
        }
        
        internal static string AddUserDisabled_Tooltip {
            get {
                return ResourceManager.GetString("AddUserDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string Add_Icon {
            get {
                return ResourceManager.GetString("Add.Icon", resourceCulture);
            }
        }
        
        internal static string Add_Tooltip {
            get {
                return ResourceManager.GetString("Add.Tooltip", resourceCulture);
            }
        }
        
        internal static string AdverseEventList_Description {
            get {
                return ResourceManager.GetString("AdverseEventList.Description", resourceCulture);
            }
        }
        
        internal static string AdverseEventList_Icon {
            get {
                return ResourceManager.GetString("AdverseEventList.Icon", resourceCulture);
            }
        }
        
        internal static string AdverseEventList_Text {
            get {
                return ResourceManager.GetString("AdverseEventList.Text", resourceCulture);
            }
        }
        
        internal static string AdverseEvent_Description {
            get {
                return ResourceManager.GetString("AdverseEvent.Description", resourceCulture);
            }
        }
        
        internal static string AdverseEvent_Icon {
            get {
                return ResourceManager.GetString("AdverseEvent.Icon", resourceCulture);
            }
        }
        
        internal static string AdverseEvent_Text {
            get {
                return ResourceManager.GetString("AdverseEvent.Text", resourceCulture);
            }
        }
        
        internal static string AliasList_Description {
            get {
                return ResourceManager.GetString("AliasList.Description", resourceCulture);
            }
        }
        
        internal static string AliasList_Icon {
            get {
                return ResourceManager.GetString("AliasList.Icon", resourceCulture);
            }
        }
        
        internal static string AliasList_Text {
            get {
                return ResourceManager.GetString("AliasList.Text", resourceCulture);
            }
        }
        
        internal static string AllRightsReserved_Text {
            get {
                return ResourceManager.GetString("AllRightsReserved.Text", resourceCulture);
            }
        }
        
        internal static string AscendingIndicator_Description {
            get {
                return ResourceManager.GetString("AscendingIndicator.Description", resourceCulture);
            }
        }
        
        internal static string AscendingIndicator_Icon {
            get {
                return ResourceManager.GetString("AscendingIndicator.Icon", resourceCulture);
            }
        }
        
        internal static string AssignMedication_Icon {
            get {
                return ResourceManager.GetString("AssignMedication.Icon", resourceCulture);
            }
        }
        
        internal static string AssignMedication_Text {
            get {
                return ResourceManager.GetString("AssignMedication.Text", resourceCulture);
            }
        }
        
        internal static string AssignMedication_Tooltip {
            get {
                return ResourceManager.GetString("AssignMedication.Tooltip", resourceCulture);
            }
        }
        
        internal static string AssignProjectIds_Confirmation {
            get {
                return ResourceManager.GetString("AssignProjectIds.Confirmation", resourceCulture);
            }
        }
        
        internal static string AssignProjectIds_Text {
            get {
                return ResourceManager.GetString("AssignProjectIds.Text", resourceCulture);
            }
        }
        
        internal static string AssignUniversalVariables_Icon {
            get {
                return ResourceManager.GetString("AssignUniversalVariables.Icon", resourceCulture);
            }
        }
        
        internal static string AssignUniversalVariables_Tooltip {
            get {
                return ResourceManager.GetString("AssignUniversalVariables.Tooltip", resourceCulture);
            }
        }
        
        internal static string Attributes_Icon {
            get {
                return ResourceManager.GetString("Attributes.Icon", resourceCulture);
            }
        }
        
        internal static string Attributes_Text {
            get {
                return ResourceManager.GetString("Attributes.Text", resourceCulture);
            }
        }
        
        internal static string Backup_Icon {
            get {
                return ResourceManager.GetString("Backup.Icon", resourceCulture);
            }
        }
        
        internal static string Backup_Text {
            get {
                return ResourceManager.GetString("Backup.Text", resourceCulture);
            }
        }
        
        internal static string Backup_Tooltip {
            get {
                return ResourceManager.GetString("Backup.Tooltip", resourceCulture);
            }
        }
        
        internal static string BatchLog_Description {
            get {
                return ResourceManager.GetString("BatchLog.Description", resourceCulture);
            }
        }
        
        internal static string BatchLog_Icon {
            get {
                return ResourceManager.GetString("BatchLog.Icon", resourceCulture);
            }
        }
        
        internal static string BatchLog_Text {
            get {
                return ResourceManager.GetString("BatchLog.Text", resourceCulture);
            }
        }
        
        internal static string BulkAssignProjectIds_Confirmation {
            get {
                return ResourceManager.GetString("BulkAssignProjectIds.Confirmation", resourceCulture);
            }
        }
        
        internal static string BulkAssignProjectIds_Text {
            get {
                return ResourceManager.GetString("BulkAssignProjectIds.Text", resourceCulture);
            }
        }
        
        internal static string BulkDataTools_Description {
            get {
                return ResourceManager.GetString("BulkDataTools.Description", resourceCulture);
            }
        }
        
        internal static string BulkDataTools_Icon {
            get {
                return ResourceManager.GetString("BulkDataTools.Icon", resourceCulture);
            }
        }
        
        internal static string BulkDataTools_Text {
            get {
                return ResourceManager.GetString("BulkDataTools.Text", resourceCulture);
            }
        }
        
        internal static string CannotBeDeleted_Tooltip {
            get {
                return ResourceManager.GetString("CannotBeDeleted.Tooltip", resourceCulture);
            }
        }
        
        internal static string CannotBeRemoved_Tooltip {
            get {
                return ResourceManager.GetString("CannotBeRemoved.Tooltip", resourceCulture);
            }
        }
        
        internal static string CannotBeUnassigned_Tooltip {
            get {
                return ResourceManager.GetString("CannotBeUnassigned.Tooltip", resourceCulture);
            }
        }
        
        internal static string CannotRemoveYourselfFromProject_Tooltip {
            get {
                return ResourceManager.GetString("CannotRemoveYourselfFromProject.Tooltip", resourceCulture);
            }
        }
        
        internal static string ChartAttributes_Description {
            get {
                return ResourceManager.GetString("ChartAttributes.Description", resourceCulture);
            }
        }
        
        internal static string ChartAttributes_Icon {
            get {
                return ResourceManager.GetString("ChartAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string ChartAttributes_Text {
            get {
                return ResourceManager.GetString("ChartAttributes.Text", resourceCulture);
            }
        }
        
        internal static string ChartDefinitionDesign_Description {
            get {
                return ResourceManager.GetString("ChartDefinitionDesign.Description", resourceCulture);
            }
        }
        
        internal static string ChartDefinitionDesign_Icon {
            get {
                return ResourceManager.GetString("ChartDefinitionDesign.Icon", resourceCulture);
            }
        }
        
        internal static string ChartDefinitionDesign_Text {
            get {
                return ResourceManager.GetString("ChartDefinitionDesign.Text", resourceCulture);
            }
        }
        
        internal static string ChartItemDefinition_Text {
            get {
                return ResourceManager.GetString("ChartItemDefinition.Text", resourceCulture);
            }
        }
        
        internal static string ChartItemList_Description {
            get {
                return ResourceManager.GetString("ChartItemList.Description", resourceCulture);
            }
        }
        
        internal static string ChartItemList_Icon {
            get {
                return ResourceManager.GetString("ChartItemList.Icon", resourceCulture);
            }
        }
        
        internal static string ChartItemList_Text {
            get {
                return ResourceManager.GetString("ChartItemList.Text", resourceCulture);
            }
        }
        
        internal static string ChartList_Description {
            get {
                return ResourceManager.GetString("ChartList.Description", resourceCulture);
            }
        }
        
        internal static string ChartList_Icon {
            get {
                return ResourceManager.GetString("ChartList.Icon", resourceCulture);
            }
        }
        
        internal static string ChartList_Text {
            get {
                return ResourceManager.GetString("ChartList.Text", resourceCulture);
            }
        }
        
        internal static string Chart_Text {
            get {
                return ResourceManager.GetString("Chart.Text", resourceCulture);
            }
        }
        
        internal static string ClearSearchResults_Icon {
            get {
                return ResourceManager.GetString("ClearSearchResults.Icon", resourceCulture);
            }
        }
        
        internal static string ClearSearchResults_Text {
            get {
                return ResourceManager.GetString("ClearSearchResults.Text", resourceCulture);
            }
        }
        
        internal static string ClearSearchResults_Tooltip {
            get {
                return ResourceManager.GetString("ClearSearchResults.Tooltip", resourceCulture);
            }
        }
        
        internal static string Configure_Icon {
            get {
                return ResourceManager.GetString("Configure.Icon", resourceCulture);
            }
        }
        
        internal static string Configure_Text {
            get {
                return ResourceManager.GetString("Configure.Text", resourceCulture);
            }
        }
        
        internal static string Configure_Tooltip {
            get {
                return ResourceManager.GetString("Configure.Tooltip", resourceCulture);
            }
        }
        
        internal static string CopyrightNotice_Text {
            get {
                return ResourceManager.GetString("CopyrightNotice.Text", resourceCulture);
            }
        }
        
        internal static string CopyVariables_Description {
            get {
                return ResourceManager.GetString("CopyVariables.Description", resourceCulture);
            }
        }
        
        internal static string CopyVariables_Icon {
            get {
                return ResourceManager.GetString("CopyVariables.Icon", resourceCulture);
            }
        }
        
        internal static string CopyVariables_Text {
            get {
                return ResourceManager.GetString("CopyVariables.Text", resourceCulture);
            }
        }
        
        internal static string Copy_Icon {
            get {
                return ResourceManager.GetString("Copy.Icon", resourceCulture);
            }
        }
        
        internal static string Copy_Text {
            get {
                return ResourceManager.GetString("Copy.Text", resourceCulture);
            }
        }
        
        internal static string Copy_Tooltip {
            get {
                return ResourceManager.GetString("Copy.Tooltip", resourceCulture);
            }
        }
        
        internal static string CsvExport_Icon {
            get {
                return ResourceManager.GetString("CsvExport.Icon", resourceCulture);
            }
        }
        
        internal static string CsvExport_Text {
            get {
                return ResourceManager.GetString("CsvExport.Text", resourceCulture);
            }
        }
        
        internal static string CsvExport_Tooltip {
            get {
                return ResourceManager.GetString("CsvExport.Tooltip", resourceCulture);
            }
        }
        
        internal static string CustomerList_Description {
            get {
                return ResourceManager.GetString("CustomerList.Description", resourceCulture);
            }
        }
        
        internal static string CustomerList_Icon {
            get {
                return ResourceManager.GetString("CustomerList.Icon", resourceCulture);
            }
        }
        
        internal static string CustomerList_Text {
            get {
                return ResourceManager.GetString("CustomerList.Text", resourceCulture);
            }
        }
        
        internal static string Customer_Text {
            get {
                return ResourceManager.GetString("Customer.Text", resourceCulture);
            }
        }
        
        internal static string Dashboard_Icon {
            get {
                return ResourceManager.GetString("Dashboard.Icon", resourceCulture);
            }
        }
        
        internal static string Dashboard_Text {
            get {
                return ResourceManager.GetString("Dashboard.Text", resourceCulture);
            }
        }
        
        internal static string DataManagementSubjectList_Description {
            get {
                return ResourceManager.GetString("DataManagementSubjectList.Description", resourceCulture);
            }
        }
        
        internal static string DataManagementSubjectList_Icon {
            get {
                return ResourceManager.GetString("DataManagementSubjectList.Icon", resourceCulture);
            }
        }
        
        internal static string DataManagementSubjectList_Text {
            get {
                return ResourceManager.GetString("DataManagementSubjectList.Text", resourceCulture);
            }
        }
        
        internal static string DataPager_Next_Text {
            get {
                return ResourceManager.GetString("DataPager.Next.Text", resourceCulture);
            }
        }
        
        internal static string DataPager_Previous_Text {
            get {
                return ResourceManager.GetString("DataPager.Previous.Text", resourceCulture);
            }
        }
        
        internal static string DataSetAttributes_Description {
            get {
                return ResourceManager.GetString("DataSetAttributes.Description", resourceCulture);
            }
        }
        
        internal static string DataSetAttributes_Icon {
            get {
                return ResourceManager.GetString("DataSetAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetAttributes_Text {
            get {
                return ResourceManager.GetString("DataSetAttributes.Text", resourceCulture);
            }
        }
        
        internal static string DataSetExportDownload_Description {
            get {
                return ResourceManager.GetString("DataSetExportDownload.Description", resourceCulture);
            }
        }
        
        internal static string DataSetExportDownload_Icon {
            get {
                return ResourceManager.GetString("DataSetExportDownload.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetExportDownload_Text {
            get {
                return ResourceManager.GetString("DataSetExportDownload.Text", resourceCulture);
            }
        }
        
        internal static string DataSetExportOptions_Description {
            get {
                return ResourceManager.GetString("DataSetExportOptions.Description", resourceCulture);
            }
        }
        
        internal static string DataSetExportOptions_Icon {
            get {
                return ResourceManager.GetString("DataSetExportOptions.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetExportOptions_Text {
            get {
                return ResourceManager.GetString("DataSetExportOptions.Text", resourceCulture);
            }
        }
        
        internal static string DataSetExportPreview_Description {
            get {
                return ResourceManager.GetString("DataSetExportPreview.Description", resourceCulture);
            }
        }
        
        internal static string DataSetExportPreview_Icon {
            get {
                return ResourceManager.GetString("DataSetExportPreview.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetExportPreview_Text {
            get {
                return ResourceManager.GetString("DataSetExportPreview.Text", resourceCulture);
            }
        }
        
        internal static string DataSetExport_Icon {
            get {
                return ResourceManager.GetString("DataSetExport.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetExport_Text {
            get {
                return ResourceManager.GetString("DataSetExport.Text", resourceCulture);
            }
        }
        
        internal static string DataSetIntervalList_Description {
            get {
                return ResourceManager.GetString("DataSetIntervalList.Description", resourceCulture);
            }
        }
        
        internal static string DataSetIntervalList_Icon {
            get {
                return ResourceManager.GetString("DataSetIntervalList.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetIntervalList_Text {
            get {
                return ResourceManager.GetString("DataSetIntervalList.Text", resourceCulture);
            }
        }
        
        internal static string DataSetList_Description {
            get {
                return ResourceManager.GetString("DataSetList.Description", resourceCulture);
            }
        }
        
        internal static string DataSetList_Icon {
            get {
                return ResourceManager.GetString("DataSetList.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetList_Text {
            get {
                return ResourceManager.GetString("DataSetList.Text", resourceCulture);
            }
        }
        
        internal static string DataSetVariableList_Description {
            get {
                return ResourceManager.GetString("DataSetVariableList.Description", resourceCulture);
            }
        }
        
        internal static string DataSetVariableList_Icon {
            get {
                return ResourceManager.GetString("DataSetVariableList.Icon", resourceCulture);
            }
        }
        
        internal static string DataSetVariableList_Text {
            get {
                return ResourceManager.GetString("DataSetVariableList.Text", resourceCulture);
            }
        }
        
        internal static string DataSet_Text {
            get {
                return ResourceManager.GetString("DataSet.Text", resourceCulture);
            }
        }
        
        internal static string DataViewAttributes_Description {
            get {
                return ResourceManager.GetString("DataViewAttributes.Description", resourceCulture);
            }
        }
        
        internal static string DataViewAttributes_Icon {
            get {
                return ResourceManager.GetString("DataViewAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string DataViewAttributes_Text {
            get {
                return ResourceManager.GetString("DataViewAttributes.Text", resourceCulture);
            }
        }
        
        internal static string DataViewDesign_Description {
            get {
                return ResourceManager.GetString("DataViewDesign.Description", resourceCulture);
            }
        }
        
        internal static string DataViewDesign_Icon {
            get {
                return ResourceManager.GetString("DataViewDesign.Icon", resourceCulture);
            }
        }
        
        internal static string DataViewDesign_Text {
            get {
                return ResourceManager.GetString("DataViewDesign.Text", resourceCulture);
            }
        }
        
        internal static string DataViewItemGroupByList_Description {
            get {
                return ResourceManager.GetString("DataViewItemGroupByList.Description", resourceCulture);
            }
        }
        
        internal static string DataViewItemGroupByList_Icon {
            get {
                return ResourceManager.GetString("DataViewItemGroupByList.Icon", resourceCulture);
            }
        }
        
        internal static string DataViewItemGroupByList_Text {
            get {
                return ResourceManager.GetString("DataViewItemGroupByList.Text", resourceCulture);
            }
        }
        
        internal static string DataViewItemGroupBy_Text {
            get {
                return ResourceManager.GetString("DataViewItemGroupBy.Text", resourceCulture);
            }
        }
        
        internal static string DataViewList_Description {
            get {
                return ResourceManager.GetString("DataViewList.Description", resourceCulture);
            }
        }
        
        internal static string DataViewList_Icon {
            get {
                return ResourceManager.GetString("DataViewList.Icon", resourceCulture);
            }
        }
        
        internal static string DataViewList_Text {
            get {
                return ResourceManager.GetString("DataViewList.Text", resourceCulture);
            }
        }
        
        internal static string DataViewPreview_Description {
            get {
                return ResourceManager.GetString("DataViewPreview.Description", resourceCulture);
            }
        }
        
        internal static string DataViewPreview_Icon {
            get {
                return ResourceManager.GetString("DataViewPreview.Icon", resourceCulture);
            }
        }
        
        internal static string DataViewPreview_Text {
            get {
                return ResourceManager.GetString("DataViewPreview.Text", resourceCulture);
            }
        }
        
        internal static string DataView_Text {
            get {
                return ResourceManager.GetString("DataView.Text", resourceCulture);
            }
        }
        
        internal static string DeleteCustomerDisabled_Tooltip {
            get {
                return ResourceManager.GetString("DeleteCustomerDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string DeleteDisabled_Icon {
            get {
                return ResourceManager.GetString("DeleteDisabled.Icon", resourceCulture);
            }
        }
        
        internal static string DeleteDisabled_Text {
            get {
                return ResourceManager.GetString("DeleteDisabled.Text", resourceCulture);
            }
        }
        
        internal static string DeleteEncounter_Confirmation {
            get {
                return ResourceManager.GetString("DeleteEncounter.Confirmation", resourceCulture);
            }
        }
        
        internal static string DeleteEncounter_Icon {
            get {
                return ResourceManager.GetString("DeleteEncounter.Icon", resourceCulture);
            }
        }
        
        internal static string DeleteEncounter_Tooltip {
            get {
                return ResourceManager.GetString("DeleteEncounter.Tooltip", resourceCulture);
            }
        }
        
        internal static string DeleteVersion_Confirmation {
            get {
                return ResourceManager.GetString("DeleteVersion.Confirmation", resourceCulture);
            }
        }
        
        internal static string DeleteVersion_Icon {
            get {
                return ResourceManager.GetString("DeleteVersion.Icon", resourceCulture);
            }
        }
        
        internal static string DeleteVersion_Text {
            get {
                return ResourceManager.GetString("DeleteVersion.Text", resourceCulture);
            }
        }
        
        internal static string DeleteVersion_Tooltip {
            get {
                return ResourceManager.GetString("DeleteVersion.Tooltip", resourceCulture);
            }
        }
        
        internal static string Delete_Confirmation {
            get {
                return ResourceManager.GetString("Delete.Confirmation", resourceCulture);
            }
        }
        
        internal static string Delete_Icon {
            get {
                return ResourceManager.GetString("Delete.Icon", resourceCulture);
            }
        }
        
        internal static string Delete_Text {
            get {
                return ResourceManager.GetString("Delete.Text", resourceCulture);
            }
        }
        
        internal static string Delete_Tooltip {
            get {
                return ResourceManager.GetString("Delete.Tooltip", resourceCulture);
            }
        }
        
        internal static string DescendingIndicator_Description {
            get {
                return ResourceManager.GetString("DescendingIndicator.Description", resourceCulture);
            }
        }
        
        internal static string DescendingIndicator_Icon {
            get {
                return ResourceManager.GetString("DescendingIndicator.Icon", resourceCulture);
            }
        }
        
        internal static string DescriptiveStatisticsVariableList_Description {
            get {
                return ResourceManager.GetString("DescriptiveStatisticsVariableList.Description", resourceCulture);
            }
        }
        
        internal static string DescriptiveStatisticsVariableList_Icon {
            get {
                return ResourceManager.GetString("DescriptiveStatisticsVariableList.Icon", resourceCulture);
            }
        }
        
        internal static string DescriptiveStatisticsVariableList_Text {
            get {
                return ResourceManager.GetString("DescriptiveStatisticsVariableList.Text", resourceCulture);
            }
        }
        
        internal static string DescriptiveStatistics_Description {
            get {
                return ResourceManager.GetString("DescriptiveStatistics.Description", resourceCulture);
            }
        }
        
        internal static string EncounterList_Description {
            get {
                return ResourceManager.GetString("EncounterList.Description", resourceCulture);
            }
        }
        
        internal static string EncounterList_Icon {
            get {
                return ResourceManager.GetString("EncounterList.Icon", resourceCulture);
            }
        }
        
        internal static string EncounterList_Text {
            get {
                return ResourceManager.GetString("EncounterList.Text", resourceCulture);
            }
        }
        
        internal static string EncounterVariableGroupList_Description {
            get {
                return ResourceManager.GetString("EncounterVariableGroupList.Description", resourceCulture);
            }
        }
        
        internal static string EncounterVariableGroupList_Icon {
            get {
                return ResourceManager.GetString("EncounterVariableGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string EncounterVariableGroupList_Text {
            get {
                return ResourceManager.GetString("EncounterVariableGroupList.Text", resourceCulture);
            }
        }
        
        internal static string EnrollSubject_Icon {
            get {
                return ResourceManager.GetString("EnrollSubject.Icon", resourceCulture);
            }
        }
        
        internal static string EnrollSubject_Text {
            get {
                return ResourceManager.GetString("EnrollSubject.Text", resourceCulture);
            }
        }
        
        internal static string EnrollSubject_Tooltip {
            get {
                return ResourceManager.GetString("EnrollSubject.Tooltip", resourceCulture);
            }
        }
        
        internal static string ExcelExport_Icon {
            get {
                return ResourceManager.GetString("ExcelExport.Icon", resourceCulture);
            }
        }
        
        internal static string ExcelExport_Text {
            get {
                return ResourceManager.GetString("ExcelExport.Text", resourceCulture);
            }
        }
        
        internal static string ExcelExport_Tooltip {
            get {
                return ResourceManager.GetString("ExcelExport.Tooltip", resourceCulture);
            }
        }
        
        internal static string ExecuteReport_Icon {
            get {
                return ResourceManager.GetString("ExecuteReport.Icon", resourceCulture);
            }
        }
        
        internal static string ExecuteReport_Tooltip {
            get {
                return ResourceManager.GetString("ExecuteReport.Tooltip", resourceCulture);
            }
        }
        
        internal static string ExportAllVariableGroups_Icon {
            get {
                return ResourceManager.GetString("ExportAllVariableGroups.Icon", resourceCulture);
            }
        }
        
        internal static string ExportAllVariableGroups_Tooltip {
            get {
                return ResourceManager.GetString("ExportAllVariableGroups.Tooltip", resourceCulture);
            }
        }
        
        internal static string ExportEncounterToPdf_Icon {
            get {
                return ResourceManager.GetString("ExportEncounterToPdf.Icon", resourceCulture);
            }
        }
        
        internal static string ExportEncounterToPdf_Text {
            get {
                return ResourceManager.GetString("ExportEncounterToPdf.Text", resourceCulture);
            }
        }
        
        internal static string ExportEncounterToPdf_Tooltip {
            get {
                return ResourceManager.GetString("ExportEncounterToPdf.Tooltip", resourceCulture);
            }
        }
        
        internal static string Export_Icon {
            get {
                return ResourceManager.GetString("Export.Icon", resourceCulture);
            }
        }
        
        internal static string Export_Text {
            get {
                return ResourceManager.GetString("Export.Text", resourceCulture);
            }
        }
        
        internal static string Export_Tooltip {
            get {
                return ResourceManager.GetString("Export.Tooltip", resourceCulture);
            }
        }
        
        internal static string Features_Icon {
            get {
                return ResourceManager.GetString("Features.Icon", resourceCulture);
            }
        }
        
        internal static string Features_Text {
            get {
                return ResourceManager.GetString("Features.Text", resourceCulture);
            }
        }
        
        internal static string FileList_Description {
            get {
                return ResourceManager.GetString("FileList.Description", resourceCulture);
            }
        }
        
        internal static string FileList_Icon {
            get {
                return ResourceManager.GetString("FileList.Icon", resourceCulture);
            }
        }
        
        internal static string FileList_Text {
            get {
                return ResourceManager.GetString("FileList.Text", resourceCulture);
            }
        }
        
        internal static string File_Text {
            get {
                return ResourceManager.GetString("File.Text", resourceCulture);
            }
        }
        
        internal static string FilterAliasList_Description {
            get {
                return ResourceManager.GetString("FilterAliasList.Description", resourceCulture);
            }
        }
        
        internal static string FilterAliasList_Icon {
            get {
                return ResourceManager.GetString("FilterAliasList.Icon", resourceCulture);
            }
        }
        
        internal static string FilterAliasList_Text {
            get {
                return ResourceManager.GetString("FilterAliasList.Text", resourceCulture);
            }
        }
        
        internal static string FilterAttributes_Description {
            get {
                return ResourceManager.GetString("FilterAttributes.Description", resourceCulture);
            }
        }
        
        internal static string FilterAttributes_Icon {
            get {
                return ResourceManager.GetString("FilterAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string FilterAttributes_Text {
            get {
                return ResourceManager.GetString("FilterAttributes.Text", resourceCulture);
            }
        }
        
        internal static string FilterList_Description {
            get {
                return ResourceManager.GetString("FilterList.Description", resourceCulture);
            }
        }
        
        internal static string FilterList_Icon {
            get {
                return ResourceManager.GetString("FilterList.Icon", resourceCulture);
            }
        }
        
        internal static string FilterList_Text {
            get {
                return ResourceManager.GetString("FilterList.Text", resourceCulture);
            }
        }
        
        internal static string Filter_Text {
            get {
                return ResourceManager.GetString("Filter.Text", resourceCulture);
            }
        }
        
        internal static string FindUsages_Icon {
            get {
                return ResourceManager.GetString("FindUsages.Icon", resourceCulture);
            }
        }
        
        internal static string FindUsages_Tooltip {
            get {
                return ResourceManager.GetString("FindUsages.Tooltip", resourceCulture);
            }
        }
        
        internal static string ForgotPassword_Text {
            get {
                return ResourceManager.GetString("ForgotPassword.Text", resourceCulture);
            }
        }
        
        internal static string IdentifyingSubjects_Description {
            get {
                return ResourceManager.GetString("IdentifyingSubjects.Description", resourceCulture);
            }
        }
        
        internal static string IdentifyingSubjects_Icon {
            get {
                return ResourceManager.GetString("IdentifyingSubjects.Icon", resourceCulture);
            }
        }
        
        internal static string IdentifyingSubjects_Text {
            get {
                return ResourceManager.GetString("IdentifyingSubjects.Text", resourceCulture);
            }
        }
        
        internal static string ImportMedications_Icon {
            get {
                return ResourceManager.GetString("ImportMedications.Icon", resourceCulture);
            }
        }
        
        internal static string ImportMedications_Tooltip {
            get {
                return ResourceManager.GetString("ImportMedications.Tooltip", resourceCulture);
            }
        }
        
        internal static string ImportProject_Description {
            get {
                return ResourceManager.GetString("ImportProject.Description", resourceCulture);
            }
        }
        
        internal static string ImportProject_Icon {
            get {
                return ResourceManager.GetString("ImportProject.Icon", resourceCulture);
            }
        }
        
        internal static string ImportProject_Text {
            get {
                return ResourceManager.GetString("ImportProject.Text", resourceCulture);
            }
        }
        
        internal static string ImportVariableGroups_Icon {
            get {
                return ResourceManager.GetString("ImportVariableGroups.Icon", resourceCulture);
            }
        }
        
        internal static string ImportVariableGroups_Tooltip {
            get {
                return ResourceManager.GetString("ImportVariableGroups.Tooltip", resourceCulture);
            }
        }
        
        internal static string IntervalAttributes_Description {
            get {
                return ResourceManager.GetString("IntervalAttributes.Description", resourceCulture);
            }
        }
        
        internal static string IntervalAttributes_Icon {
            get {
                return ResourceManager.GetString("IntervalAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string IntervalAttributes_Text {
            get {
                return ResourceManager.GetString("IntervalAttributes.Text", resourceCulture);
            }
        }
        
        internal static string IntervalExpression_Description {
            get {
                return ResourceManager.GetString("IntervalExpression.Description", resourceCulture);
            }
        }
        
        internal static string IntervalExpression_Icon {
            get {
                return ResourceManager.GetString("IntervalExpression.Icon", resourceCulture);
            }
        }
        
        internal static string IntervalExpression_Text {
            get {
                return ResourceManager.GetString("IntervalExpression.Text", resourceCulture);
            }
        }
        
        internal static string IntervalList_Description {
            get {
                return ResourceManager.GetString("IntervalList.Description", resourceCulture);
            }
        }
        
        internal static string IntervalList_Icon {
            get {
                return ResourceManager.GetString("IntervalList.Icon", resourceCulture);
            }
        }
        
        internal static string IntervalList_Text {
            get {
                return ResourceManager.GetString("IntervalList.Text", resourceCulture);
            }
        }
        
        internal static string IntervalVariableGroups_Description {
            get {
                return ResourceManager.GetString("IntervalVariableGroups.Description", resourceCulture);
            }
        }
        
        internal static string IntervalVariableGroups_Icon {
            get {
                return ResourceManager.GetString("IntervalVariableGroups.Icon", resourceCulture);
            }
        }
        
        internal static string IntervalVariableGroups_Text {
            get {
                return ResourceManager.GetString("IntervalVariableGroups.Text", resourceCulture);
            }
        }
        
        internal static string Interval_Text {
            get {
                return ResourceManager.GetString("Interval.Text", resourceCulture);
            }
        }
        
        internal static string ItemGroupBy_Icon {
            get {
                return ResourceManager.GetString("ItemGroupBy.Icon", resourceCulture);
            }
        }
        
        internal static string ItemGroupBy_Text {
            get {
                return ResourceManager.GetString("ItemGroupBy.Text", resourceCulture);
            }
        }
        
        internal static string ItemGroupBy_Tooltip {
            get {
                return ResourceManager.GetString("ItemGroupBy.Tooltip", resourceCulture);
            }
        }
        
        internal static string LoginButton_Text {
            get {
                return ResourceManager.GetString("LoginButton.Text", resourceCulture);
            }
        }
        
        internal static string MedicationAttributes_Description {
            get {
                return ResourceManager.GetString("MedicationAttributes.Description", resourceCulture);
            }
        }
        
        internal static string MedicationAttributes_Icon {
            get {
                return ResourceManager.GetString("MedicationAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string MedicationAttributes_Text {
            get {
                return ResourceManager.GetString("MedicationAttributes.Text", resourceCulture);
            }
        }
        
        internal static string MedicationClassList_Description {
            get {
                return ResourceManager.GetString("MedicationClassList.Description", resourceCulture);
            }
        }
        
        internal static string MedicationClassList_Icon {
            get {
                return ResourceManager.GetString("MedicationClassList.Icon", resourceCulture);
            }
        }
        
        internal static string MedicationClassList_Text {
            get {
                return ResourceManager.GetString("MedicationClassList.Text", resourceCulture);
            }
        }
        
        internal static string MedicationClassSelector_Text {
            get {
                return ResourceManager.GetString("MedicationClassSelector.Text", resourceCulture);
            }
        }
        
        internal static string MedicationClass_Text {
            get {
                return ResourceManager.GetString("MedicationClass.Text", resourceCulture);
            }
        }
        
        internal static string MedicationGroupAttributes_Description {
            get {
                return ResourceManager.GetString("MedicationGroupAttributes.Description", resourceCulture);
            }
        }
        
        internal static string MedicationGroupAttributes_Icon {
            get {
                return ResourceManager.GetString("MedicationGroupAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string MedicationGroupAttributes_Text {
            get {
                return ResourceManager.GetString("MedicationGroupAttributes.Text", resourceCulture);
            }
        }
        
        internal static string MedicationGroupList_Description {
            get {
                return ResourceManager.GetString("MedicationGroupList.Description", resourceCulture);
            }
        }
        
        internal static string MedicationGroupList_Icon {
            get {
                return ResourceManager.GetString("MedicationGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string MedicationGroupList_Text {
            get {
                return ResourceManager.GetString("MedicationGroupList.Text", resourceCulture);
            }
        }
        
        internal static string MedicationGroup_Text {
            get {
                return ResourceManager.GetString("MedicationGroup.Text", resourceCulture);
            }
        }
        
        internal static string MedicationHistory_Description {
            get {
                return ResourceManager.GetString("MedicationHistory.Description", resourceCulture);
            }
        }
        
        internal static string MedicationHistory_Icon {
            get {
                return ResourceManager.GetString("MedicationHistory.Icon", resourceCulture);
            }
        }
        
        internal static string MedicationHistory_Text {
            get {
                return ResourceManager.GetString("MedicationHistory.Text", resourceCulture);
            }
        }
        
        internal static string MedicationHistory_Tooltip {
            get {
                return ResourceManager.GetString("MedicationHistory.Tooltip", resourceCulture);
            }
        }
        
        internal static string MedicationList_Icon {
            get {
                return ResourceManager.GetString("MedicationList.Icon", resourceCulture);
            }
        }
        
        internal static string MedicationList_Text {
            get {
                return ResourceManager.GetString("MedicationList.Text", resourceCulture);
            }
        }
        
        internal static string Medication_Information_Text {
            get {
                return ResourceManager.GetString("Medication.Information.Text", resourceCulture);
            }
        }
        
        internal static string Medication_Text {
            get {
                return ResourceManager.GetString("Medication.Text", resourceCulture);
            }
        }
        
        internal static string MissingValueList_Description {
            get {
                return ResourceManager.GetString("MissingValueList.Description", resourceCulture);
            }
        }
        
        internal static string MissingValueList_Icon {
            get {
                return ResourceManager.GetString("MissingValueList.Icon", resourceCulture);
            }
        }
        
        internal static string MissingValueList_Text {
            get {
                return ResourceManager.GetString("MissingValueList.Text", resourceCulture);
            }
        }
        
        internal static string MissingValue_Icon {
            get {
                return ResourceManager.GetString("MissingValue.Icon", resourceCulture);
            }
        }
        
        internal static string MissingValue_Text {
            get {
                return ResourceManager.GetString("MissingValue.Text", resourceCulture);
            }
        }
        
        internal static string MoveLeft_Icon {
            get {
                return ResourceManager.GetString("MoveLeft.Icon", resourceCulture);
            }
        }
        
        internal static string MoveLeft_Text {
            get {
                return ResourceManager.GetString("MoveLeft.Text", resourceCulture);
            }
        }
        
        internal static string MoveLeft_Tooltip {
            get {
                return ResourceManager.GetString("MoveLeft.Tooltip", resourceCulture);
            }
        }
        
        internal static string MoveRight_Icon {
            get {
                return ResourceManager.GetString("MoveRight.Icon", resourceCulture);
            }
        }
        
        internal static string MoveRight_Text {
            get {
                return ResourceManager.GetString("MoveRight.Text", resourceCulture);
            }
        }
        
        internal static string MoveRight_Tooltip {
            get {
                return ResourceManager.GetString("MoveRight.Tooltip", resourceCulture);
            }
        }
        
        internal static string MyAccount_Text {
            get {
                return ResourceManager.GetString("MyAccount.Text", resourceCulture);
            }
        }
        
        internal static string NewChartDisabled_Icon {
            get {
                return ResourceManager.GetString("NewChartDisabled.Icon", resourceCulture);
            }
        }
        
        internal static string NewChartDisabled_Text {
            get {
                return ResourceManager.GetString("NewChartDisabled.Text", resourceCulture);
            }
        }
        
        internal static string NewChartDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewChartDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewChartItemDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewChartItemDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewDataViewDisabled_Icon {
            get {
                return ResourceManager.GetString("NewDataViewDisabled.Icon", resourceCulture);
            }
        }
        
        internal static string NewDataViewDisabled_Text {
            get {
                return ResourceManager.GetString("NewDataViewDisabled.Text", resourceCulture);
            }
        }
        
        internal static string NewDataViewDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewDataViewDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewEncounterDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewEncounterDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewIntervalDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewIntervalDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewProjectDisabled_Icon {
            get {
                return ResourceManager.GetString("NewProjectDisabled.Icon", resourceCulture);
            }
        }
        
        internal static string NewProjectDisabled_Text {
            get {
                return ResourceManager.GetString("NewProjectDisabled.Text", resourceCulture);
            }
        }
        
        internal static string NewProjectDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewProjectDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewTableDisabled_Icon {
            get {
                return ResourceManager.GetString("NewTableDisabled.Icon", resourceCulture);
            }
        }
        
        internal static string NewTableDisabled_Text {
            get {
                return ResourceManager.GetString("NewTableDisabled.Text", resourceCulture);
            }
        }
        
        internal static string NewTableDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewTableDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewUserDisabled_Icon {
            get {
                return ResourceManager.GetString("NewUserDisabled.Icon", resourceCulture);
            }
        }
        
        internal static string NewUserDisabled_Text {
            get {
                return ResourceManager.GetString("NewUserDisabled.Text", resourceCulture);
            }
        }
        
        internal static string NewUserDisabled_Tooltip {
            get {
                return ResourceManager.GetString("NewUserDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string NewVersion_Icon {
            get {
                return ResourceManager.GetString("NewVersion.Icon", resourceCulture);
            }
        }
        
        internal static string NewVersion_Text {
            get {
                return ResourceManager.GetString("NewVersion.Text", resourceCulture);
            }
        }
        
        internal static string NewVersion_Tooltip {
            get {
                return ResourceManager.GetString("NewVersion.Tooltip", resourceCulture);
            }
        }
        
        internal static string New_Icon {
            get {
                return ResourceManager.GetString("New.Icon", resourceCulture);
            }
        }
        
        internal static string New_Text {
            get {
                return ResourceManager.GetString("New.Text", resourceCulture);
            }
        }
        
        internal static string New_Tooltip {
            get {
                return ResourceManager.GetString("New.Tooltip", resourceCulture);
            }
        }
        
        internal static string NotificationEmailTemplate_Description {
            get {
                return ResourceManager.GetString("NotificationEmailTemplate.Description", resourceCulture);
            }
        }
        
        internal static string NotificationEmailTemplate_Icon {
            get {
                return ResourceManager.GetString("NotificationEmailTemplate.Icon", resourceCulture);
            }
        }
        
        internal static string NotificationEmailTemplate_Text {
            get {
                return ResourceManager.GetString("NotificationEmailTemplate.Text", resourceCulture);
            }
        }
        
        internal static string NotificationLog_Description {
            get {
                return ResourceManager.GetString("NotificationLog.Description", resourceCulture);
            }
        }
        
        internal static string NotificationLog_Icon {
            get {
                return ResourceManager.GetString("NotificationLog.Icon", resourceCulture);
            }
        }
        
        internal static string NotificationLog_Text {
            get {
                return ResourceManager.GetString("NotificationLog.Text", resourceCulture);
            }
        }
        
        internal static string Options_Icon {
            get {
                return ResourceManager.GetString("Options.Icon", resourceCulture);
            }
        }
        
        internal static string Options_Text {
            get {
                return ResourceManager.GetString("Options.Text", resourceCulture);
            }
        }
        
        internal static string OutlierIdentification_Description {
            get {
                return ResourceManager.GetString("OutlierIdentification.Description", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroupAttributes_Description {
            get {
                return ResourceManager.GetString("OutputIntervalGroupAttributes.Description", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroupAttributes_Icon {
            get {
                return ResourceManager.GetString("OutputIntervalGroupAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroupAttributes_Text {
            get {
                return ResourceManager.GetString("OutputIntervalGroupAttributes.Text", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroupList_Description {
            get {
                return ResourceManager.GetString("OutputIntervalGroupList.Description", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroupList_Icon {
            get {
                return ResourceManager.GetString("OutputIntervalGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroupList_Text {
            get {
                return ResourceManager.GetString("OutputIntervalGroupList.Text", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroup_Text {
            get {
                return ResourceManager.GetString("OutputIntervalGroup.Text", resourceCulture);
            }
        }
        
        internal static string OutputIntervalList_Description {
            get {
                return ResourceManager.GetString("OutputIntervalList.Description", resourceCulture);
            }
        }
        
        internal static string OutputIntervalList_Icon {
            get {
                return ResourceManager.GetString("OutputIntervalList.Icon", resourceCulture);
            }
        }
        
        internal static string OutputIntervalList_Text {
            get {
                return ResourceManager.GetString("OutputIntervalList.Text", resourceCulture);
            }
        }
        
        internal static string OutputInterval_Text {
            get {
                return ResourceManager.GetString("OutputInterval.Text", resourceCulture);
            }
        }
        
        internal static string PasswordRules_Icon {
            get {
                return ResourceManager.GetString("PasswordRules.Icon", resourceCulture);
            }
        }
        
        internal static string PasswordRules_Text {
            get {
                return ResourceManager.GetString("PasswordRules.Text", resourceCulture);
            }
        }
        
        internal static string PdfExport_Icon {
            get {
                return ResourceManager.GetString("PdfExport.Icon", resourceCulture);
            }
        }
        
        internal static string PdfExport_Tooltip {
            get {
                return ResourceManager.GetString("PdfExport.Tooltip", resourceCulture);
            }
        }
        
        internal static string PickListElementList_Description {
            get {
                return ResourceManager.GetString("PickListElementList.Description", resourceCulture);
            }
        }
        
        internal static string PickListElementList_Icon {
            get {
                return ResourceManager.GetString("PickListElementList.Icon", resourceCulture);
            }
        }
        
        internal static string PickListElementList_Text {
            get {
                return ResourceManager.GetString("PickListElementList.Text", resourceCulture);
            }
        }
        
        internal static string PicklistValuesToRecodeList_Description {
            get {
                return ResourceManager.GetString("PicklistValuesToRecodeList.Description", resourceCulture);
            }
        }
        
        internal static string PicklistValuesToRecodeList_Icon {
            get {
                return ResourceManager.GetString("PicklistValuesToRecodeList.Icon", resourceCulture);
            }
        }
        
        internal static string PicklistValuesToRecodeList_Text {
            get {
                return ResourceManager.GetString("PicklistValuesToRecodeList.Text", resourceCulture);
            }
        }
        
        internal static string Preferences_Icon {
            get {
                return ResourceManager.GetString("Preferences.Icon", resourceCulture);
            }
        }
        
        internal static string Preferences_Text {
            get {
                return ResourceManager.GetString("Preferences.Text", resourceCulture);
            }
        }
        
        internal static string PrintForms_Description {
            get {
                return ResourceManager.GetString("PrintForms.Description", resourceCulture);
            }
        }
        
        internal static string PrintForms_Icon {
            get {
                return ResourceManager.GetString("PrintForms.Icon", resourceCulture);
            }
        }
        
        internal static string PrintForms_Text {
            get {
                return ResourceManager.GetString("PrintForms.Text", resourceCulture);
            }
        }
        
        internal static string ProjectAttributes_Description {
            get {
                return ResourceManager.GetString("ProjectAttributes.Description", resourceCulture);
            }
        }
        
        internal static string ProjectAttributes_Icon {
            get {
                return ResourceManager.GetString("ProjectAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectAttributes_Text {
            get {
                return ResourceManager.GetString("ProjectAttributes.Text", resourceCulture);
            }
        }
        
        internal static string ProjectChecklist_Icon {
            get {
                return ResourceManager.GetString("ProjectChecklist.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectChecklist_Text {
            get {
                return ResourceManager.GetString("ProjectChecklist.Text", resourceCulture);
            }
        }
        
        internal static string ProjectCustomAttributes_Description {
            get {
                return ResourceManager.GetString("ProjectCustomAttributes.Description", resourceCulture);
            }
        }
        
        internal static string ProjectCustomAttributes_Icon {
            get {
                return ResourceManager.GetString("ProjectCustomAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectCustomAttributes_Text {
            get {
                return ResourceManager.GetString("ProjectCustomAttributes.Text", resourceCulture);
            }
        }
        
        internal static string ProjectDashboard_Icon {
            get {
                return ResourceManager.GetString("ProjectDashboard.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectDashboard_Text {
            get {
                return ResourceManager.GetString("ProjectDashboard.Text", resourceCulture);
            }
        }
        
        internal static string ProjectFeatures_Description {
            get {
                return ResourceManager.GetString("ProjectFeatures.Description", resourceCulture);
            }
        }
        
        internal static string ProjectFeatures_Icon {
            get {
                return ResourceManager.GetString("ProjectFeatures.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectFeatures_Text {
            get {
                return ResourceManager.GetString("ProjectFeatures.Text", resourceCulture);
            }
        }
        
        internal static string ProjectGlobalCodeDescription {
            get {
                return ResourceManager.GetString("ProjectGlobalCodeDescription", resourceCulture);
            }
        }
        
        internal static string ProjectGlobalCode_Icon {
            get {
                return ResourceManager.GetString("ProjectGlobalCode.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectGlobalCode_Text {
            get {
                return ResourceManager.GetString("ProjectGlobalCode.Text", resourceCulture);
            }
        }
        
        internal static string ProjectList_Description {
            get {
                return ResourceManager.GetString("ProjectList.Description", resourceCulture);
            }
        }
        
        internal static string ProjectList_Icon {
            get {
                return ResourceManager.GetString("ProjectList.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectList_Text {
            get {
                return ResourceManager.GetString("ProjectList.Text", resourceCulture);
            }
        }
        
        internal static string ProjectOverviewVariableGroupList_Description {
            get {
                return ResourceManager.GetString("ProjectOverviewVariableGroupList.Description", resourceCulture);
            }
        }
        
        internal static string ProjectOverviewVariableGroupList_Icon {
            get {
                return ResourceManager.GetString("ProjectOverviewVariableGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectOverviewVariableGroupList_Text {
            get {
                return ResourceManager.GetString("ProjectOverviewVariableGroupList.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectVariableGroupList_Description {
            get {
                return ResourceManager.GetString("ProjectSubjectVariableGroupList.Description", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectVariableGroupList_Icon {
            get {
                return ResourceManager.GetString("ProjectSubjectVariableGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectVariableGroupList_Text {
            get {
                return ResourceManager.GetString("ProjectSubjectVariableGroupList.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectVariables_Description {
            get {
                return ResourceManager.GetString("ProjectSubjectVariables.Description", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectVariables_Icon {
            get {
                return ResourceManager.GetString("ProjectSubjectVariables.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectVariables_Text {
            get {
                return ResourceManager.GetString("ProjectSubjectVariables.Text", resourceCulture);
            }
        }
        
        internal static string ProjectUserList_Description {
            get {
                return ResourceManager.GetString("ProjectUserList.Description", resourceCulture);
            }
        }
        
        internal static string ProjectUserList_Icon {
            get {
                return ResourceManager.GetString("ProjectUserList.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectUserList_Text {
            get {
                return ResourceManager.GetString("ProjectUserList.Text", resourceCulture);
            }
        }
        
        internal static string ProjectVariableGroupList_Description {
            get {
                return ResourceManager.GetString("ProjectVariableGroupList.Description", resourceCulture);
            }
        }
        
        internal static string ProjectVariableGroupList_Icon {
            get {
                return ResourceManager.GetString("ProjectVariableGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string ProjectVariableGroupList_Text {
            get {
                return ResourceManager.GetString("ProjectVariableGroupList.Text", resourceCulture);
            }
        }
        
        internal static string Project_Text {
            get {
                return ResourceManager.GetString("Project.Text", resourceCulture);
            }
        }
        
        internal static string PublishVersion_Icon {
            get {
                return ResourceManager.GetString("PublishVersion.Icon", resourceCulture);
            }
        }
        
        internal static string PublishVersion_Text {
            get {
                return ResourceManager.GetString("PublishVersion.Text", resourceCulture);
            }
        }
        
        internal static string PublishVersion_Tooltip {
            get {
                return ResourceManager.GetString("PublishVersion.Tooltip", resourceCulture);
            }
        }
        
        internal static string QueryList_Description {
            get {
                return ResourceManager.GetString("QueryList.Description", resourceCulture);
            }
        }
        
        internal static string QueryList_Icon {
            get {
                return ResourceManager.GetString("QueryList.Icon", resourceCulture);
            }
        }
        
        internal static string QueryList_Text {
            get {
                return ResourceManager.GetString("QueryList.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributesView_Description {
            get {
                return ResourceManager.GetString("RandomizationAttributesView.Description", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributesView_Icon {
            get {
                return ResourceManager.GetString("RandomizationAttributesView.Icon", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributesView_Text {
            get {
                return ResourceManager.GetString("RandomizationAttributesView.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributesView_Tooltip {
            get {
                return ResourceManager.GetString("RandomizationAttributesView.Tooltip", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributes_Description {
            get {
                return ResourceManager.GetString("RandomizationAttributes.Description", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributes_Icon {
            get {
                return ResourceManager.GetString("RandomizationAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributes_Text {
            get {
                return ResourceManager.GetString("RandomizationAttributes.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationAttributes_Tooltip {
            get {
                return ResourceManager.GetString("RandomizationAttributes.Tooltip", resourceCulture);
            }
        }
        
        internal static string randomizations_configure_Tooltip {
            get {
                return ResourceManager.GetString("randomizations.configure.Tooltip", resourceCulture);
            }
        }
        
        internal static string RandomizeSubject_Icon {
            get {
                return ResourceManager.GetString("RandomizeSubject.Icon", resourceCulture);
            }
        }
        
        internal static string RandomizeSubject_Tooltip {
            get {
                return ResourceManager.GetString("RandomizeSubject.Tooltip", resourceCulture);
            }
        }
        
        internal static string RecodedValueList_Description {
            get {
                return ResourceManager.GetString("RecodedValueList.Description", resourceCulture);
            }
        }
        
        internal static string RecodedValueList_Icon {
            get {
                return ResourceManager.GetString("RecodedValueList.Icon", resourceCulture);
            }
        }
        
        internal static string RecodedValueList_Text {
            get {
                return ResourceManager.GetString("RecodedValueList.Text", resourceCulture);
            }
        }
        
        internal static string RecodeVariable_Icon {
            get {
                return ResourceManager.GetString("RecodeVariable.Icon", resourceCulture);
            }
        }
        
        internal static string RecodeVariable_Text {
            get {
                return ResourceManager.GetString("RecodeVariable.Text", resourceCulture);
            }
        }
        
        internal static string RecodeVariable_Tooltip {
            get {
                return ResourceManager.GetString("RecodeVariable.Tooltip", resourceCulture);
            }
        }
        
        internal static string RemoveAllSearchResults_Icon {
            get {
                return ResourceManager.GetString("RemoveAllSearchResults.Icon", resourceCulture);
            }
        }
        
        internal static string RemoveAllSearchResults_Text {
            get {
                return ResourceManager.GetString("RemoveAllSearchResults.Text", resourceCulture);
            }
        }
        
        internal static string RemoveAllSearchResults_Tooltip {
            get {
                return ResourceManager.GetString("RemoveAllSearchResults.Tooltip", resourceCulture);
            }
        }
        
        internal static string RemoveAllSubjectsFromProject_Confirmation {
            get {
                return ResourceManager.GetString("RemoveAllSubjectsFromProject.Confirmation", resourceCulture);
            }
        }
        
        internal static string RemoveAllSubjectsFromProject_Text {
            get {
                return ResourceManager.GetString("RemoveAllSubjectsFromProject.Text", resourceCulture);
            }
        }
        
        internal static string RemoveFromProject_Confirmation {
            get {
                return ResourceManager.GetString("RemoveFromProject.Confirmation", resourceCulture);
            }
        }
        
        internal static string RemoveFromProject_Icon {
            get {
                return ResourceManager.GetString("RemoveFromProject.Icon", resourceCulture);
            }
        }
        
        internal static string RemoveFromProject_Text {
            get {
                return ResourceManager.GetString("RemoveFromProject.Text", resourceCulture);
            }
        }
        
        internal static string RemoveFromProject_Tooltip {
            get {
                return ResourceManager.GetString("RemoveFromProject.Tooltip", resourceCulture);
            }
        }
        
        internal static string Remove_Confirmation {
            get {
                return ResourceManager.GetString("Remove.Confirmation", resourceCulture);
            }
        }
        
        internal static string Remove_Icon {
            get {
                return ResourceManager.GetString("Remove.Icon", resourceCulture);
            }
        }
        
        internal static string Remove_Tooltip {
            get {
                return ResourceManager.GetString("Remove.Tooltip", resourceCulture);
            }
        }
        
        internal static string ReportFooter_Text {
            get {
                return ResourceManager.GetString("ReportFooter.Text", resourceCulture);
            }
        }
        
        internal static string ReportList_Description {
            get {
                return ResourceManager.GetString("ReportList.Description", resourceCulture);
            }
        }
        
        internal static string ReportList_Icon {
            get {
                return ResourceManager.GetString("ReportList.Icon", resourceCulture);
            }
        }
        
        internal static string ReportList_Text {
            get {
                return ResourceManager.GetString("ReportList.Text", resourceCulture);
            }
        }
        
        internal static string ReportViewer_Description {
            get {
                return ResourceManager.GetString("ReportViewer.Description", resourceCulture);
            }
        }
        
        internal static string Report_Text {
            get {
                return ResourceManager.GetString("Report.Text", resourceCulture);
            }
        }
        
        internal static string ResetPasswordEmailTemplate_Subject_Text {
            get {
                return ResourceManager.GetString("ResetPasswordEmailTemplate.Subject.Text", resourceCulture);
            }
        }
        
        internal static string ResetPasswordEmailTemplate_Text {
            get {
                return ResourceManager.GetString("ResetPasswordEmailTemplate.Text", resourceCulture);
            }
        }
        
        internal static string Reset_Text {
            get {
                return ResourceManager.GetString("Reset.Text", resourceCulture);
            }
        }
        
        internal static string ReturnToLoginPage_Text {
            get {
                return ResourceManager.GetString("ReturnToLoginPage.Text", resourceCulture);
            }
        }
        
        internal static string RevertVersion_Confirmation {
            get {
                return ResourceManager.GetString("RevertVersion.Confirmation", resourceCulture);
            }
        }
        
        internal static string RevertVersion_Icon {
            get {
                return ResourceManager.GetString("RevertVersion.Icon", resourceCulture);
            }
        }
        
        internal static string RevertVersion_Text {
            get {
                return ResourceManager.GetString("RevertVersion.Text", resourceCulture);
            }
        }
        
        internal static string RevertVersion_Tooltip {
            get {
                return ResourceManager.GetString("RevertVersion.Tooltip", resourceCulture);
            }
        }
        
        internal static string Roles_Icon {
            get {
                return ResourceManager.GetString("Roles.Icon", resourceCulture);
            }
        }
        
        internal static string Roles_Text {
            get {
                return ResourceManager.GetString("Roles.Text", resourceCulture);
            }
        }
        
        internal static string SasExport_Icon {
            get {
                return ResourceManager.GetString("SasExport.Icon", resourceCulture);
            }
        }
        
        internal static string SasExport_Text {
            get {
                return ResourceManager.GetString("SasExport.Text", resourceCulture);
            }
        }
        
        internal static string SasExport_Tooltip {
            get {
                return ResourceManager.GetString("SasExport.Tooltip", resourceCulture);
            }
        }
        
        internal static string SasZipExport_Icon {
            get {
                return ResourceManager.GetString("SasZipExport.Icon", resourceCulture);
            }
        }
        
        internal static string SasZipExport_Text {
            get {
                return ResourceManager.GetString("SasZipExport.Text", resourceCulture);
            }
        }
        
        internal static string SasZipExport_Tooltip {
            get {
                return ResourceManager.GetString("SasZipExport.Tooltip", resourceCulture);
            }
        }
        
        internal static string ScreeningExpression_Description {
            get {
                return ResourceManager.GetString("ScreeningExpression.Description", resourceCulture);
            }
        }
        
        internal static string ScreeningExpression_Icon {
            get {
                return ResourceManager.GetString("ScreeningExpression.Icon", resourceCulture);
            }
        }
        
        internal static string ScreeningExpression_Text {
            get {
                return ResourceManager.GetString("ScreeningExpression.Text", resourceCulture);
            }
        }
        
        internal static string ScreenSubject_Icon {
            get {
                return ResourceManager.GetString("ScreenSubject.Icon", resourceCulture);
            }
        }
        
        internal static string ScreenSubject_Text {
            get {
                return ResourceManager.GetString("ScreenSubject.Text", resourceCulture);
            }
        }
        
        internal static string ScreenSubject_Tooltip {
            get {
                return ResourceManager.GetString("ScreenSubject.Tooltip", resourceCulture);
            }
        }
        
        internal static string SelectEntity_Icon {
            get {
                return ResourceManager.GetString("SelectEntity.Icon", resourceCulture);
            }
        }
        
        internal static string SelectEntity_Tooltip {
            get {
                return ResourceManager.GetString("SelectEntity.Tooltip", resourceCulture);
            }
        }
        
        internal static string SelectIntervals_Icon {
            get {
                return ResourceManager.GetString("SelectIntervals.Icon", resourceCulture);
            }
        }
        
        internal static string SelectIntervals_Tooltip {
            get {
                return ResourceManager.GetString("SelectIntervals.Tooltip", resourceCulture);
            }
        }
        
        internal static string SelectUniversalsCannotDeleteVariable_Tooltip {
            get {
                return ResourceManager.GetString("SelectUniversalsCannotDeleteVariable.Tooltip", resourceCulture);
            }
        }
        
        internal static string SelectUniversalsVariableList_Icon {
            get {
                return ResourceManager.GetString("SelectUniversalsVariableList.Icon", resourceCulture);
            }
        }
        
        internal static string SelectUniversalsVariableList_Text {
            get {
                return ResourceManager.GetString("SelectUniversalsVariableList.Text", resourceCulture);
            }
        }
        
        internal static string SessionExpirationMessage_Text {
            get {
                return ResourceManager.GetString("SessionExpirationMessage.Text", resourceCulture);
            }
        }
        
        internal static string SessionExpirationMessage_Tooltip {
            get {
                return ResourceManager.GetString("SessionExpirationMessage.Tooltip", resourceCulture);
            }
        }
        
        internal static string SessionList_Description {
            get {
                return ResourceManager.GetString("SessionList.Description", resourceCulture);
            }
        }
        
        internal static string SessionList_Icon {
            get {
                return ResourceManager.GetString("SessionList.Icon", resourceCulture);
            }
        }
        
        internal static string SessionList_Text {
            get {
                return ResourceManager.GetString("SessionList.Text", resourceCulture);
            }
        }
        
        internal static string Settings_Icon {
            get {
                return ResourceManager.GetString("Settings.Icon", resourceCulture);
            }
        }
        
        internal static string Settings_Text {
            get {
                return ResourceManager.GetString("Settings.Text", resourceCulture);
            }
        }
        
        internal static string ShowDistributions_Text {
            get {
                return ResourceManager.GetString("ShowDistributions.Text", resourceCulture);
            }
        }
        
        internal static string ShowTreatment_Icon {
            get {
                return ResourceManager.GetString("ShowTreatment.Icon", resourceCulture);
            }
        }
        
        internal static string ShowTreatment_Tooltip {
            get {
                return ResourceManager.GetString("ShowTreatment.Tooltip", resourceCulture);
            }
        }
        
        internal static string SignedVariableGroup_Icon {
            get {
                return ResourceManager.GetString("SignedVariableGroup.Icon", resourceCulture);
            }
        }
        
        internal static string SignedVariableGroup_Tooltip {
            get {
                return ResourceManager.GetString("SignedVariableGroup.Tooltip", resourceCulture);
            }
        }
        
        internal static string SiteList_Description {
            get {
                return ResourceManager.GetString("SiteList.Description", resourceCulture);
            }
        }
        
        internal static string SiteList_Icon {
            get {
                return ResourceManager.GetString("SiteList.Icon", resourceCulture);
            }
        }
        
        internal static string SiteList_Text {
            get {
                return ResourceManager.GetString("SiteList.Text", resourceCulture);
            }
        }
        
        internal static string Site_Text {
            get {
                return ResourceManager.GetString("Site.Text", resourceCulture);
            }
        }
        
        internal static string SpssExport_Icon {
            get {
                return ResourceManager.GetString("SpssExport.Icon", resourceCulture);
            }
        }
        
        internal static string SpssExport_Text {
            get {
                return ResourceManager.GetString("SpssExport.Text", resourceCulture);
            }
        }
        
        internal static string SpssExport_Tooltip {
            get {
                return ResourceManager.GetString("SpssExport.Tooltip", resourceCulture);
            }
        }
        
        internal static string StratificationFactors_Description {
            get {
                return ResourceManager.GetString("StratificationFactors.Description", resourceCulture);
            }
        }
        
        internal static string StratificationFactors_Icon {
            get {
                return ResourceManager.GetString("StratificationFactors.Icon", resourceCulture);
            }
        }
        
        internal static string StratificationFactors_Text {
            get {
                return ResourceManager.GetString("StratificationFactors.Text", resourceCulture);
            }
        }
        
        internal static string SubjectAccountInformation_Description {
            get {
                return ResourceManager.GetString("SubjectAccountInformation.Description", resourceCulture);
            }
        }
        
        internal static string SubjectAccountInformation_Icon {
            get {
                return ResourceManager.GetString("SubjectAccountInformation.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectAccountInformation_Text {
            get {
                return ResourceManager.GetString("SubjectAccountInformation.Text", resourceCulture);
            }
        }
        
        internal static string SubjectAccountSettings_Description {
            get {
                return ResourceManager.GetString("SubjectAccountSettings.Description", resourceCulture);
            }
        }
        
        internal static string SubjectAccountSettings_Icon {
            get {
                return ResourceManager.GetString("SubjectAccountSettings.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectAccountSettings_Text {
            get {
                return ResourceManager.GetString("SubjectAccountSettings.Text", resourceCulture);
            }
        }
        
        internal static string SubjectAttributes_Description {
            get {
                return ResourceManager.GetString("SubjectAttributes.Description", resourceCulture);
            }
        }
        
        internal static string SubjectAttributes_Icon {
            get {
                return ResourceManager.GetString("SubjectAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectAttributes_Text {
            get {
                return ResourceManager.GetString("SubjectAttributes.Text", resourceCulture);
            }
        }
        
        internal static string SubjectDataImportExamples_Icon {
            get {
                return ResourceManager.GetString("SubjectDataImportExamples.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectDataImportExamples_Text {
            get {
                return ResourceManager.GetString("SubjectDataImportExamples.Text", resourceCulture);
            }
        }
        
        internal static string SubjectList_Description {
            get {
                return ResourceManager.GetString("SubjectList.Description", resourceCulture);
            }
        }
        
        internal static string SubjectList_Icon {
            get {
                return ResourceManager.GetString("SubjectList.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectList_Text {
            get {
                return ResourceManager.GetString("SubjectList.Text", resourceCulture);
            }
        }
        
        internal static string SubjectMedicationList_Description {
            get {
                return ResourceManager.GetString("SubjectMedicationList.Description", resourceCulture);
            }
        }
        
        internal static string SubjectMedicationList_Icon {
            get {
                return ResourceManager.GetString("SubjectMedicationList.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectMedicationList_Text {
            get {
                return ResourceManager.GetString("SubjectMedicationList.Text", resourceCulture);
            }
        }
        
        internal static string SubjectMedication_Text {
            get {
                return ResourceManager.GetString("SubjectMedication.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReportAttributes_Description {
            get {
                return ResourceManager.GetString("SubjectReportAttributes.Description", resourceCulture);
            }
        }
        
        internal static string SubjectReportAttributes_Icon {
            get {
                return ResourceManager.GetString("SubjectReportAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectReportAttributes_Text {
            get {
                return ResourceManager.GetString("SubjectReportAttributes.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReportFooter_Description {
            get {
                return ResourceManager.GetString("SubjectReportFooter.Description", resourceCulture);
            }
        }
        
        internal static string SubjectReportFooter_Icon {
            get {
                return ResourceManager.GetString("SubjectReportFooter.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectReportFooter_Text {
            get {
                return ResourceManager.GetString("SubjectReportFooter.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReportHeader_Description {
            get {
                return ResourceManager.GetString("SubjectReportHeader.Description", resourceCulture);
            }
        }
        
        internal static string SubjectReportHeader_Icon {
            get {
                return ResourceManager.GetString("SubjectReportHeader.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectReportHeader_Text {
            get {
                return ResourceManager.GetString("SubjectReportHeader.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReportList_Description {
            get {
                return ResourceManager.GetString("SubjectReportList.Description", resourceCulture);
            }
        }
        
        internal static string SubjectReportList_Icon {
            get {
                return ResourceManager.GetString("SubjectReportList.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectReportList_Text {
            get {
                return ResourceManager.GetString("SubjectReportList.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReportOptions_Description {
            get {
                return ResourceManager.GetString("SubjectReportOptions.Description", resourceCulture);
            }
        }
        
        internal static string SubjectReportOptions_Icon {
            get {
                return ResourceManager.GetString("SubjectReportOptions.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectReportOptions_Text {
            get {
                return ResourceManager.GetString("SubjectReportOptions.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReportTemplates_Icon {
            get {
                return ResourceManager.GetString("SubjectReportTemplates.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectReportTemplates_Text {
            get {
                return ResourceManager.GetString("SubjectReportTemplates.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReport_Text {
            get {
                return ResourceManager.GetString("SubjectReport.Text", resourceCulture);
            }
        }
        
        internal static string SubjectsDue_Icon {
            get {
                return ResourceManager.GetString("SubjectsDue.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectsDue_Text {
            get {
                return ResourceManager.GetString("SubjectsDue.Text", resourceCulture);
            }
        }
        
        internal static string SubjectSearch_Description {
            get {
                return ResourceManager.GetString("SubjectSearch.Description", resourceCulture);
            }
        }
        
        internal static string SubjectSearch_Icon {
            get {
                return ResourceManager.GetString("SubjectSearch.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectSearch_Text {
            get {
                return ResourceManager.GetString("SubjectSearch.Text", resourceCulture);
            }
        }
        
        internal static string SubjectVariableGroupList_Description {
            get {
                return ResourceManager.GetString("SubjectVariableGroupList.Description", resourceCulture);
            }
        }
        
        internal static string SubjectVariableGroupList_Icon {
            get {
                return ResourceManager.GetString("SubjectVariableGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string SubjectVariableGroupList_Text {
            get {
                return ResourceManager.GetString("SubjectVariableGroupList.Text", resourceCulture);
            }
        }
        
        internal static string Subject_Description {
            get {
                return ResourceManager.GetString("Subject.Description", resourceCulture);
            }
        }
        
        internal static string Subject_Icon {
            get {
                return ResourceManager.GetString("Subject.Icon", resourceCulture);
            }
        }
        
        internal static string Subject_Text {
            get {
                return ResourceManager.GetString("Subject.Text", resourceCulture);
            }
        }
        
        internal static string Summary_Icon {
            get {
                return ResourceManager.GetString("Summary.Icon", resourceCulture);
            }
        }
        
        internal static string Summary_Text {
            get {
                return ResourceManager.GetString("Summary.Text", resourceCulture);
            }
        }
        
        internal static string SystemConfigurationSummary_Description {
            get {
                return ResourceManager.GetString("SystemConfigurationSummary.Description", resourceCulture);
            }
        }
        
        internal static string SystemConfigurationSummary_Icon {
            get {
                return ResourceManager.GetString("SystemConfigurationSummary.Icon", resourceCulture);
            }
        }
        
        internal static string SystemConfigurationSummary_Text {
            get {
                return ResourceManager.GetString("SystemConfigurationSummary.Text", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Description {
            get {
                return ResourceManager.GetString("SystemConfiguration.Description", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Icon {
            get {
                return ResourceManager.GetString("SystemConfiguration.Icon", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Text {
            get {
                return ResourceManager.GetString("SystemConfiguration.Text", resourceCulture);
            }
        }
        
        internal static string SystemMenuHelp_Text {
            get {
                return ResourceManager.GetString("SystemMenuHelp.Text", resourceCulture);
            }
        }
        
        internal static string SystemMenuLogout_Text {
            get {
                return ResourceManager.GetString("SystemMenuLogout.Text", resourceCulture);
            }
        }
        
        internal static string SystemMenuSupport_Text {
            get {
                return ResourceManager.GetString("SystemMenuSupport.Text", resourceCulture);
            }
        }
        
        internal static string SystemSetupDefault_Text {
            get {
                return ResourceManager.GetString("SystemSetupDefault.Text", resourceCulture);
            }
        }
        
        internal static string SystemTools_Description {
            get {
                return ResourceManager.GetString("SystemTools.Description", resourceCulture);
            }
        }
        
        internal static string SystemTools_Icon {
            get {
                return ResourceManager.GetString("SystemTools.Icon", resourceCulture);
            }
        }
        
        internal static string SystemTools_Text {
            get {
                return ResourceManager.GetString("SystemTools.Text", resourceCulture);
            }
        }
        
        internal static string TableList_Description {
            get {
                return ResourceManager.GetString("TableList.Description", resourceCulture);
            }
        }
        
        internal static string TableList_Icon {
            get {
                return ResourceManager.GetString("TableList.Icon", resourceCulture);
            }
        }
        
        internal static string TableList_Text {
            get {
                return ResourceManager.GetString("TableList.Text", resourceCulture);
            }
        }
        
        internal static string Table_Text {
            get {
                return ResourceManager.GetString("Table.Text", resourceCulture);
            }
        }
        
        internal static string TaskList_Description {
            get {
                return ResourceManager.GetString("TaskList.Description", resourceCulture);
            }
        }
        
        internal static string TaskList_Icon {
            get {
                return ResourceManager.GetString("TaskList.Icon", resourceCulture);
            }
        }
        
        internal static string TaskList_Text {
            get {
                return ResourceManager.GetString("TaskList.Text", resourceCulture);
            }
        }
        
        internal static string TaskSearch_Icon {
            get {
                return ResourceManager.GetString("TaskSearch.Icon", resourceCulture);
            }
        }
        
        internal static string TaskSearch_Text {
            get {
                return ResourceManager.GetString("TaskSearch.Text", resourceCulture);
            }
        }
        
        internal static string Task_Text {
            get {
                return ResourceManager.GetString("Task.Text", resourceCulture);
            }
        }
        
        internal static string TreatmentGroupList_Description {
            get {
                return ResourceManager.GetString("TreatmentGroupList.Description", resourceCulture);
            }
        }
        
        internal static string TreatmentGroupList_Icon {
            get {
                return ResourceManager.GetString("TreatmentGroupList.Icon", resourceCulture);
            }
        }
        
        internal static string TreatmentGroupList_Text {
            get {
                return ResourceManager.GetString("TreatmentGroupList.Text", resourceCulture);
            }
        }
        
        internal static string TreatmentGroup_Text {
            get {
                return ResourceManager.GetString("TreatmentGroup.Text", resourceCulture);
            }
        }
        
        internal static string UnAssign_Confirmation {
            get {
                return ResourceManager.GetString("UnAssign.Confirmation", resourceCulture);
            }
        }
        
        internal static string UnAssign_Icon {
            get {
                return ResourceManager.GetString("UnAssign.Icon", resourceCulture);
            }
        }
        
        internal static string UnAssign_Tooltip {
            get {
                return ResourceManager.GetString("UnAssign.Tooltip", resourceCulture);
            }
        }
        
        internal static string UnEnrollSubject_Icon {
            get {
                return ResourceManager.GetString("UnEnrollSubject.Icon", resourceCulture);
            }
        }
        
        internal static string UnEnrollSubject_Text {
            get {
                return ResourceManager.GetString("UnEnrollSubject.Text", resourceCulture);
            }
        }
        
        internal static string UnEnrollSubject_Tooltip {
            get {
                return ResourceManager.GetString("UnEnrollSubject.Tooltip", resourceCulture);
            }
        }
        
        internal static string UniversalVariables_Description {
            get {
                return ResourceManager.GetString("UniversalVariables.Description", resourceCulture);
            }
        }
        
        internal static string UniversalVariables_Icon {
            get {
                return ResourceManager.GetString("UniversalVariables.Icon", resourceCulture);
            }
        }
        
        internal static string UniversalVariables_Text {
            get {
                return ResourceManager.GetString("UniversalVariables.Text", resourceCulture);
            }
        }
        
        internal static string Unlock_Text {
            get {
                return ResourceManager.GetString("Unlock.Text", resourceCulture);
            }
        }
        
        internal static string UnPublishVersion_Icon {
            get {
                return ResourceManager.GetString("UnPublishVersion.Icon", resourceCulture);
            }
        }
        
        internal static string UnPublishVersion_Text {
            get {
                return ResourceManager.GetString("UnPublishVersion.Text", resourceCulture);
            }
        }
        
        internal static string UnPublishVersion_Tooltip {
            get {
                return ResourceManager.GetString("UnPublishVersion.Tooltip", resourceCulture);
            }
        }
        
        internal static string UnScreenSubject_Icon {
            get {
                return ResourceManager.GetString("UnScreenSubject.Icon", resourceCulture);
            }
        }
        
        internal static string UnScreenSubject_Text {
            get {
                return ResourceManager.GetString("UnScreenSubject.Text", resourceCulture);
            }
        }
        
        internal static string UnScreenSubject_Tooltip {
            get {
                return ResourceManager.GetString("UnScreenSubject.Tooltip", resourceCulture);
            }
        }
        
        internal static string UnSelectEntity_Icon {
            get {
                return ResourceManager.GetString("UnSelectEntity.Icon", resourceCulture);
            }
        }
        
        internal static string UnselectEntity_Tooltip {
            get {
                return ResourceManager.GetString("UnselectEntity.Tooltip", resourceCulture);
            }
        }
        
        internal static string UnsignedVariableGroup_Icon {
            get {
                return ResourceManager.GetString("UnsignedVariableGroup.Icon", resourceCulture);
            }
        }
        
        internal static string UnsignedVariableGroup_Tooltip {
            get {
                return ResourceManager.GetString("UnsignedVariableGroup.Tooltip", resourceCulture);
            }
        }
        
        internal static string UserDeleteDisabled_Tooltip {
            get {
                return ResourceManager.GetString("UserDeleteDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string UserList_Description {
            get {
                return ResourceManager.GetString("UserList.Description", resourceCulture);
            }
        }
        
        internal static string UserList_Icon {
            get {
                return ResourceManager.GetString("UserList.Icon", resourceCulture);
            }
        }
        
        internal static string UserList_Text {
            get {
                return ResourceManager.GetString("UserList.Text", resourceCulture);
            }
        }
        
        internal static string User_Text {
            get {
                return ResourceManager.GetString("User.Text", resourceCulture);
            }
        }
        
        internal static string VariableFinder_Description {
            get {
                return ResourceManager.GetString("VariableFinder.Description", resourceCulture);
            }
        }
        
        internal static string VariableFinder_Icon {
            get {
                return ResourceManager.GetString("VariableFinder.Icon", resourceCulture);
            }
        }
        
        internal static string VariableFinder_Text {
            get {
                return ResourceManager.GetString("VariableFinder.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroupAttributes_Description {
            get {
                return ResourceManager.GetString("VariableGroupAttributes.Description", resourceCulture);
            }
        }
        
        internal static string VariableGroupAttributes_Icon {
            get {
                return ResourceManager.GetString("VariableGroupAttributes.Icon", resourceCulture);
            }
        }
        
        internal static string VariableGroupAttributes_Text {
            get {
                return ResourceManager.GetString("VariableGroupAttributes.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroupDependencies_Icon {
            get {
                return ResourceManager.GetString("VariableGroupDependencies.Icon", resourceCulture);
            }
        }
        
        internal static string VariableGroupDependencies_Text {
            get {
                return ResourceManager.GetString("VariableGroupDependencies.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroupLayout_Description {
            get {
                return ResourceManager.GetString("VariableGroupLayout.Description", resourceCulture);
            }
        }
        
        internal static string VariableGroupLayout_Icon {
            get {
                return ResourceManager.GetString("VariableGroupLayout.Icon", resourceCulture);
            }
        }
        
        internal static string VariableGroupLayout_Text {
            get {
                return ResourceManager.GetString("VariableGroupLayout.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroupPreview_Icon {
            get {
                return ResourceManager.GetString("VariableGroupPreview.Icon", resourceCulture);
            }
        }
        
        internal static string VariableGroupPreview_Text {
            get {
                return ResourceManager.GetString("VariableGroupPreview.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroupQuickEdit_Icon {
            get {
                return ResourceManager.GetString("VariableGroupQuickEdit.Icon", resourceCulture);
            }
        }
        
        internal static string VariableGroupQuickEdit_Tooltip {
            get {
                return ResourceManager.GetString("VariableGroupQuickEdit.Tooltip", resourceCulture);
            }
        }
        
        internal static string VariableGroup_Text {
            get {
                return ResourceManager.GetString("VariableGroup.Text", resourceCulture);
            }
        }
        
        internal static string VariableHistory_Description {
            get {
                return ResourceManager.GetString("VariableHistory.Description", resourceCulture);
            }
        }
        
        internal static string VariableHistory_Icon {
            get {
                return ResourceManager.GetString("VariableHistory.Icon", resourceCulture);
            }
        }
        
        internal static string VariableHistory_Text {
            get {
                return ResourceManager.GetString("VariableHistory.Text", resourceCulture);
            }
        }
        
        internal static string VariableHistory_Tooltip {
            get {
                return ResourceManager.GetString("VariableHistory.Tooltip", resourceCulture);
            }
        }
        
        internal static string VariableInformation_Description {
            get {
                return ResourceManager.GetString("VariableInformation.Description", resourceCulture);
            }
        }
        
        internal static string VariableInformation_Icon {
            get {
                return ResourceManager.GetString("VariableInformation.Icon", resourceCulture);
            }
        }
        
        internal static string VariableInformation_Text {
            get {
                return ResourceManager.GetString("VariableInformation.Text", resourceCulture);
            }
        }
        
        internal static string VariableInformation_Tooltip {
            get {
                return ResourceManager.GetString("VariableInformation.Tooltip", resourceCulture);
            }
        }
        
        internal static string VariableList_Description {
            get {
                return ResourceManager.GetString("VariableList.Description", resourceCulture);
            }
        }
        
        internal static string VariableList_Icon {
            get {
                return ResourceManager.GetString("VariableList.Icon", resourceCulture);
            }
        }
        
        internal static string VariableList_Text {
            get {
                return ResourceManager.GetString("VariableList.Text", resourceCulture);
            }
        }
        
        internal static string VariableStatistics_Description {
            get {
                return ResourceManager.GetString("VariableStatistics.Description", resourceCulture);
            }
        }
        
        internal static string Variable_Text {
            get {
                return ResourceManager.GetString("Variable.Text", resourceCulture);
            }
        }
        
        internal static string WelcomeEmailTemplate_Description {
            get {
                return ResourceManager.GetString("WelcomeEmailTemplate.Description", resourceCulture);
            }
        }
        
        internal static string WelcomeEmailTemplate_Icon {
            get {
                return ResourceManager.GetString("WelcomeEmailTemplate.Icon", resourceCulture);
            }
        }
        
        internal static string WelcomeEmailTemplate_Text {
            get {
                return ResourceManager.GetString("WelcomeEmailTemplate.Text", resourceCulture);
            }
        }
        
        internal static string WordExport_Icon {
            get {
                return ResourceManager.GetString("WordExport.Icon", resourceCulture);
            }
        }
        
        internal static string WordExport_Text {
            get {
                return ResourceManager.GetString("WordExport.Text", resourceCulture);
            }
        }
        
        internal static string WordExport_Tooltip {
            get {
                return ResourceManager.GetString("WordExport.Tooltip", resourceCulture);
            }
        }
        
        internal static string WorkspaceDataSetAccessStatusGreen_Icon {
            get {
                return ResourceManager.GetString("WorkspaceDataSetAccessStatusGreen.Icon", resourceCulture);
            }
        }
        
        internal static string WorkspaceDataSetAccessStatusGreen_Text {
            get {
                return ResourceManager.GetString("WorkspaceDataSetAccessStatusGreen.Text", resourceCulture);
            }
        }
        
        internal static string WorkspaceDataSetAccessStatusGreen_Tooltip {
            get {
                return ResourceManager.GetString("WorkspaceDataSetAccessStatusGreen.Tooltip", resourceCulture);
            }
        }
        
        internal static string WorkspaceDataSetAccessStatusRed_Icon {
            get {
                return ResourceManager.GetString("WorkspaceDataSetAccessStatusRed.Icon", resourceCulture);
            }
        }
        
        internal static string WorkspaceDataSetAccessStatusRed_Text {
            get {
                return ResourceManager.GetString("WorkspaceDataSetAccessStatusRed.Text", resourceCulture);
            }
        }
        
        internal static string WorkspaceDataSetAccessStatusRed_Tooltip {
            get {
                return ResourceManager.GetString("WorkspaceDataSetAccessStatusRed.Tooltip", resourceCulture);
            }
        }
        
        internal static string WorkspaceList_Description {
            get {
                return ResourceManager.GetString("WorkspaceList.Description", resourceCulture);
            }
        }
        
        internal static string WorkspaceList_Icon {
            get {
                return ResourceManager.GetString("WorkspaceList.Icon", resourceCulture);
            }
        }
        
        internal static string WorkspaceList_Text {
            get {
                return ResourceManager.GetString("WorkspaceList.Text", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectAccessStatusGreen_Icon {
            get {
                return ResourceManager.GetString("WorkspaceProjectAccessStatusGreen.Icon", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectAccessStatusGreen_Text {
            get {
                return ResourceManager.GetString("WorkspaceProjectAccessStatusGreen.Text", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectAccessStatusGreen_Tooltip {
            get {
                return ResourceManager.GetString("WorkspaceProjectAccessStatusGreen.Tooltip", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectAccessStatusRed_Icon {
            get {
                return ResourceManager.GetString("WorkspaceProjectAccessStatusRed.Icon", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectAccessStatusRed_Text {
            get {
                return ResourceManager.GetString("WorkspaceProjectAccessStatusRed.Text", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectAccessStatusRed_Tooltip {
            get {
                return ResourceManager.GetString("WorkspaceProjectAccessStatusRed.Tooltip", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectList_Description {
            get {
                return ResourceManager.GetString("WorkspaceProjectList.Description", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectList_Icon {
            get {
                return ResourceManager.GetString("WorkspaceProjectList.Icon", resourceCulture);
            }
        }
        
        internal static string WorkspaceProjectList_Text {
            get {
                return ResourceManager.GetString("WorkspaceProjectList.Text", resourceCulture);
            }
        }
        
        internal static string WorkspaceUserList_Description {
            get {
                return ResourceManager.GetString("WorkspaceUserList.Description", resourceCulture);
            }
        }
        
        internal static string WorkspaceUserList_Icon {
            get {
                return ResourceManager.GetString("WorkspaceUserList.Icon", resourceCulture);
            }
        }
        
        internal static string WorkspaceUserList_Text {
            get {
                return ResourceManager.GetString("WorkspaceUserList.Text", resourceCulture);
            }
        }
        
        internal static string Workspace_Description {
            get {
                return ResourceManager.GetString("Workspace.Description", resourceCulture);
            }
        }
        
        internal static string Workspace_Icon {
            get {
                return ResourceManager.GetString("Workspace.Icon", resourceCulture);
            }
        }
        
        internal static string Workspace_Text {
            get {
                return ResourceManager.GetString("Workspace.Text", resourceCulture);
            }
        }
    }
}
