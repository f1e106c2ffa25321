namespace Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Labels {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Labels() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.Labels", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AbVersion_Text {
            get {
                return ResourceManager.GetString("AbVersion.Text", resourceCulture);
            }
        }
        
        internal static string AccountInactivityAllowedDays_Text {
            get {
                return ResourceManager.GetString("AccountInactivityAllowedDays.Text", resourceCulture);
            }
        }
        
        internal static string AccountLocked_Tooltip {
            get {
                return ResourceManager.GetString("AccountLocked.Tooltip", resourceCulture);
            }
        }
        
        internal static string Actions_Text {
            get {
                return ResourceManager.GetString("Actions.Text", resourceCulture);
            }
        }
        
        internal static string Action_Text {
            get {
                return ResourceManager.GetString("Action.Text", resourceCulture);
            }
        }
        
        internal static string Active_Text {
            get {
                return ResourceManager.GetString("Active.Text", resourceCulture);
            }
        }
        
        internal static string Actual_Text {
            get {
                return ResourceManager.GetString("Actual.Text", resourceCulture);
            }
        }
        
        internal static string Added_Text {
            get {
                return ResourceManager.GetString("Added.Text", resourceCulture);
            }
        }
        
        internal static string AddImportedMedicationsToProject_Text {
            get {
                return ResourceManager.GetString("AddImportedMedicationsToProject.Text", resourceCulture);
            }
        }
        
        internal static string AddPageBreakBeforeEachVariableGroup_Text {
            get {
                return ResourceManager.GetString("AddPageBreakBeforeEachVariableGroup.Text", resourceCulture);
            }
        }
        
        internal static string AddPageBreakBefore_Text {
            get {
                return ResourceManager.GetString("AddPageBreakBefore.Text", resourceCulture);
            }
        }
        
        internal static string Address_Text {
            get {
                return ResourceManager.GetString("Address.Text", resourceCulture);
            }
        }
        
        internal static string Add_Text {
            get {
                return ResourceManager.GetString("Add.Text", resourceCulture);
            }
        }
        
        internal static string AdeFailMessage_Text {
            get {
                return ResourceManager.GetString("AdeFailMessage.Text", resourceCulture);
            }
        }
        
        internal static string AdePassMessage_Text {
            get {
                return ResourceManager.GetString("AdePassMessage.Text", resourceCulture);
            }
        }
        
        internal static string AdministrationRoute_Text {
            get {
                return ResourceManager.GetString("AdministrationRoute.Text", resourceCulture);
            }
        }
        
        internal static string AdvancedSettings_Text {
            get {
                return ResourceManager.GetString("AdvancedSettings.Text", resourceCulture);
            }
        }
        
        internal static string AfterTargetRange_Text {
            get {
                return ResourceManager.GetString("AfterTargetRange.Text", resourceCulture);
            }
        }
        
        internal static string AggregationMethod_Text {
            get {
                return ResourceManager.GetString("AggregationMethod.Text", resourceCulture);
            }
        }
        
        internal static string AliasFirstName_Text {
            get {
                return ResourceManager.GetString("AliasFirstName.Text", resourceCulture);
            }
        }
        
        internal static string AliasLastName_Text {
            get {
                return ResourceManager.GetString("AliasLastName.Text", resourceCulture);
            }
        }
        
        internal static string Alias_Text {
            get {
                return ResourceManager.GetString("Alias.Text", resourceCulture);
            }
        }
        
        internal static string AllFixedIntervals_Text {
            get {
                return ResourceManager.GetString("AllFixedIntervals.Text", resourceCulture);
            }
        }
        
        internal static string AllowAnonymousDataEntry_Text {
            get {
                return ResourceManager.GetString("AllowAnonymousDataEntry.Text", resourceCulture);
            }
        }
        
        internal static string AllowDoubleDataEntryDisabled_Tooltip {
            get {
                return ResourceManager.GetString("AllowDoubleDataEntryDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string AllowDoubleDataEntry_Text {
            get {
                return ResourceManager.GetString("AllowDoubleDataEntry.Text", resourceCulture);
            }
        }
        
        internal static string AllowEditing_Text {
            get {
                return ResourceManager.GetString("AllowEditing.Text", resourceCulture);
            }
        }
        
        internal static string AllowOtherProjectsToCopy_Text {
            get {
                return ResourceManager.GetString("AllowOtherProjectsToCopy.Text", resourceCulture);
            }
        }
        
        internal static string AllowRegistration_Text {
            get {
                return ResourceManager.GetString("AllowRegistration.Text", resourceCulture);
            }
        }
        
        internal static string AllowRewardRedemption_Text {
            get {
                return ResourceManager.GetString("AllowRewardRedemption.Text", resourceCulture);
            }
        }
        
        internal static string AllowSecondaryEncounter_Text {
            get {
                return ResourceManager.GetString("AllowSecondaryEncounter.Text", resourceCulture);
            }
        }
        
        internal static string AllowSubjectsToCreate_Text {
            get {
                return ResourceManager.GetString("AllowSubjectsToCreate.Text", resourceCulture);
            }
        }
        
        internal static string AllowSubjectsToEnterData_Text {
            get {
                return ResourceManager.GetString("AllowSubjectsToEnterData.Text", resourceCulture);
            }
        }
        
        internal static string AllowSubjectsToExistDescription_Text {
            get {
                return ResourceManager.GetString("AllowSubjectsToExistDescription.Text", resourceCulture);
            }
        }
        
        internal static string AllowSubjectsToExist_Text {
            get {
                return ResourceManager.GetString("AllowSubjectsToExist.Text", resourceCulture);
            }
        }
        
        internal static string AllowSubjectsToLogin_Text {
            get {
                return ResourceManager.GetString("AllowSubjectsToLogin.Text", resourceCulture);
            }
        }
        
        internal static string AllSubjectAndProjectVariables_Text {
            get {
                return ResourceManager.GetString("AllSubjectAndProjectVariables.Text", resourceCulture);
            }
        }
        
        internal static string AllSubjects_Text {
            get {
                return ResourceManager.GetString("AllSubjects.Text", resourceCulture);
            }
        }
        
        internal static string All_Text {
            get {
                return ResourceManager.GetString("All.Text", resourceCulture);
            }
        }
        
        internal static string AnonymousDataEntry_Text {
            get {
                return ResourceManager.GetString("AnonymousDataEntry.Text", resourceCulture);
            }
        }
        
        internal static string AnswerControlSuffix_Text {
            get {
                return ResourceManager.GetString("AnswerControlSuffix.Text", resourceCulture);
            }
        }
        
        internal static string AnswerWidth_Text {
            get {
                return ResourceManager.GetString("AnswerWidth.Text", resourceCulture);
            }
        }
        
        internal static string Answer_Text {
            get {
                return ResourceManager.GetString("Answer.Text", resourceCulture);
            }
        }
        
        internal static string ApplicationSettings_Text {
            get {
                return ResourceManager.GetString("ApplicationSettings.Text", resourceCulture);
            }
        }
        
        internal static string ApplicationVersion_Text {
            get {
                return ResourceManager.GetString("ApplicationVersion.Text", resourceCulture);
            }
        }
        
        internal static string AreSubjectsScreenedDisabled_Tooltip {
            get {
                return ResourceManager.GetString("AreSubjectsScreenedDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string AreSubjectsScreened_Text {
            get {
                return ResourceManager.GetString("AreSubjectsScreened.Text", resourceCulture);
            }
        }
        
        internal static string AssignedTo_Text {
            get {
                return ResourceManager.GetString("AssignedTo.Text", resourceCulture);
            }
        }
        
        internal static string AssignProjectIdsDescription_Text {
            get {
                return ResourceManager.GetString("AssignProjectIdsDescription.Text", resourceCulture);
            }
        }
        
        internal static string AssignProjectIdsSuccessMessage_Text {
            get {
                return ResourceManager.GetString("AssignProjectIdsSuccessMessage.Text", resourceCulture);
            }
        }
        
        internal static string AssignProjectIds_Text {
            get {
                return ResourceManager.GetString("AssignProjectIds.Text", resourceCulture);
            }
        }
        
        internal static string AssignVariablesHere_Text {
            get {
                return ResourceManager.GetString("AssignVariablesHere.Text", resourceCulture);
            }
        }
        
        internal static string Attributes_Text {
            get {
                return ResourceManager.GetString("Attributes.Text", resourceCulture);
            }
        }
        
        internal static string AvailableToSubjects_Text {
            get {
                return ResourceManager.GetString("AvailableToSubjects.Text", resourceCulture);
            }
        }
        
        internal static string AvailableVariables_Text {
            get {
                return ResourceManager.GetString("AvailableVariables.Text", resourceCulture);
            }
        }
        
        internal static string BackColor_Text {
            get {
                return ResourceManager.GetString("BackColor.Text", resourceCulture);
            }
        }
        
        internal static string Background_Text {
            get {
                return ResourceManager.GetString("Background.Text", resourceCulture);
            }
        }
        
        internal static string Back_Text {
            get {
                return ResourceManager.GetString("Back.Text", resourceCulture);
            }
        }
        
        internal static string BatchLogType_Text {
            get {
                return ResourceManager.GetString("BatchLogType.Text", resourceCulture);
            }
        }
        
        internal static string BeforeTargetRange_Text {
            get {
                return ResourceManager.GetString("BeforeTargetRange.Text", resourceCulture);
            }
        }
        
        internal static string BeginDate_Text {
            get {
                return ResourceManager.GetString("BeginDate.Text", resourceCulture);
            }
        }
        
        internal static string BeginValue_Text {
            get {
                return ResourceManager.GetString("BeginValue.Text", resourceCulture);
            }
        }
        
        internal static string BlindingMethod_Text {
            get {
                return ResourceManager.GetString("BlindingMethod.Text", resourceCulture);
            }
        }
        
        internal static string BlockSizeInlineHelp_Text {
            get {
                return ResourceManager.GetString("BlockSizeInlineHelp.Text", resourceCulture);
            }
        }
        
        internal static string BlockSize_Text {
            get {
                return ResourceManager.GetString("BlockSize.Text", resourceCulture);
            }
        }
        
        internal static string Bytes_Text {
            get {
                return ResourceManager.GetString("Bytes.Text", resourceCulture);
            }
        }
        
        internal static string CalculatedVariableUpdateTitle_Text {
            get {
                return ResourceManager.GetString("CalculatedVariableUpdateTitle.Text", resourceCulture);
            }
        }
        
        internal static string CancelButton_Text {
            get {
                return ResourceManager.GetString("CancelButton.Text", resourceCulture);
            }
        }
        
        internal static string Cancel_Text {
            get {
                return ResourceManager.GetString("Cancel.Text", resourceCulture);
            }
        }
        
        internal static string CannotInactivateIfUsedInExpressionOrIntervalVariableSetting_Text {
            get {
                return ResourceManager.GetString("CannotInactivateIfUsedInExpressionOrIntervalVariableSetting.Text", resourceCulture);
            }
        }
        
        internal static string CategoryToDisplayPickList_Text {
            get {
                return ResourceManager.GetString("CategoryToDisplayPickList.Text", resourceCulture);
            }
        }
        
        internal static string Category_Text {
            get {
                return ResourceManager.GetString("Category.Text", resourceCulture);
            }
        }
        
        internal static string Causality_Text {
            get {
                return ResourceManager.GetString("Causality.Text", resourceCulture);
            }
        }
        
        internal static string ChangePassword_Text {
            get {
                return ResourceManager.GetString("ChangePassword.Text", resourceCulture);
            }
        }
        
        internal static string ChangeReason_Text {
            get {
                return ResourceManager.GetString("ChangeReason.Text", resourceCulture);
            }
        }
        
        internal static string ChartItemUpdateTitle_Text {
            get {
                return ResourceManager.GetString("ChartItemUpdateTitle.Text", resourceCulture);
            }
        }
        
        internal static string Clear_Text {
            get {
                return ResourceManager.GetString("Clear.Text", resourceCulture);
            }
        }
        
        internal static string Closable_Text {
            get {
                return ResourceManager.GetString("Closable.Text", resourceCulture);
            }
        }
        
        internal static string CloseDateHeader_Text {
            get {
                return ResourceManager.GetString("CloseDateHeader.Text", resourceCulture);
            }
        }
        
        internal static string Close_Text {
            get {
                return ResourceManager.GetString("Close.Text", resourceCulture);
            }
        }
        
        internal static string Code_Text {
            get {
                return ResourceManager.GetString("Code.Text", resourceCulture);
            }
        }
        
        internal static string CollapseIntervals_Text {
            get {
                return ResourceManager.GetString("CollapseIntervals.Text", resourceCulture);
            }
        }
        
        internal static string Color_Text {
            get {
                return ResourceManager.GetString("Color.Text", resourceCulture);
            }
        }
        
        internal static string ColumnHeader_Text {
            get {
                return ResourceManager.GetString("ColumnHeader.Text", resourceCulture);
            }
        }
        
        internal static string ColumnUpdate_Text {
            get {
                return ResourceManager.GetString("ColumnUpdate.Text", resourceCulture);
            }
        }
        
        internal static string Complete_Text {
            get {
                return ResourceManager.GetString("Complete.Text", resourceCulture);
            }
        }
        
        internal static string Completion_Text {
            get {
                return ResourceManager.GetString("Completion.Text", resourceCulture);
            }
        }
        
        internal static string ConfirmPassword_Text {
            get {
                return ResourceManager.GetString("ConfirmPassword.Text", resourceCulture);
            }
        }
        
        internal static string ConfirmSubjectStatusChangeReasonNo_Text {
            get {
                return ResourceManager.GetString("ConfirmSubjectStatusChangeReasonNo.Text", resourceCulture);
            }
        }
        
        internal static string ConfirmSubjectStatusChangeReasonYes_Text {
            get {
                return ResourceManager.GetString("ConfirmSubjectStatusChangeReasonYes.Text", resourceCulture);
            }
        }
        
        internal static string ConfirmSubjectStatusChange_Text {
            get {
                return ResourceManager.GetString("ConfirmSubjectStatusChange.Text", resourceCulture);
            }
        }
        
        internal static string ContinueButton_Text {
            get {
                return ResourceManager.GetString("ContinueButton.Text", resourceCulture);
            }
        }
        
        internal static string CopySuffix_Text {
            get {
                return ResourceManager.GetString("CopySuffix.Text", resourceCulture);
            }
        }
        
        internal static string Count_Text {
            get {
                return ResourceManager.GetString("Count.Text", resourceCulture);
            }
        }
        
        internal static string CreateSitesThatDoNotExist_Text {
            get {
                return ResourceManager.GetString("CreateSitesThatDoNotExist.Text", resourceCulture);
            }
        }
        
        internal static string CssClass_Text {
            get {
                return ResourceManager.GetString("CssClass.Text", resourceCulture);
            }
        }
        
        internal static string CurrentPassword_Text {
            get {
                return ResourceManager.GetString("CurrentPassword.Text", resourceCulture);
            }
        }
        
        internal static string CurrentRevision_Text {
            get {
                return ResourceManager.GetString("CurrentRevision.Text", resourceCulture);
            }
        }
        
        internal static string CurrentRevision_Tooltip {
            get {
                return ResourceManager.GetString("CurrentRevision.Tooltip", resourceCulture);
            }
        }
        
        internal static string CustomerId_Text {
            get {
                return ResourceManager.GetString("CustomerId.Text", resourceCulture);
            }
        }
        
        internal static string CustomerName_Text {
            get {
                return ResourceManager.GetString("CustomerName.Text", resourceCulture);
            }
        }
        
        internal static string DatabaseCredentials_Text {
            get {
                return ResourceManager.GetString("DatabaseCredentials.Text", resourceCulture);
            }
        }
        
        internal static string DatabaseInitialSize_Text {
            get {
                return ResourceManager.GetString("DatabaseInitialSize.Text", resourceCulture);
            }
        }
        
        internal static string DatabaseLocation_Text {
            get {
                return ResourceManager.GetString("DatabaseLocation.Text", resourceCulture);
            }
        }
        
        internal static string DatabaseTools_Text {
            get {
                return ResourceManager.GetString("DatabaseTools.Text", resourceCulture);
            }
        }
        
        internal static string DatabaseVersionCurrent_Text {
            get {
                return ResourceManager.GetString("DatabaseVersionCurrent.Text", resourceCulture);
            }
        }
        
        internal static string DatabaseVersion_Text {
            get {
                return ResourceManager.GetString("DatabaseVersion.Text", resourceCulture);
            }
        }
        
        internal static string Database_Text {
            get {
                return ResourceManager.GetString("Database.Text", resourceCulture);
            }
        }
        
        internal static string DataCollectionSummaryHeader_Text {
            get {
                return ResourceManager.GetString("DataCollectionSummaryHeader.Text", resourceCulture);
            }
        }
        
        internal static string DataCompletionStatusListHeader_Text {
            get {
                return ResourceManager.GetString("DataCompletionStatusListHeader.Text", resourceCulture);
            }
        }
        
        internal static string DataCompletionStatus_Text {
            get {
                return ResourceManager.GetString("DataCompletionStatus.Text", resourceCulture);
            }
        }
        
        internal static string DataCompletionStatus_Tooltip {
            get {
                return ResourceManager.GetString("DataCompletionStatus.Tooltip", resourceCulture);
            }
        }
        
        internal static string DataEntryOverride_Text {
            get {
                return ResourceManager.GetString("DataEntryOverride.Text", resourceCulture);
            }
        }
        
        internal static string DataEntryPrompt_Text {
            get {
                return ResourceManager.GetString("DataEntryPrompt.Text", resourceCulture);
            }
        }
        
        internal static string DataExportName_Text {
            get {
                return ResourceManager.GetString("DataExportName.Text", resourceCulture);
            }
        }
        
        internal static string DataSetIntervals_Text {
            get {
                return ResourceManager.GetString("DataSetIntervals.Text", resourceCulture);
            }
        }
        
        internal static string DataSet_Text {
            get {
                return ResourceManager.GetString("DataSet.Text", resourceCulture);
            }
        }
        
        internal static string DataViewColumnsHeading_Text {
            get {
                return ResourceManager.GetString("DataViewColumnsHeading.Text", resourceCulture);
            }
        }
        
        internal static string DataViewItemFilterInfo_Text {
            get {
                return ResourceManager.GetString("DataViewItemFilterInfo.Text", resourceCulture);
            }
        }
        
        internal static string DataViewItemGroupByList_Text {
            get {
                return ResourceManager.GetString("DataViewItemGroupByList.Text", resourceCulture);
            }
        }
        
        internal static string DataView_Text {
            get {
                return ResourceManager.GetString("DataView.Text", resourceCulture);
            }
        }
        
        internal static string DateFormat_Text {
            get {
                return ResourceManager.GetString("DateFormat.Text", resourceCulture);
            }
        }
        
        internal static string DateHeading_Text {
            get {
                return ResourceManager.GetString("DateHeading.Text", resourceCulture);
            }
        }
        
        internal static string Date_Text {
            get {
                return ResourceManager.GetString("Date.Text", resourceCulture);
            }
        }
        
        internal static string DaysOverduePartOneDay_Text {
            get {
                return ResourceManager.GetString("DaysOverduePartOneDay.Text", resourceCulture);
            }
        }
        
        internal static string DaysOverduePart_Text {
            get {
                return ResourceManager.GetString("DaysOverduePart.Text", resourceCulture);
            }
        }
        
        internal static string DaysOverdue_Text {
            get {
                return ResourceManager.GetString("DaysOverdue.Text", resourceCulture);
            }
        }
        
        internal static string DaysPasswordIsValid_Text {
            get {
                return ResourceManager.GetString("DaysPasswordIsValid.Text", resourceCulture);
            }
        }
        
        internal static string DaysPasswordIsValid_Tooltip {
            get {
                return ResourceManager.GetString("DaysPasswordIsValid.Tooltip", resourceCulture);
            }
        }
        
        internal static string DaysUntilDuePartOneDay_Text {
            get {
                return ResourceManager.GetString("DaysUntilDuePartOneDay.Text", resourceCulture);
            }
        }
        
        internal static string DaysUntilDuePart_Text {
            get {
                return ResourceManager.GetString("DaysUntilDuePart.Text", resourceCulture);
            }
        }
        
        internal static string Days_Overdue_Tooltip {
            get {
                return ResourceManager.GetString("Days Overdue.Tooltip", resourceCulture);
            }
        }
        
        internal static string DbConnectionString_Text {
            get {
                return ResourceManager.GetString("DbConnectionString.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_DataPointsEntered_Text {
            get {
                return ResourceManager.GetString("DDEDR.DataPointsEntered.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_DataPointsWithErrors_Text {
            get {
                return ResourceManager.GetString("DDEDR.DataPointsWithErrors.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_Date_Text {
            get {
                return ResourceManager.GetString("DDEDR.Date.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_PrimaryValue_Text {
            get {
                return ResourceManager.GetString("DDEDR.PrimaryValue.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_Project_Text {
            get {
                return ResourceManager.GetString("DDEDR.Project.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_SecondaryEncountersOmittedWarning_Text {
            get {
                return ResourceManager.GetString("DDEDR.SecondaryEncountersOmittedWarning.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_SecondaryValue_Text {
            get {
                return ResourceManager.GetString("DDEDR.SecondaryValue.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_SubjectErrorRate_Text {
            get {
                return ResourceManager.GetString("DDEDR.SubjectErrorRate.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_SubjectsInProject_Text {
            get {
                return ResourceManager.GetString("DDEDR.SubjectsInProject.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_SubjectsWithErrors_Text {
            get {
                return ResourceManager.GetString("DDEDR.SubjectsWithErrors.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_Subjects_Text {
            get {
                return ResourceManager.GetString("DDEDR.Subjects.Text", resourceCulture);
            }
        }
        
        internal static string DDEDR_VariableErrorRate_Text {
            get {
                return ResourceManager.GetString("DDEDR.VariableErrorRate.Text", resourceCulture);
            }
        }
        
        internal static string Deceased_Text {
            get {
                return ResourceManager.GetString("Deceased.Text", resourceCulture);
            }
        }
        
        internal static string DecimalPointsStandardDeviation_Text {
            get {
                return ResourceManager.GetString("DecimalPointsStandardDeviation.Text", resourceCulture);
            }
        }
        
        internal static string DecimalPoints_Text {
            get {
                return ResourceManager.GetString("DecimalPoints.Text", resourceCulture);
            }
        }
        
        internal static string DefaultAnswerWidth_Text {
            get {
                return ResourceManager.GetString("DefaultAnswerWidth.Text", resourceCulture);
            }
        }
        
        internal static string DefaultDateFormat_Text {
            get {
                return ResourceManager.GetString("DefaultDateFormat.Text", resourceCulture);
            }
        }
        
        internal static string DefaultPromptWidth_Text {
            get {
                return ResourceManager.GetString("DefaultPromptWidth.Text", resourceCulture);
            }
        }
        
        internal static string DefaultValue_Text {
            get {
                return ResourceManager.GetString("DefaultValue.Text", resourceCulture);
            }
        }
        
        internal static string Deleted_Text {
            get {
                return ResourceManager.GetString("Deleted.Text", resourceCulture);
            }
        }
        
        internal static string DeleteSubjectsOnlyInThisProject_Text {
            get {
                return ResourceManager.GetString("DeleteSubjectsOnlyInThisProject.Text", resourceCulture);
            }
        }
        
        internal static string Delete_Text {
            get {
                return ResourceManager.GetString("Delete.Text", resourceCulture);
            }
        }
        
        internal static string Description_Text {
            get {
                return ResourceManager.GetString("Description.Text", resourceCulture);
            }
        }
        
        internal static string Details_Text {
            get {
                return ResourceManager.GetString("Details.Text", resourceCulture);
            }
        }
        
        internal static string DeterminesScreeningStatus_Text {
            get {
                return ResourceManager.GetString("DeterminesScreeningStatus.Text", resourceCulture);
            }
        }
        
        internal static string Discontinued_Text {
            get {
                return ResourceManager.GetString("Discontinued.Text", resourceCulture);
            }
        }
        
        internal static string DisplayInListHeader_Text {
            get {
                return ResourceManager.GetString("DisplayInListHeader.Text", resourceCulture);
            }
        }
        
        internal static string DisplayName_Text {
            get {
                return ResourceManager.GetString("DisplayName.Text", resourceCulture);
            }
        }
        
        internal static string DisplayOnTimelineHeader_Text {
            get {
                return ResourceManager.GetString("DisplayOnTimelineHeader.Text", resourceCulture);
            }
        }
        
        internal static string DisplayOrderListHeader_Text {
            get {
                return ResourceManager.GetString("DisplayOrderListHeader.Text", resourceCulture);
            }
        }
        
        internal static string DisplayOrderListHeader_Tooltip {
            get {
                return ResourceManager.GetString("DisplayOrderListHeader.Tooltip", resourceCulture);
            }
        }
        
        internal static string DisplayOrder_Text {
            get {
                return ResourceManager.GetString("DisplayOrder.Text", resourceCulture);
            }
        }
        
        internal static string DisplayRequiredFieldIndicators_Text {
            get {
                return ResourceManager.GetString("DisplayRequiredFieldIndicators.Text", resourceCulture);
            }
        }
        
        internal static string DisplayRequiredFieldIndicator_Text {
            get {
                return ResourceManager.GetString("DisplayRequiredFieldIndicator.Text", resourceCulture);
            }
        }
        
        internal static string DisplayVariableNumbers_Text {
            get {
                return ResourceManager.GetString("DisplayVariableNumbers.Text", resourceCulture);
            }
        }
        
        internal static string DisplayWidthDefaultMessage_Text {
            get {
                return ResourceManager.GetString("DisplayWidthDefaultMessage.Text", resourceCulture);
            }
        }
        
        internal static string DisplayWidth_Text {
            get {
                return ResourceManager.GetString("DisplayWidth.Text", resourceCulture);
            }
        }
        
        internal static string Distribution_Text {
            get {
                return ResourceManager.GetString("Distribution.Text", resourceCulture);
            }
        }
        
        internal static string Domain_Text {
            get {
                return ResourceManager.GetString("Domain.Text", resourceCulture);
            }
        }
        
        internal static string Dose_Text {
            get {
                return ResourceManager.GetString("Dose.Text", resourceCulture);
            }
        }
        
        internal static string DoubleDataEnterAllSubjects_Text {
            get {
                return ResourceManager.GetString("DoubleDataEnterAllSubjects.Text", resourceCulture);
            }
        }
        
        internal static string DueDate_Text {
            get {
                return ResourceManager.GetString("DueDate.Text", resourceCulture);
            }
        }
        
        internal static string DueTime_Text {
            get {
                return ResourceManager.GetString("DueTime.Text", resourceCulture);
            }
        }
        
        internal static string Earliest_Text {
            get {
                return ResourceManager.GetString("Earliest.Text", resourceCulture);
            }
        }
        
        internal static string ElectronicSignaturesDisabled_Tooltip {
            get {
                return ResourceManager.GetString("ElectronicSignaturesDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string ElementsRecoded_Text {
            get {
                return ResourceManager.GetString("ElementsRecoded.Text", resourceCulture);
            }
        }
        
        internal static string EmailAddress_Text {
            get {
                return ResourceManager.GetString("EmailAddress.Text", resourceCulture);
            }
        }
        
        internal static string EmailBody_Text {
            get {
                return ResourceManager.GetString("EmailBody.Text", resourceCulture);
            }
        }
        
        internal static string EmailFrom_Text {
            get {
                return ResourceManager.GetString("EmailFrom.Text", resourceCulture);
            }
        }
        
        internal static string EmailSentMessage_Text {
            get {
                return ResourceManager.GetString("EmailSentMessage.Text", resourceCulture);
            }
        }
        
        internal static string EmailSubject_Text {
            get {
                return ResourceManager.GetString("EmailSubject.Text", resourceCulture);
            }
        }
        
        internal static string EmailTo_Text {
            get {
                return ResourceManager.GetString("EmailTo.Text", resourceCulture);
            }
        }
        
        internal static string Email_Text {
            get {
                return ResourceManager.GetString("Email.Text", resourceCulture);
            }
        }
        
        internal static string EmptyList_Text {
            get {
                return ResourceManager.GetString("EmptyList.Text", resourceCulture);
            }
        }
        
        internal static string Enabled_Text {
            get {
                return ResourceManager.GetString("Enabled.Text", resourceCulture);
            }
        }
        
        internal static string EnableSubjectPortalsDisabled_Tooltip {
            get {
                return ResourceManager.GetString("EnableSubjectPortalsDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string EnableSubjectPortals_Text {
            get {
                return ResourceManager.GetString("EnableSubjectPortals.Text", resourceCulture);
            }
        }
        
        internal static string EncounterCreateDays_Text {
            get {
                return ResourceManager.GetString("EncounterCreateDays.Text", resourceCulture);
            }
        }
        
        internal static string EncounterDateListHeader_Text {
            get {
                return ResourceManager.GetString("EncounterDateListHeader.Text", resourceCulture);
            }
        }
        
        internal static string EncounterDate_Text {
            get {
                return ResourceManager.GetString("EncounterDate.Text", resourceCulture);
            }
        }
        
        internal static string EncounterEditHours_Text {
            get {
                return ResourceManager.GetString("EncounterEditHours.Text", resourceCulture);
            }
        }
        
        internal static string EncountersToInclude_Text {
            get {
                return ResourceManager.GetString("EncountersToInclude.Text", resourceCulture);
            }
        }
        
        internal static string EncounterSubjectCreateRule_Text {
            get {
                return ResourceManager.GetString("EncounterSubjectCreateRule.Text", resourceCulture);
            }
        }
        
        internal static string EncounterSubjectEditRule_Text {
            get {
                return ResourceManager.GetString("EncounterSubjectEditRule.Text", resourceCulture);
            }
        }
        
        internal static string EncounterViewHours_Text {
            get {
                return ResourceManager.GetString("EncounterViewHours.Text", resourceCulture);
            }
        }
        
        internal static string EndDate_Text {
            get {
                return ResourceManager.GetString("EndDate.Text", resourceCulture);
            }
        }
        
        internal static string EndValue_Text {
            get {
                return ResourceManager.GetString("EndValue.Text", resourceCulture);
            }
        }
        
        internal static string End_Text {
            get {
                return ResourceManager.GetString("End.Text", resourceCulture);
            }
        }
        
        internal static string Enrolled_Text {
            get {
                return ResourceManager.GetString("Enrolled.Text", resourceCulture);
            }
        }
        
        internal static string EnrollmentDateRangeFrom_Text {
            get {
                return ResourceManager.GetString("EnrollmentDateRangeFrom.Text", resourceCulture);
            }
        }
        
        internal static string EnrollmentDateRangeHeader_Text {
            get {
                return ResourceManager.GetString("EnrollmentDateRangeHeader.Text", resourceCulture);
            }
        }
        
        internal static string EnrollmentDateRangeTo_Text {
            get {
                return ResourceManager.GetString("EnrollmentDateRangeTo.Text", resourceCulture);
            }
        }
        
        internal static string EnrollmentDate_Text {
            get {
                return ResourceManager.GetString("EnrollmentDate.Text", resourceCulture);
            }
        }
        
        internal static string EnrollmentStatus_Text {
            get {
                return ResourceManager.GetString("EnrollmentStatus.Text", resourceCulture);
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
        
        internal static string EnrollTitle_Text {
            get {
                return ResourceManager.GetString("EnrollTitle.Text", resourceCulture);
            }
        }
        
        internal static string EnterChangeReasonsTitle_Text {
            get {
                return ResourceManager.GetString("EnterChangeReasonsTitle.Text", resourceCulture);
            }
        }
        
        internal static string EntityCopySuffix_Text {
            get {
                return ResourceManager.GetString("EntityCopySuffix.Text", resourceCulture);
            }
        }
        
        internal static string ErrorCount_Text {
            get {
                return ResourceManager.GetString("ErrorCount.Text", resourceCulture);
            }
        }
        
        internal static string EventDate_Text {
            get {
                return ResourceManager.GetString("EventDate.Text", resourceCulture);
            }
        }
        
        internal static string EventExpected_Text {
            get {
                return ResourceManager.GetString("EventExpected.Text", resourceCulture);
            }
        }
        
        internal static string EventHeading_Text {
            get {
                return ResourceManager.GetString("EventHeading.Text", resourceCulture);
            }
        }
        
        internal static string EventsDue_Text {
            get {
                return ResourceManager.GetString("EventsDue.Text", resourceCulture);
            }
        }
        
        internal static string Example_Text {
            get {
                return ResourceManager.GetString("Example.Text", resourceCulture);
            }
        }
        
        internal static string ExecutionTimeout_Text {
            get {
                return ResourceManager.GetString("ExecutionTimeout.Text", resourceCulture);
            }
        }
        
        internal static string ExpirePassword_Text {
            get {
                return ResourceManager.GetString("ExpirePassword.Text", resourceCulture);
            }
        }
        
        internal static string ExportableListHeader_Text {
            get {
                return ResourceManager.GetString("ExportableListHeader.Text", resourceCulture);
            }
        }
        
        internal static string ExportableListHeader_Tooltip {
            get {
                return ResourceManager.GetString("ExportableListHeader.Tooltip", resourceCulture);
            }
        }
        
        internal static string Exportable_Text {
            get {
                return ResourceManager.GetString("Exportable.Text", resourceCulture);
            }
        }
        
        internal static string ExportRewardTransactionsDescription_Text {
            get {
                return ResourceManager.GetString("ExportRewardTransactionsDescription.Text", resourceCulture);
            }
        }
        
        internal static string ExportRewardTransactions_Text {
            get {
                return ResourceManager.GetString("ExportRewardTransactions.Text", resourceCulture);
            }
        }
        
        internal static string ExportSubjectDataDescription_Text {
            get {
                return ResourceManager.GetString("ExportSubjectDataDescription.Text", resourceCulture);
            }
        }
        
        internal static string ExportSubjectData_Text {
            get {
                return ResourceManager.GetString("ExportSubjectData.Text", resourceCulture);
            }
        }
        
        internal static string ExportSubjectMedicationsDescription_Text {
            get {
                return ResourceManager.GetString("ExportSubjectMedicationsDescription.Text", resourceCulture);
            }
        }
        
        internal static string ExportSubjectMedications_Text {
            get {
                return ResourceManager.GetString("ExportSubjectMedications.Text", resourceCulture);
            }
        }
        
        internal static string Expression_Text {
            get {
                return ResourceManager.GetString("Expression.Text", resourceCulture);
            }
        }
        
        internal static string ExternalServerAddress_Text {
            get {
                return ResourceManager.GetString("ExternalServerAddress.Text", resourceCulture);
            }
        }
        
        internal static string ExtraLargeCssClass_Text {
            get {
                return ResourceManager.GetString("ExtraLargeCssClass.Text", resourceCulture);
            }
        }
        
        internal static string FailedLoginAttemptsMade_Text {
            get {
                return ResourceManager.GetString("FailedLoginAttemptsMade.Text", resourceCulture);
            }
        }
        
        internal static string FailedLoginAttemptsMade_Tooltip {
            get {
                return ResourceManager.GetString("FailedLoginAttemptsMade.Tooltip", resourceCulture);
            }
        }
        
        internal static string FailedScreening_Text {
            get {
                return ResourceManager.GetString("FailedScreening.Text", resourceCulture);
            }
        }
        
        internal static string Failed_Text {
            get {
                return ResourceManager.GetString("Failed.Text", resourceCulture);
            }
        }
        
        internal static string Failures_Text {
            get {
                return ResourceManager.GetString("Failures.Text", resourceCulture);
            }
        }
        
        internal static string FileName_Text {
            get {
                return ResourceManager.GetString("FileName.Text", resourceCulture);
            }
        }
        
        internal static string File_Text {
            get {
                return ResourceManager.GetString("File.Text", resourceCulture);
            }
        }
        
        internal static string FilterOutputIntervalGroupSelectionNote_Text {
            get {
                return ResourceManager.GetString("FilterOutputIntervalGroupSelectionNote.Text", resourceCulture);
            }
        }
        
        internal static string FilterUsed_Text {
            get {
                return ResourceManager.GetString("FilterUsed.Text", resourceCulture);
            }
        }
        
        internal static string Filter_Text {
            get {
                return ResourceManager.GetString("Filter.Text", resourceCulture);
            }
        }
        
        internal static string Find_Text {
            get {
                return ResourceManager.GetString("Find.Text", resourceCulture);
            }
        }
        
        internal static string FirstName_Text {
            get {
                return ResourceManager.GetString("FirstName.Text", resourceCulture);
            }
        }
        
        internal static string FirstNotification_Text {
            get {
                return ResourceManager.GetString("FirstNotification.Text", resourceCulture);
            }
        }
        
        internal static string FixedIntervals_Text {
            get {
                return ResourceManager.GetString("FixedIntervals.Text", resourceCulture);
            }
        }
        
        internal static string FlaAllVariablesForDDE_Text {
            get {
                return ResourceManager.GetString("FlaAllVariablesForDDE.Text", resourceCulture);
            }
        }
        
        internal static string FollowUpIntervalStructure_Text {
            get {
                return ResourceManager.GetString("FollowUpIntervalStructure.Text", resourceCulture);
            }
        }
        
        internal static string FollowUpScheduleHeading_Text {
            get {
                return ResourceManager.GetString("FollowUpScheduleHeading.Text", resourceCulture);
            }
        }
        
        internal static string FontToolbarLetterBold_Text {
            get {
                return ResourceManager.GetString("FontToolbarLetterBold.Text", resourceCulture);
            }
        }
        
        internal static string FontToolbarLetterItalic_Text {
            get {
                return ResourceManager.GetString("FontToolbarLetterItalic.Text", resourceCulture);
            }
        }
        
        internal static string FontToolbarLetterUnderline_Text {
            get {
                return ResourceManager.GetString("FontToolbarLetterUnderline.Text", resourceCulture);
            }
        }
        
        internal static string Font_Text {
            get {
                return ResourceManager.GetString("Font.Text", resourceCulture);
            }
        }
        
        internal static string ForAnonymousDataEntry_Text {
            get {
                return ResourceManager.GetString("ForAnonymousDataEntry.Text", resourceCulture);
            }
        }
        
        internal static string Foreground_Text {
            get {
                return ResourceManager.GetString("Foreground.Text", resourceCulture);
            }
        }
        
        internal static string Fqdn_Text {
            get {
                return ResourceManager.GetString("Fqdn.Text", resourceCulture);
            }
        }
        
        internal static string Frequency_Text {
            get {
                return ResourceManager.GetString("Frequency.Text", resourceCulture);
            }
        }
        
        internal static string FromBackColor_Text {
            get {
                return ResourceManager.GetString("FromBackColor.Text", resourceCulture);
            }
        }
        
        internal static string FromDate_Text {
            get {
                return ResourceManager.GetString("FromDate.Text", resourceCulture);
            }
        }
        
        internal static string GeneralInformation_Text {
            get {
                return ResourceManager.GetString("GeneralInformation.Text", resourceCulture);
            }
        }
        
        internal static string GenerateActionPlan_Text {
            get {
                return ResourceManager.GetString("GenerateActionPlan.Text", resourceCulture);
            }
        }
        
        internal static string GenerateReferenceId_Text {
            get {
                return ResourceManager.GetString("GenerateReferenceId.Text", resourceCulture);
            }
        }
        
        internal static string GenericName_Text {
            get {
                return ResourceManager.GetString("GenericName.Text", resourceCulture);
            }
        }
        
        internal static string GlobalChangeReason_Text {
            get {
                return ResourceManager.GetString("GlobalChangeReason.Text", resourceCulture);
            }
        }
        
        internal static string Go_Text {
            get {
                return ResourceManager.GetString("Go.Text", resourceCulture);
            }
        }
        
        internal static string GroupByCategory_Text {
            get {
                return ResourceManager.GetString("GroupByCategory.Text", resourceCulture);
            }
        }
        
        internal static string GroupByUpdate_Text {
            get {
                return ResourceManager.GetString("GroupByUpdate.Text", resourceCulture);
            }
        }
        
        internal static string Group_Text {
            get {
                return ResourceManager.GetString("Group.Text", resourceCulture);
            }
        }
        
        internal static string Heading_Text {
            get {
                return ResourceManager.GetString("Heading.Text", resourceCulture);
            }
        }
        
        internal static string Height_Text {
            get {
                return ResourceManager.GetString("Height.Text", resourceCulture);
            }
        }
        
        internal static string HideInaccessibleUniversalVariables_Text {
            get {
                return ResourceManager.GetString("HideInaccessibleUniversalVariables.Text", resourceCulture);
            }
        }
        
        internal static string HideInaccessibleUniversalVariables_Tooltip {
            get {
                return ResourceManager.GetString("HideInaccessibleUniversalVariables.Tooltip", resourceCulture);
            }
        }
        
        internal static string Histogram_Text {
            get {
                return ResourceManager.GetString("Histogram.Text", resourceCulture);
            }
        }
        
        internal static string Identifier_Text {
            get {
                return ResourceManager.GetString("Identifier.Text", resourceCulture);
            }
        }
        
        internal static string Id_Text {
            get {
                return ResourceManager.GetString("Id.Text", resourceCulture);
            }
        }
        
        internal static string IfApplicable_Text {
            get {
                return ResourceManager.GetString("IfApplicable.Text", resourceCulture);
            }
        }
        
        internal static string IfNo_Text {
            get {
                return ResourceManager.GetString("IfNo.Text", resourceCulture);
            }
        }
        
        internal static string IfYes_Text {
            get {
                return ResourceManager.GetString("IfYes.Text", resourceCulture);
            }
        }
        
        internal static string IgnoreBlankValuesDescription_Text {
            get {
                return ResourceManager.GetString("IgnoreBlankValuesDescription.Text", resourceCulture);
            }
        }
        
        internal static string IgnoreBlankValues_Text {
            get {
                return ResourceManager.GetString("IgnoreBlankValues.Text", resourceCulture);
            }
        }
        
        internal static string ImmediateReportingRequired_Text {
            get {
                return ResourceManager.GetString("ImmediateReportingRequired.Text", resourceCulture);
            }
        }
        
        internal static string ImportData_Text {
            get {
                return ResourceManager.GetString("ImportData.Text", resourceCulture);
            }
        }
        
        internal static string ImportFile_Text {
            get {
                return ResourceManager.GetString("ImportFile.Text", resourceCulture);
            }
        }
        
        internal static string ImportSuccessful_Text {
            get {
                return ResourceManager.GetString("ImportSuccessful.Text", resourceCulture);
            }
        }
        
        internal static string ImportType_Text {
            get {
                return ResourceManager.GetString("ImportType.Text", resourceCulture);
            }
        }
        
        internal static string ImportUserRoleAssignments_Text {
            get {
                return ResourceManager.GetString("ImportUserRoleAssignments.Text", resourceCulture);
            }
        }
        
        internal static string IncludeAnySearchTerms_Text {
            get {
                return ResourceManager.GetString("IncludeAnySearchTerms.Text", resourceCulture);
            }
        }
        
        internal static string IncludeDuplicateSubjectMedications_Text {
            get {
                return ResourceManager.GetString("IncludeDuplicateSubjectMedications.Text", resourceCulture);
            }
        }
        
        internal static string IncludeInFollowupSchedule_Text {
            get {
                return ResourceManager.GetString("IncludeInFollowupSchedule.Text", resourceCulture);
            }
        }
        
        internal static string IncludeMissingValuesListHeader_Text {
            get {
                return ResourceManager.GetString("IncludeMissingValuesListHeader.Text", resourceCulture);
            }
        }
        
        internal static string IncludeMissingValuesListHeader_Tooltip {
            get {
                return ResourceManager.GetString("IncludeMissingValuesListHeader.Tooltip", resourceCulture);
            }
        }
        
        internal static string IncludeMissingValues_Text {
            get {
                return ResourceManager.GetString("IncludeMissingValues.Text", resourceCulture);
            }
        }
        
        internal static string IncludeNullSecondaryEncounter_Text {
            get {
                return ResourceManager.GetString("IncludeNullSecondaryEncounter.Text", resourceCulture);
            }
        }
        
        internal static string IncludeOnlyEnrolledSubjects_Text {
            get {
                return ResourceManager.GetString("IncludeOnlyEnrolledSubjects.Text", resourceCulture);
            }
        }
        
        internal static string IncludeSubjectsWithNoEncounters_Text {
            get {
                return ResourceManager.GetString("IncludeSubjectsWithNoEncounters.Text", resourceCulture);
            }
        }
        
        internal static string Include_Text {
            get {
                return ResourceManager.GetString("Include.Text", resourceCulture);
            }
        }
        
        internal static string Incomplete_Text {
            get {
                return ResourceManager.GetString("Incomplete.Text", resourceCulture);
            }
        }
        
        internal static string IndentLevel_Text {
            get {
                return ResourceManager.GetString("IndentLevel.Text", resourceCulture);
            }
        }
        
        internal static string Indication_Text {
            get {
                return ResourceManager.GetString("Indication.Text", resourceCulture);
            }
        }
        
        internal static string InScreening_Text {
            get {
                return ResourceManager.GetString("InScreening.Text", resourceCulture);
            }
        }
        
        internal static string Insert_Text {
            get {
                return ResourceManager.GetString("Insert.Text", resourceCulture);
            }
        }
        
        internal static string IntervalNameListHeader_Text {
            get {
                return ResourceManager.GetString("IntervalNameListHeader.Text", resourceCulture);
            }
        }
        
        internal static string IntervalName_Text {
            get {
                return ResourceManager.GetString("IntervalName.Text", resourceCulture);
            }
        }
        
        internal static string IntervalStructure_Text {
            get {
                return ResourceManager.GetString("IntervalStructure.Text", resourceCulture);
            }
        }
        
        internal static string Intervals_Text {
            get {
                return ResourceManager.GetString("Intervals.Text", resourceCulture);
            }
        }
        
        internal static string IntervalType_Text {
            get {
                return ResourceManager.GetString("IntervalType.Text", resourceCulture);
            }
        }
        
        internal static string IntervalUsageType_Text {
            get {
                return ResourceManager.GetString("IntervalUsageType.Text", resourceCulture);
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
        
        internal static string IsAdverseEventInfoShown_Text {
            get {
                return ResourceManager.GetString("IsAdverseEventInfoShown.Text", resourceCulture);
            }
        }
        
        internal static string IsBaseline_Text {
            get {
                return ResourceManager.GetString("IsBaseline.Text", resourceCulture);
            }
        }
        
        internal static string IsDeathDate_Text {
            get {
                return ResourceManager.GetString("IsDeathDate.Text", resourceCulture);
            }
        }
        
        internal static string IsDiscontinuationDate_Text {
            get {
                return ResourceManager.GetString("IsDiscontinuationDate.Text", resourceCulture);
            }
        }
        
        internal static string IsInProduction_Text {
            get {
                return ResourceManager.GetString("IsInProduction.Text", resourceCulture);
            }
        }
        
        internal static string IsIntervalFixed_Text {
            get {
                return ResourceManager.GetString("IsIntervalFixed.Text", resourceCulture);
            }
        }
        
        internal static string IsMedicationInfoShown_Text {
            get {
                return ResourceManager.GetString("IsMedicationInfoShown.Text", resourceCulture);
            }
        }
        
        internal static string IsMissingListHeader_Text {
            get {
                return ResourceManager.GetString("IsMissingListHeader.Text", resourceCulture);
            }
        }
        
        internal static string IsMissingListHeader_Tooltip {
            get {
                return ResourceManager.GetString("IsMissingListHeader.Tooltip", resourceCulture);
            }
        }
        
        internal static string IsMissingValue_Text {
            get {
                return ResourceManager.GetString("IsMissingValue.Text", resourceCulture);
            }
        }
        
        internal static string IsPasswordRequestAllowed_Text {
            get {
                return ResourceManager.GetString("IsPasswordRequestAllowed.Text", resourceCulture);
            }
        }
        
        internal static string IsReferenceIdEditAllowed_Text {
            get {
                return ResourceManager.GetString("IsReferenceIdEditAllowed.Text", resourceCulture);
            }
        }
        
        internal static string IsSiteSpecific_Text {
            get {
                return ResourceManager.GetString("IsSiteSpecific.Text", resourceCulture);
            }
        }
        
        internal static string IsSiteSpecific_Tooltip {
            get {
                return ResourceManager.GetString("IsSiteSpecific.Tooltip", resourceCulture);
            }
        }
        
        internal static string IsSubjectSequenceBySite_Text {
            get {
                return ResourceManager.GetString("IsSubjectSequenceBySite.Text", resourceCulture);
            }
        }
        
        internal static string Javascript_Text {
            get {
                return ResourceManager.GetString("Javascript.Text", resourceCulture);
            }
        }
        
        internal static string Keyword_Text {
            get {
                return ResourceManager.GetString("Keyword.Text", resourceCulture);
            }
        }
        
        internal static string Kurtosis_Text {
            get {
                return ResourceManager.GetString("Kurtosis.Text", resourceCulture);
            }
        }
        
        internal static string Language_Austrailian_Text {
            get {
                return ResourceManager.GetString("Language.Austrailian.Text", resourceCulture);
            }
        }
        
        internal static string Language_BrowserSpecified_Text {
            get {
                return ResourceManager.GetString("Language.BrowserSpecified.Text", resourceCulture);
            }
        }
        
        internal static string Language_English_Text {
            get {
                return ResourceManager.GetString("Language.English.Text", resourceCulture);
            }
        }
        
        internal static string Language_French_Text {
            get {
                return ResourceManager.GetString("Language.French.Text", resourceCulture);
            }
        }
        
        internal static string Language_German_Text {
            get {
                return ResourceManager.GetString("Language.German.Text", resourceCulture);
            }
        }
        
        internal static string Language_Spanish_Text {
            get {
                return ResourceManager.GetString("Language.Spanish.Text", resourceCulture);
            }
        }
        
        internal static string Language_Text {
            get {
                return ResourceManager.GetString("Language.Text", resourceCulture);
            }
        }
        
        internal static string LargeCssClass_Text {
            get {
                return ResourceManager.GetString("LargeCssClass.Text", resourceCulture);
            }
        }
        
        internal static string LastEnrollment_Text {
            get {
                return ResourceManager.GetString("LastEnrollment.Text", resourceCulture);
            }
        }
        
        internal static string LastLoginDate_Text {
            get {
                return ResourceManager.GetString("LastLoginDate.Text", resourceCulture);
            }
        }
        
        internal static string LastLogin_Text {
            get {
                return ResourceManager.GetString("LastLogin.Text", resourceCulture);
            }
        }
        
        internal static string LastName_Text {
            get {
                return ResourceManager.GetString("LastName.Text", resourceCulture);
            }
        }
        
        internal static string LastPasswordChange_Text {
            get {
                return ResourceManager.GetString("LastPasswordChange.Text", resourceCulture);
            }
        }
        
        internal static string LastScreening_Text {
            get {
                return ResourceManager.GetString("LastScreening.Text", resourceCulture);
            }
        }
        
        internal static string Latest_Text {
            get {
                return ResourceManager.GetString("Latest.Text", resourceCulture);
            }
        }
        
        internal static string LayoutTemplateFooter_Text {
            get {
                return ResourceManager.GetString("LayoutTemplateFooter.Text", resourceCulture);
            }
        }
        
        internal static string LayoutTemplateHeader_Text {
            get {
                return ResourceManager.GetString("LayoutTemplateHeader.Text", resourceCulture);
            }
        }
        
        internal static string LayoutTemplateOverrideFooter_Text {
            get {
                return ResourceManager.GetString("LayoutTemplateOverrideFooter.Text", resourceCulture);
            }
        }
        
        internal static string LayoutTemplateOverrideHeader_Text {
            get {
                return ResourceManager.GetString("LayoutTemplateOverrideHeader.Text", resourceCulture);
            }
        }
        
        internal static string LayoutTemplateType_Text {
            get {
                return ResourceManager.GetString("LayoutTemplateType.Text", resourceCulture);
            }
        }
        
        internal static string LayoutTemplate_Text {
            get {
                return ResourceManager.GetString("LayoutTemplate.Text", resourceCulture);
            }
        }
        
        internal static string Layout_Text {
            get {
                return ResourceManager.GetString("Layout.Text", resourceCulture);
            }
        }
        
        internal static string LeftColumnWidth_Text {
            get {
                return ResourceManager.GetString("LeftColumnWidth.Text", resourceCulture);
            }
        }
        
        internal static string Left_Text {
            get {
                return ResourceManager.GetString("Left.Text", resourceCulture);
            }
        }
        
        internal static string LegacyPortal_Text {
            get {
                return ResourceManager.GetString("LegacyPortal.Text", resourceCulture);
            }
        }
        
        internal static string Legend_Text {
            get {
                return ResourceManager.GetString("Legend.Text", resourceCulture);
            }
        }
        
        internal static string Length_Text {
            get {
                return ResourceManager.GetString("Length.Text", resourceCulture);
            }
        }
        
        internal static string LicenseKey_Text {
            get {
                return ResourceManager.GetString("LicenseKey.Text", resourceCulture);
            }
        }
        
        internal static string LicenseType_Text {
            get {
                return ResourceManager.GetString("LicenseType.Text", resourceCulture);
            }
        }
        
        internal static string Loading_Text {
            get {
                return ResourceManager.GetString("Loading.Text", resourceCulture);
            }
        }
        
        internal static string Lockable_Text {
            get {
                return ResourceManager.GetString("Lockable.Text", resourceCulture);
            }
        }
        
        internal static string LogDirectory_Text {
            get {
                return ResourceManager.GetString("LogDirectory.Text", resourceCulture);
            }
        }
        
        internal static string LogoutWarningTitle_Text {
            get {
                return ResourceManager.GetString("LogoutWarningTitle.Text", resourceCulture);
            }
        }
        
        internal static string LogoutWarning_Text {
            get {
                return ResourceManager.GetString("LogoutWarning.Text", resourceCulture);
            }
        }
        
        internal static string LongQueryTimeoutSeconds_Text {
            get {
                return ResourceManager.GetString("LongQueryTimeoutSeconds.Text", resourceCulture);
            }
        }
        
        internal static string MaxEnrollment_Text {
            get {
                return ResourceManager.GetString("MaxEnrollment.Text", resourceCulture);
            }
        }
        
        internal static string MaximumValue_Text {
            get {
                return ResourceManager.GetString("MaximumValue.Text", resourceCulture);
            }
        }
        
        internal static string Maximum_Text {
            get {
                return ResourceManager.GetString("Maximum.Text", resourceCulture);
            }
        }
        
        internal static string MaxRequestLength_Text {
            get {
                return ResourceManager.GetString("MaxRequestLength.Text", resourceCulture);
            }
        }
        
        internal static string MaxRowsToPreview_Text {
            get {
                return ResourceManager.GetString("MaxRowsToPreview.Text", resourceCulture);
            }
        }
        
        internal static string Max_Text {
            get {
                return ResourceManager.GetString("Max.Text", resourceCulture);
            }
        }
        
        internal static string Mean_Text {
            get {
                return ResourceManager.GetString("Mean.Text", resourceCulture);
            }
        }
        
        internal static string Median_Text {
            get {
                return ResourceManager.GetString("Median.Text", resourceCulture);
            }
        }
        
        internal static string MedicationClasses_Text {
            get {
                return ResourceManager.GetString("MedicationClasses.Text", resourceCulture);
            }
        }
        
        internal static string MedicationClassSelectorTitle_Text {
            get {
                return ResourceManager.GetString("MedicationClassSelectorTitle.Text", resourceCulture);
            }
        }
        
        internal static string MedicationEndDate_Text {
            get {
                return ResourceManager.GetString("MedicationEndDate.Text", resourceCulture);
            }
        }
        
        internal static string MedicationImportTitle_Text {
            get {
                return ResourceManager.GetString("MedicationImportTitle.Text", resourceCulture);
            }
        }
        
        internal static string MedicationSingleSelectorTitle_Text {
            get {
                return ResourceManager.GetString("MedicationSingleSelectorTitle.Text", resourceCulture);
            }
        }
        
        internal static string MedicationStartDate_Text {
            get {
                return ResourceManager.GetString("MedicationStartDate.Text", resourceCulture);
            }
        }
        
        internal static string Medication_Text {
            get {
                return ResourceManager.GetString("Medication.Text", resourceCulture);
            }
        }
        
        internal static string MediumCssClass_Text {
            get {
                return ResourceManager.GetString("MediumCssClass.Text", resourceCulture);
            }
        }
        
        internal static string MiddleInitial_Text {
            get {
                return ResourceManager.GetString("MiddleInitial.Text", resourceCulture);
            }
        }
        
        internal static string MinimumPasswordLength_Text {
            get {
                return ResourceManager.GetString("MinimumPasswordLength.Text", resourceCulture);
            }
        }
        
        internal static string MinimumValue_Text {
            get {
                return ResourceManager.GetString("MinimumValue.Text", resourceCulture);
            }
        }
        
        internal static string Minimum_Text {
            get {
                return ResourceManager.GetString("Minimum.Text", resourceCulture);
            }
        }
        
        internal static string MissingValueBegin_Text {
            get {
                return ResourceManager.GetString("MissingValueBegin.Text", resourceCulture);
            }
        }
        
        internal static string MissingValueEnd_Text {
            get {
                return ResourceManager.GetString("MissingValueEnd.Text", resourceCulture);
            }
        }
        
        internal static string MissingValueList_Text {
            get {
                return ResourceManager.GetString("MissingValueList.Text", resourceCulture);
            }
        }
        
        internal static string MissingValuesForStratificationFactors_Text {
            get {
                return ResourceManager.GetString("MissingValuesForStratificationFactors.Text", resourceCulture);
            }
        }
        
        internal static string Missing_Text {
            get {
                return ResourceManager.GetString("Missing.Text", resourceCulture);
            }
        }
        
        internal static string MultiFactorAuthenticationExpirationDays_Text {
            get {
                return ResourceManager.GetString("MultiFactorAuthenticationExpirationDays.Text", resourceCulture);
            }
        }
        
        internal static string Multiline_Text {
            get {
                return ResourceManager.GetString("Multiline.Text", resourceCulture);
            }
        }
        
        internal static string Multiplier_Text {
            get {
                return ResourceManager.GetString("Multiplier.Text", resourceCulture);
            }
        }
        
        internal static string MyResultsHeading_Text {
            get {
                return ResourceManager.GetString("MyResultsHeading.Text", resourceCulture);
            }
        }
        
        internal static string NameForSubjectDataEntry_Text {
            get {
                return ResourceManager.GetString("NameForSubjectDataEntry.Text", resourceCulture);
            }
        }
        
        internal static string NameOfUsingEntity_Text {
            get {
                return ResourceManager.GetString("NameOfUsingEntity.Text", resourceCulture);
            }
        }
        
        internal static string Name_Text {
            get {
                return ResourceManager.GetString("Name.Text", resourceCulture);
            }
        }
        
        internal static string NewPassword_Text {
            get {
                return ResourceManager.GetString("NewPassword.Text", resourceCulture);
            }
        }
        
        internal static string NewProjectName_Text {
            get {
                return ResourceManager.GetString("NewProjectName.Text", resourceCulture);
            }
        }
        
        internal static string NewProjectName_Tooltip {
            get {
                return ResourceManager.GetString("NewProjectName.Tooltip", resourceCulture);
            }
        }
        
        internal static string New_Text {
            get {
                return ResourceManager.GetString("New.Text", resourceCulture);
            }
        }
        
        internal static string NextFollowUpHeading_Text {
            get {
                return ResourceManager.GetString("NextFollowUpHeading.Text", resourceCulture);
            }
        }
        
        internal static string Next_Text {
            get {
                return ResourceManager.GetString("Next.Text", resourceCulture);
            }
        }
        
        internal static string None_Text {
            get {
                return ResourceManager.GetString("None.Text", resourceCulture);
            }
        }
        
        internal static string NonFixedIntervals_Text {
            get {
                return ResourceManager.GetString("NonFixedIntervals.Text", resourceCulture);
            }
        }
        
        internal static string NonFixed_Text {
            get {
                return ResourceManager.GetString("NonFixed.Text", resourceCulture);
            }
        }
        
        internal static string NoProjectSpecificIdTemplate_Text {
            get {
                return ResourceManager.GetString("NoProjectSpecificIdTemplate.Text", resourceCulture);
            }
        }
        
        internal static string NoReportParameters_Text {
            get {
                return ResourceManager.GetString("NoReportParameters.Text", resourceCulture);
            }
        }
        
        internal static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }
        
        internal static string NotApplicable_Text {
            get {
                return ResourceManager.GetString("NotApplicable.Text", resourceCulture);
            }
        }
        
        internal static string NotAuthorized {
            get {
                return ResourceManager.GetString("NotAuthorized", resourceCulture);
            }
        }
        
        internal static string NotAuthorized_Text {
            get {
                return ResourceManager.GetString("NotAuthorized.Text", resourceCulture);
            }
        }
        
        internal static string NotCollected_Text {
            get {
                return ResourceManager.GetString("NotCollected.Text", resourceCulture);
            }
        }
        
        internal static string Notes_Text {
            get {
                return ResourceManager.GetString("Notes.Text", resourceCulture);
            }
        }
        
        internal static string NotInProject_Text {
            get {
                return ResourceManager.GetString("NotInProject.Text", resourceCulture);
            }
        }
        
        internal static string NotNumbered_Text {
            get {
                return ResourceManager.GetString("NotNumbered.Text", resourceCulture);
            }
        }
        
        internal static string NotSigned_Text {
            get {
                return ResourceManager.GetString("NotSigned.Text", resourceCulture);
            }
        }
        
        internal static string No_Text {
            get {
                return ResourceManager.GetString("No.Text", resourceCulture);
            }
        }
        
        internal static string NullableListHeader_Text {
            get {
                return ResourceManager.GetString("NullableListHeader.Text", resourceCulture);
            }
        }
        
        internal static string NullableListHeader_Tooltip {
            get {
                return ResourceManager.GetString("NullableListHeader.Tooltip", resourceCulture);
            }
        }
        
        internal static string Nullable_Text {
            get {
                return ResourceManager.GetString("Nullable.Text", resourceCulture);
            }
        }
        
        internal static string NullValueIndicator_Text {
            get {
                return ResourceManager.GetString("NullValueIndicator.Text", resourceCulture);
            }
        }
        
        internal static string NumberOfItemsPerPage_Text {
            get {
                return ResourceManager.GetString("NumberOfItemsPerPage.Text", resourceCulture);
            }
        }
        
        internal static string NumberOfProjects_Text {
            get {
                return ResourceManager.GetString("NumberOfProjects.Text", resourceCulture);
            }
        }
        
        internal static string NumberOfTextLines_Text {
            get {
                return ResourceManager.GetString("NumberOfTextLines.Text", resourceCulture);
            }
        }
        
        internal static string NumberOfUsers_Text {
            get {
                return ResourceManager.GetString("NumberOfUsers.Text", resourceCulture);
            }
        }
        
        internal static string NumberPercentWithParenthesis_Text {
            get {
                return ResourceManager.GetString("NumberPercentWithParenthesis.Text", resourceCulture);
            }
        }
        
        internal static string Numeric_Text {
            get {
                return ResourceManager.GetString("Numeric.Text", resourceCulture);
            }
        }
        
        internal static string Of_Text {
            get {
                return ResourceManager.GetString("Of.Text", resourceCulture);
            }
        }
        
        internal static string Old_Text {
            get {
                return ResourceManager.GetString("Old.Text", resourceCulture);
            }
        }
        
        internal static string OnlyShowDueSubjects_Text {
            get {
                return ResourceManager.GetString("OnlyShowDueSubjects.Text", resourceCulture);
            }
        }
        
        internal static string OpenDateHeader_Text {
            get {
                return ResourceManager.GetString("OpenDateHeader.Text", resourceCulture);
            }
        }
        
        internal static string Options_Text {
            get {
                return ResourceManager.GetString("Options.Text", resourceCulture);
            }
        }
        
        internal static string OtherReason_Text {
            get {
                return ResourceManager.GetString("OtherReason.Text", resourceCulture);
            }
        }
        
        internal static string OutputInHtmlOnly_Text {
            get {
                return ResourceManager.GetString("OutputInHtmlOnly.Text", resourceCulture);
            }
        }
        
        internal static string OutputIntervalGroup_Text {
            get {
                return ResourceManager.GetString("OutputIntervalGroup.Text", resourceCulture);
            }
        }
        
        internal static string OutputIntervalUpdate_Text {
            get {
                return ResourceManager.GetString("OutputIntervalUpdate.Text", resourceCulture);
            }
        }
        
        internal static string OverwriteExisting_Text {
            get {
                return ResourceManager.GetString("OverwriteExisting.Text", resourceCulture);
            }
        }
        
        internal static string PageResolution_Large_Text {
            get {
                return ResourceManager.GetString("PageResolution.Large.Text", resourceCulture);
            }
        }
        
        internal static string PageResolution_Medium_Text {
            get {
                return ResourceManager.GetString("PageResolution.Medium.Text", resourceCulture);
            }
        }
        
        internal static string PageResolution_Small_Text {
            get {
                return ResourceManager.GetString("PageResolution.Small.Text", resourceCulture);
            }
        }
        
        internal static string PageResolution_Text {
            get {
                return ResourceManager.GetString("PageResolution.Text", resourceCulture);
            }
        }
        
        internal static string ParentType_Text {
            get {
                return ResourceManager.GetString("ParentType.Text", resourceCulture);
            }
        }
        
        internal static string Parent_Text {
            get {
                return ResourceManager.GetString("Parent.Text", resourceCulture);
            }
        }
        
        internal static string PassedScreening_Text {
            get {
                return ResourceManager.GetString("PassedScreening.Text", resourceCulture);
            }
        }
        
        internal static string PasswordExpired_Text {
            get {
                return ResourceManager.GetString("PasswordExpired.Text", resourceCulture);
            }
        }
        
        internal static string PasswordNonRepeatCount_Text {
            get {
                return ResourceManager.GetString("PasswordNonRepeatCount.Text", resourceCulture);
            }
        }
        
        internal static string PasswordNonRepeatCount_Tooltip {
            get {
                return ResourceManager.GetString("PasswordNonRepeatCount.Tooltip", resourceCulture);
            }
        }
        
        internal static string PasswordRequiresLowerCase_Text {
            get {
                return ResourceManager.GetString("PasswordRequiresLowerCase.Text", resourceCulture);
            }
        }
        
        internal static string PasswordRequiresNumber_Text {
            get {
                return ResourceManager.GetString("PasswordRequiresNumber.Text", resourceCulture);
            }
        }
        
        internal static string PasswordRequiresSymbol_Text {
            get {
                return ResourceManager.GetString("PasswordRequiresSymbol.Text", resourceCulture);
            }
        }
        
        internal static string PasswordRequiresUpperCase_Text {
            get {
                return ResourceManager.GetString("PasswordRequiresUpperCase.Text", resourceCulture);
            }
        }
        
        internal static string PasswordResetRequest_Description_Text {
            get {
                return ResourceManager.GetString("PasswordResetRequest.Description.Text", resourceCulture);
            }
        }
        
        internal static string PasswordResetRequest_Text {
            get {
                return ResourceManager.GetString("PasswordResetRequest.Text", resourceCulture);
            }
        }
        
        internal static string Password_Text {
            get {
                return ResourceManager.GetString("Password.Text", resourceCulture);
            }
        }
        
        internal static string PatchDatabase_Text {
            get {
                return ResourceManager.GetString("PatchDatabase.Text", resourceCulture);
            }
        }
        
        internal static string PercentComplete2_Text {
            get {
                return ResourceManager.GetString("PercentComplete2.Text", resourceCulture);
            }
        }
        
        internal static string PercentComplete_Text {
            get {
                return ResourceManager.GetString("PercentComplete.Text", resourceCulture);
            }
        }
        
        internal static string PerformDetailedValidation_Text {
            get {
                return ResourceManager.GetString("PerformDetailedValidation.Text", resourceCulture);
            }
        }
        
        internal static string PerformValidation_Text {
            get {
                return ResourceManager.GetString("PerformValidation.Text", resourceCulture);
            }
        }
        
        internal static string PickListElementList_Text {
            get {
                return ResourceManager.GetString("PickListElementList.Text", resourceCulture);
            }
        }
        
        internal static string PlannedEnrollment_Text {
            get {
                return ResourceManager.GetString("PlannedEnrollment.Text", resourceCulture);
            }
        }
        
        internal static string PortalBaseUrl_Text {
            get {
                return ResourceManager.GetString("PortalBaseUrl.Text", resourceCulture);
            }
        }
        
        internal static string Portal_Text {
            get {
                return ResourceManager.GetString("Portal.Text", resourceCulture);
            }
        }
        
        internal static string Port_Text {
            get {
                return ResourceManager.GetString("Port.Text", resourceCulture);
            }
        }
        
        internal static string Previous_Text {
            get {
                return ResourceManager.GetString("Previous.Text", resourceCulture);
            }
        }
        
        internal static string PrimaryKeyHeader_Text {
            get {
                return ResourceManager.GetString("PrimaryKeyHeader.Text", resourceCulture);
            }
        }
        
        internal static string Priority_Text {
            get {
                return ResourceManager.GetString("Priority.Text", resourceCulture);
            }
        }
        
        internal static string ProjectCannotBeInProduction_Text {
            get {
                return ResourceManager.GetString("ProjectCannotBeInProduction.Text", resourceCulture);
            }
        }
        
        internal static string ProjectDisplayOrder_Text {
            get {
                return ResourceManager.GetString("ProjectDisplayOrder.Text", resourceCulture);
            }
        }
        
        internal static string ProjectDisplayOrder_Tooltip {
            get {
                return ResourceManager.GetString("ProjectDisplayOrder.Tooltip", resourceCulture);
            }
        }
        
        internal static string Projected_Text {
            get {
                return ResourceManager.GetString("Projected.Text", resourceCulture);
            }
        }
        
        internal static string ProjectMedications_Text {
            get {
                return ResourceManager.GetString("ProjectMedications.Text", resourceCulture);
            }
        }
        
        internal static string ProjectName_Text {
            get {
                return ResourceManager.GetString("ProjectName.Text", resourceCulture);
            }
        }
        
        internal static string ProjectOrWorkspaceId_Text {
            get {
                return ResourceManager.GetString("ProjectOrWorkspaceId.Text", resourceCulture);
            }
        }
        
        internal static string ProjectOrWorkspaceName_Text {
            get {
                return ResourceManager.GetString("ProjectOrWorkspaceName.Text", resourceCulture);
            }
        }
        
        internal static string ProjectRecords_Text {
            get {
                return ResourceManager.GetString("ProjectRecords.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSiteSummaryComplete_Text {
            get {
                return ResourceManager.GetString("ProjectSiteSummaryComplete.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSiteSummaryComplete_ToolTip {
            get {
                return ResourceManager.GetString("ProjectSiteSummaryComplete.ToolTip", resourceCulture);
            }
        }
        
        internal static string ProjectSiteSummaryIncomplete_Text {
            get {
                return ResourceManager.GetString("ProjectSiteSummaryIncomplete.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSiteSummaryIncomplete_ToolTip {
            get {
                return ResourceManager.GetString("ProjectSiteSummaryIncomplete.ToolTip", resourceCulture);
            }
        }
        
        internal static string ProjectSiteSummaryUnknown_Text {
            get {
                return ResourceManager.GetString("ProjectSiteSummaryUnknown.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSiteSummaryUnknown_ToolTip {
            get {
                return ResourceManager.GetString("ProjectSiteSummaryUnknown.ToolTip", resourceCulture);
            }
        }
        
        internal static string ProjectSpecificIdTemplateDisabled_Text {
            get {
                return ResourceManager.GetString("ProjectSpecificIdTemplateDisabled.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSpecificId_Text {
            get {
                return ResourceManager.GetString("ProjectSpecificId.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectDataCompletionStatus_Text {
            get {
                return ResourceManager.GetString("ProjectSubjectDataCompletionStatus.Text", resourceCulture);
            }
        }
        
        internal static string ProjectSubjectVariableGroups_Text {
            get {
                return ResourceManager.GetString("ProjectSubjectVariableGroups.Text", resourceCulture);
            }
        }
        
        internal static string Projects_Text {
            get {
                return ResourceManager.GetString("Projects.Text", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesHeadingForSubjects_Text {
            get {
                return ResourceManager.GetString("ProjectVariablesHeadingForSubjects.Text", resourceCulture);
            }
        }
        
        internal static string Project_Text {
            get {
                return ResourceManager.GetString("Project.Text", resourceCulture);
            }
        }
        
        internal static string PromptWidth_Text {
            get {
                return ResourceManager.GetString("PromptWidth.Text", resourceCulture);
            }
        }
        
        internal static string Prompt_Text {
            get {
                return ResourceManager.GetString("Prompt.Text", resourceCulture);
            }
        }
        
        internal static string Public_Text {
            get {
                return ResourceManager.GetString("Public.Text", resourceCulture);
            }
        }
        
        internal static string Published_Text {
            get {
                return ResourceManager.GetString("Published.Text", resourceCulture);
            }
        }
        
        internal static string QuickHelpTooltip_Text {
            get {
                return ResourceManager.GetString("QuickHelpTooltip.Text", resourceCulture);
            }
        }
        
        internal static string QuickSearchReferenceId_Text {
            get {
                return ResourceManager.GetString("QuickSearchReferenceId.Text", resourceCulture);
            }
        }
        
        internal static string QuickSearchReferenceId_Tooltip {
            get {
                return ResourceManager.GetString("QuickSearchReferenceId.Tooltip", resourceCulture);
            }
        }
        
        internal static string QuickSearch_Text {
            get {
                return ResourceManager.GetString("QuickSearch.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationConfirmation_Text {
            get {
                return ResourceManager.GetString("RandomizationConfirmation.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationDisabled_Tooltip {
            get {
                return ResourceManager.GetString("RandomizationDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string RandomizationIdFormatDescription_Text {
            get {
                return ResourceManager.GetString("RandomizationIdFormatDescription.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationIdFormat_Text {
            get {
                return ResourceManager.GetString("RandomizationIdFormat.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationId_Text {
            get {
                return ResourceManager.GetString("RandomizationId.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationMethod_Text {
            get {
                return ResourceManager.GetString("RandomizationMethod.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationNotConfigured_Text {
            get {
                return ResourceManager.GetString("RandomizationNotConfigured.Text", resourceCulture);
            }
        }
        
        internal static string RandomizationTitle_Text {
            get {
                return ResourceManager.GetString("RandomizationTitle.Text", resourceCulture);
            }
        }
        
        internal static string Randomized_Text {
            get {
                return ResourceManager.GetString("Randomized.Text", resourceCulture);
            }
        }
        
        internal static string RandomizeSubject_Text {
            get {
                return ResourceManager.GetString("RandomizeSubject.Text", resourceCulture);
            }
        }
        
        internal static string RandomizeSubject_Tooltip {
            get {
                return ResourceManager.GetString("RandomizeSubject.Tooltip", resourceCulture);
            }
        }
        
        internal static string RandomNumberSeedInlineHelp_Text {
            get {
                return ResourceManager.GetString("RandomNumberSeedInlineHelp.Text", resourceCulture);
            }
        }
        
        internal static string RandomNumberSeed_Text {
            get {
                return ResourceManager.GetString("RandomNumberSeed.Text", resourceCulture);
            }
        }
        
        internal static string Range_Text {
            get {
                return ResourceManager.GetString("Range.Text", resourceCulture);
            }
        }
        
        internal static string ReadOnly_Text {
            get {
                return ResourceManager.GetString("ReadOnly.Text", resourceCulture);
            }
        }
        
        internal static string Reason_Text {
            get {
                return ResourceManager.GetString("Reason.Text", resourceCulture);
            }
        }
        
        internal static string ReceiveEncounterDueNotifications_Text {
            get {
                return ResourceManager.GetString("ReceiveEncounterDueNotifications.Text", resourceCulture);
            }
        }
        
        internal static string RecentSubjects_Text {
            get {
                return ResourceManager.GetString("RecentSubjects.Text", resourceCulture);
            }
        }
        
        internal static string RecieveEncounterDueNotifications_Text {
            get {
                return ResourceManager.GetString("RecieveEncounterDueNotifications.Text", resourceCulture);
            }
        }
        
        internal static string RecodedValues_Text {
            get {
                return ResourceManager.GetString("RecodedValues.Text", resourceCulture);
            }
        }
        
        internal static string RecodedVariableUpdateTitle_Text {
            get {
                return ResourceManager.GetString("RecodedVariableUpdateTitle.Text", resourceCulture);
            }
        }
        
        internal static string Recode_Text {
            get {
                return ResourceManager.GetString("Recode.Text", resourceCulture);
            }
        }
        
        internal static string RecordsProcessed_Text {
            get {
                return ResourceManager.GetString("RecordsProcessed.Text", resourceCulture);
            }
        }
        
        internal static string Records_Text {
            get {
                return ResourceManager.GetString("Records.Text", resourceCulture);
            }
        }
        
        internal static string ReferenceIdTemplate_Text {
            get {
                return ResourceManager.GetString("ReferenceIdTemplate.Text", resourceCulture);
            }
        }
        
        internal static string ReferenceId_Text {
            get {
                return ResourceManager.GetString("ReferenceId.Text", resourceCulture);
            }
        }
        
        internal static string RegistrationInitialSite_Text {
            get {
                return ResourceManager.GetString("RegistrationInitialSite.Text", resourceCulture);
            }
        }
        
        internal static string Registration_Text {
            get {
                return ResourceManager.GetString("Registration.Text", resourceCulture);
            }
        }
        
        internal static string RemainingSessionTime_Text {
            get {
                return ResourceManager.GetString("RemainingSessionTime.Text", resourceCulture);
            }
        }
        
        internal static string RemoveAllSubjectsDescription_Text {
            get {
                return ResourceManager.GetString("RemoveAllSubjectsDescription.Text", resourceCulture);
            }
        }
        
        internal static string RemoveAllSubjectsSuccessMessage_Text {
            get {
                return ResourceManager.GetString("RemoveAllSubjectsSuccessMessage.Text", resourceCulture);
            }
        }
        
        internal static string RemoveAllSubjects_Text {
            get {
                return ResourceManager.GetString("RemoveAllSubjects.Text", resourceCulture);
            }
        }
        
        internal static string RequestPasswordSuccessful_Text {
            get {
                return ResourceManager.GetString("RequestPasswordSuccessful.Text", resourceCulture);
            }
        }
        
        internal static string RequiredListHeader_Text {
            get {
                return ResourceManager.GetString("RequiredListHeader.Text", resourceCulture);
            }
        }
        
        internal static string RequiredListHeader_Tooltip {
            get {
                return ResourceManager.GetString("RequiredListHeader.Tooltip", resourceCulture);
            }
        }
        
        internal static string RequiredTypeCanNotBeNull_Text {
            get {
                return ResourceManager.GetString("RequiredTypeCanNotBeNull.Text", resourceCulture);
            }
        }
        
        internal static string Required_Text {
            get {
                return ResourceManager.GetString("Required.Text", resourceCulture);
            }
        }
        
        internal static string RequireElectronicSignature_Text {
            get {
                return ResourceManager.GetString("RequireElectronicSignature.Text", resourceCulture);
            }
        }
        
        internal static string ResetPassword_Text {
            get {
                return ResourceManager.GetString("ResetPassword.Text", resourceCulture);
            }
        }
        
        internal static string ResetSubjectIdSequence_Text {
            get {
                return ResourceManager.GetString("ResetSubjectIdSequence.Text", resourceCulture);
            }
        }
        
        internal static string Resolved_Text {
            get {
                return ResourceManager.GetString("Resolved.Text", resourceCulture);
            }
        }
        
        internal static string Revision_Text {
            get {
                return ResourceManager.GetString("Revision.Text", resourceCulture);
            }
        }
        
        internal static string RewardPointsPerDollar_Text {
            get {
                return ResourceManager.GetString("RewardPointsPerDollar.Text", resourceCulture);
            }
        }
        
        internal static string RewardPoints_Text {
            get {
                return ResourceManager.GetString("RewardPoints.Text", resourceCulture);
            }
        }
        
        internal static string RightColumnWidth_Text {
            get {
                return ResourceManager.GetString("RightColumnWidth.Text", resourceCulture);
            }
        }
        
        internal static string Right_Text {
            get {
                return ResourceManager.GetString("Right.Text", resourceCulture);
            }
        }
        
        internal static string RootDomain_Text {
            get {
                return ResourceManager.GetString("RootDomain.Text", resourceCulture);
            }
        }
        
        internal static string RowUpdate_Text {
            get {
                return ResourceManager.GetString("RowUpdate.Text", resourceCulture);
            }
        }
        
        internal static string SaveOptionsTitle_Text {
            get {
                return ResourceManager.GetString("SaveOptionsTitle.Text", resourceCulture);
            }
        }
        
        internal static string Save_Text {
            get {
                return ResourceManager.GetString("Save.Text", resourceCulture);
            }
        }
        
        internal static string Screened_Text {
            get {
                return ResourceManager.GetString("Screened.Text", resourceCulture);
            }
        }
        
        internal static string ScreeningDateRangeFrom_Text {
            get {
                return ResourceManager.GetString("ScreeningDateRangeFrom.Text", resourceCulture);
            }
        }
        
        internal static string ScreeningDateRangeHeader_Text {
            get {
                return ResourceManager.GetString("ScreeningDateRangeHeader.Text", resourceCulture);
            }
        }
        
        internal static string ScreeningDateRangeTo_Text {
            get {
                return ResourceManager.GetString("ScreeningDateRangeTo.Text", resourceCulture);
            }
        }
        
        internal static string ScreeningDate_Text {
            get {
                return ResourceManager.GetString("ScreeningDate.Text", resourceCulture);
            }
        }
        
        internal static string ScreeningDisabled_Tooltip {
            get {
                return ResourceManager.GetString("ScreeningDisabled.Tooltip", resourceCulture);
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
        
        internal static string ScreenTitle_Text {
            get {
                return ResourceManager.GetString("ScreenTitle.Text", resourceCulture);
            }
        }
        
        internal static string Search_Text {
            get {
                return ResourceManager.GetString("Search.Text", resourceCulture);
            }
        }
        
        internal static string SecondaryEncounterDateListHeader_Text {
            get {
                return ResourceManager.GetString("SecondaryEncounterDateListHeader.Text", resourceCulture);
            }
        }
        
        internal static string SecondNotification_Text {
            get {
                return ResourceManager.GetString("SecondNotification.Text", resourceCulture);
            }
        }
        
        internal static string SelectEncounter_Text {
            get {
                return ResourceManager.GetString("SelectEncounter.Text", resourceCulture);
            }
        }
        
        internal static string SelectOutputIntervalGroupDialogTitle_Text {
            get {
                return ResourceManager.GetString("SelectOutputIntervalGroupDialogTitle.Text", resourceCulture);
            }
        }
        
        internal static string SelectProjectDialogTitle_Text {
            get {
                return ResourceManager.GetString("SelectProjectDialogTitle.Text", resourceCulture);
            }
        }
        
        internal static string SelectSite_Text {
            get {
                return ResourceManager.GetString("SelectSite.Text", resourceCulture);
            }
        }
        
        internal static string SelectUniversalVariablesTitle_Text {
            get {
                return ResourceManager.GetString("SelectUniversalVariablesTitle.Text", resourceCulture);
            }
        }
        
        internal static string SelectUserTitle_Text {
            get {
                return ResourceManager.GetString("SelectUserTitle.Text", resourceCulture);
            }
        }
        
        internal static string SelectWorkspaceUserDialogTitle_Text {
            get {
                return ResourceManager.GetString("SelectWorkspaceUserDialogTitle.Text", resourceCulture);
            }
        }
        
        internal static string SendErrorsToGalriNex_Text {
            get {
                return ResourceManager.GetString("SendErrorsToGalriNex.Text", resourceCulture);
            }
        }
        
        internal static string SendingMessage_Text {
            get {
                return ResourceManager.GetString("SendingMessage.Text", resourceCulture);
            }
        }
        
        internal static string SendWelcomeEmail_Text {
            get {
                return ResourceManager.GetString("SendWelcomeEmail.Text", resourceCulture);
            }
        }
        
        internal static string SendWelcomeMessage_Text {
            get {
                return ResourceManager.GetString("SendWelcomeMessage.Text", resourceCulture);
            }
        }
        
        internal static string SendWelcomeMessage_Tip_Text {
            get {
                return ResourceManager.GetString("SendWelcomeMessage.Tip.Text", resourceCulture);
            }
        }
        
        internal static string SentDate_Text {
            get {
                return ResourceManager.GetString("SentDate.Text", resourceCulture);
            }
        }
        
        internal static string SeparateCodeAndData_Text {
            get {
                return ResourceManager.GetString("SeparateCodeAndData.Text", resourceCulture);
            }
        }
        
        internal static string SeriesType_Text {
            get {
                return ResourceManager.GetString("SeriesType.Text", resourceCulture);
            }
        }
        
        internal static string Seriousness_Text {
            get {
                return ResourceManager.GetString("Seriousness.Text", resourceCulture);
            }
        }
        
        internal static string Server_Text {
            get {
                return ResourceManager.GetString("Server.Text", resourceCulture);
            }
        }
        
        internal static string SessionTimeoutMinutes_Text {
            get {
                return ResourceManager.GetString("SessionTimeoutMinutes.Text", resourceCulture);
            }
        }
        
        internal static string SessionTimeout_Text {
            get {
                return ResourceManager.GetString("SessionTimeout.Text", resourceCulture);
            }
        }
        
        internal static string SetEmailAsVerified_Text {
            get {
                return ResourceManager.GetString("SetEmailAsVerified.Text", resourceCulture);
            }
        }
        
        internal static string SetToUnknownYesNoQuestion_Text {
            get {
                return ResourceManager.GetString("SetToUnknownYesNoQuestion.Text", resourceCulture);
            }
        }
        
        internal static string ShowActionsMenu_Text {
            get {
                return ResourceManager.GetString("ShowActionsMenu.Text", resourceCulture);
            }
        }
        
        internal static string ShowCategoricalVariableValue_Text {
            get {
                return ResourceManager.GetString("ShowCategoricalVariableValue.Text", resourceCulture);
            }
        }
        
        internal static string ShowColumns_Text {
            get {
                return ResourceManager.GetString("ShowColumns.Text", resourceCulture);
            }
        }
        
        internal static string ShowDueDates_Text {
            get {
                return ResourceManager.GetString("ShowDueDates.Text", resourceCulture);
            }
        }
        
        internal static string ShowPromptAnswer_Text {
            get {
                return ResourceManager.GetString("ShowPromptAnswer.Text", resourceCulture);
            }
        }
        
        internal static string ShowPromptOrAnswer_Text {
            get {
                return ResourceManager.GetString("ShowPromptOrAnswer.Text", resourceCulture);
            }
        }
        
        internal static string ShowScreeningAndEnrollmentDate_Text {
            get {
                return ResourceManager.GetString("ShowScreeningAndEnrollmentDate.Text", resourceCulture);
            }
        }
        
        internal static string ShowTreatmentDisclaimer_Text {
            get {
                return ResourceManager.GetString("ShowTreatmentDisclaimer.Text", resourceCulture);
            }
        }
        
        internal static string ShowTreatmentTitle_Text {
            get {
                return ResourceManager.GetString("ShowTreatmentTitle.Text", resourceCulture);
            }
        }
        
        internal static string ShowTreatment_Text {
            get {
                return ResourceManager.GetString("ShowTreatment.Text", resourceCulture);
            }
        }
        
        internal static string Show_Text {
            get {
                return ResourceManager.GetString("Show.Text", resourceCulture);
            }
        }
        
        internal static string Signed_Text {
            get {
                return ResourceManager.GetString("Signed.Text", resourceCulture);
            }
        }
        
        internal static string Site_Text {
            get {
                return ResourceManager.GetString("Site.Text", resourceCulture);
            }
        }
        
        internal static string Skewness_Text {
            get {
                return ResourceManager.GetString("Skewness.Text", resourceCulture);
            }
        }
        
        internal static string SmallCssClass_Text {
            get {
                return ResourceManager.GetString("SmallCssClass.Text", resourceCulture);
            }
        }
        
        internal static string SmtpServer_Text {
            get {
                return ResourceManager.GetString("SmtpServer.Text", resourceCulture);
            }
        }
        
        internal static string SmtpSettings_Text {
            get {
                return ResourceManager.GetString("SmtpSettings.Text", resourceCulture);
            }
        }
        
        internal static string SortVariableGroupsAlphabetically_Text {
            get {
                return ResourceManager.GetString("SortVariableGroupsAlphabetically.Text", resourceCulture);
            }
        }
        
        internal static string StandardDeviation_Text {
            get {
                return ResourceManager.GetString("StandardDeviation.Text", resourceCulture);
            }
        }
        
        internal static string StartDate_Text {
            get {
                return ResourceManager.GetString("StartDate.Text", resourceCulture);
            }
        }
        
        internal static string Start_Text {
            get {
                return ResourceManager.GetString("Start.Text", resourceCulture);
            }
        }
        
        internal static string Status_Text {
            get {
                return ResourceManager.GetString("Status.Text", resourceCulture);
            }
        }
        
        internal static string StratificationFactorsCannotBeUsedWarning_Text {
            get {
                return ResourceManager.GetString("StratificationFactorsCannotBeUsedWarning.Text", resourceCulture);
            }
        }
        
        internal static string Styles_Text {
            get {
                return ResourceManager.GetString("Styles.Text", resourceCulture);
            }
        }
        
        internal static string SubjectAccessible_Text {
            get {
                return ResourceManager.GetString("SubjectAccessible.Text", resourceCulture);
            }
        }
        
        internal static string SubjectDataEntryInstructionTemplate_Text {
            get {
                return ResourceManager.GetString("SubjectDataEntryInstructionTemplate.Text", resourceCulture);
            }
        }
        
        internal static string SubjectDataEntryRange_Text {
            get {
                return ResourceManager.GetString("SubjectDataEntryRange.Text", resourceCulture);
            }
        }
        
        internal static string SubjectDataImport_ImportData_Text {
            get {
                return ResourceManager.GetString("SubjectDataImport.ImportData.Text", resourceCulture);
            }
        }
        
        internal static string SubjectDataImport_ImportResults_Text {
            get {
                return ResourceManager.GetString("SubjectDataImport.ImportResults.Text", resourceCulture);
            }
        }
        
        internal static string SubjectDataImport_ReviewActionPlan_Text {
            get {
                return ResourceManager.GetString("SubjectDataImport.ReviewActionPlan.Text", resourceCulture);
            }
        }
        
        internal static string SubjectDataImport_SpecifyOptions_Text {
            get {
                return ResourceManager.GetString("SubjectDataImport.SpecifyOptions.Text", resourceCulture);
            }
        }
        
        internal static string SubjectHelp_Text {
            get {
                return ResourceManager.GetString("SubjectHelp.Text", resourceCulture);
            }
        }
        
        internal static string SubjectHint_Text {
            get {
                return ResourceManager.GetString("SubjectHint.Text", resourceCulture);
            }
        }
        
        internal static string SubjectHomeClickToViewEncounterDescription_Text {
            get {
                return ResourceManager.GetString("SubjectHomeClickToViewEncounterDescription.Text", resourceCulture);
            }
        }
        
        internal static string SubjectHomeFormsToComplete_Text {
            get {
                return ResourceManager.GetString("SubjectHomeFormsToComplete.Text", resourceCulture);
            }
        }
        
        internal static string SubjectHomeNoEncountersDue_Text {
            get {
                return ResourceManager.GetString("SubjectHomeNoEncountersDue.Text", resourceCulture);
            }
        }
        
        internal static string SubjectHomeOverviewTemplateNoName_Text {
            get {
                return ResourceManager.GetString("SubjectHomeOverviewTemplateNoName.Text", resourceCulture);
            }
        }
        
        internal static string SubjectHomeOverviewTemplate_Text {
            get {
                return ResourceManager.GetString("SubjectHomeOverviewTemplate.Text", resourceCulture);
            }
        }
        
        internal static string SubjectInstructions_Text {
            get {
                return ResourceManager.GetString("SubjectInstructions.Text", resourceCulture);
            }
        }
        
        internal static string SubjectMedicationDuplicates_Text {
            get {
                return ResourceManager.GetString("SubjectMedicationDuplicates.Text", resourceCulture);
            }
        }
        
        internal static string SubjectMedications_Text {
            get {
                return ResourceManager.GetString("SubjectMedications.Text", resourceCulture);
            }
        }
        
        internal static string SubjectMultiFactorAuthenticationRequired_Text {
            get {
                return ResourceManager.GetString("SubjectMultiFactorAuthenticationRequired.Text", resourceCulture);
            }
        }
        
        internal static string SubjectName_Text {
            get {
                return ResourceManager.GetString("SubjectName.Text", resourceCulture);
            }
        }
        
        internal static string SubjectRecords_Text {
            get {
                return ResourceManager.GetString("SubjectRecords.Text", resourceCulture);
            }
        }
        
        internal static string SubjectReportTemplateHeader_Text {
            get {
                return ResourceManager.GetString("SubjectReportTemplateHeader.Text", resourceCulture);
            }
        }
        
        internal static string SubjectsAllowed_Text {
            get {
                return ResourceManager.GetString("SubjectsAllowed.Text", resourceCulture);
            }
        }
        
        internal static string SubjectsDue_Text {
            get {
                return ResourceManager.GetString("SubjectsDue.Text", resourceCulture);
            }
        }
        
        internal static string SubjectSearchNoResults_Text {
            get {
                return ResourceManager.GetString("SubjectSearchNoResults.Text", resourceCulture);
            }
        }
        
        internal static string SubjectSearchNotPerformed_Text {
            get {
                return ResourceManager.GetString("SubjectSearchNotPerformed.Text", resourceCulture);
            }
        }
        
        internal static string SubjectVariableGroups_Text {
            get {
                return ResourceManager.GetString("SubjectVariableGroups.Text", resourceCulture);
            }
        }
        
        internal static string Subject_Text {
            get {
                return ResourceManager.GetString("Subject.Text", resourceCulture);
            }
        }
        
        internal static string Submit_Text {
            get {
                return ResourceManager.GetString("Submit.Text", resourceCulture);
            }
        }
        
        internal static string Success_Text {
            get {
                return ResourceManager.GetString("Success.Text", resourceCulture);
            }
        }
        
        internal static string Summary_Text {
            get {
                return ResourceManager.GetString("Summary.Text", resourceCulture);
            }
        }
        
        internal static string Sum_Text {
            get {
                return ResourceManager.GetString("Sum.Text", resourceCulture);
            }
        }
        
        internal static string SystemAdministratorEmailAddress_Text {
            get {
                return ResourceManager.GetString("SystemAdministratorEmailAddress.Text", resourceCulture);
            }
        }
        
        internal static string TangoAccountId_Text {
            get {
                return ResourceManager.GetString("TangoAccountId.Text", resourceCulture);
            }
        }
        
        internal static string TangoAlertEmailAddress_Text {
            get {
                return ResourceManager.GetString("TangoAlertEmailAddress.Text", resourceCulture);
            }
        }
        
        internal static string TangoApiKey_Text {
            get {
                return ResourceManager.GetString("TangoApiKey.Text", resourceCulture);
            }
        }
        
        internal static string TangoBalanceAlertThreshold_Text {
            get {
                return ResourceManager.GetString("TangoBalanceAlertThreshold.Text", resourceCulture);
            }
        }
        
        internal static string TangoGroupId_Text {
            get {
                return ResourceManager.GetString("TangoGroupId.Text", resourceCulture);
            }
        }
        
        internal static string TangoPlatform_Text {
            get {
                return ResourceManager.GetString("TangoPlatform.Text", resourceCulture);
            }
        }
        
        internal static string TangoTestAccountId_Text {
            get {
                return ResourceManager.GetString("TangoTestAccountId.Text", resourceCulture);
            }
        }
        
        internal static string TangoTestApiKey_Text {
            get {
                return ResourceManager.GetString("TangoTestApiKey.Text", resourceCulture);
            }
        }
        
        internal static string TangoTestGroupId_Text {
            get {
                return ResourceManager.GetString("TangoTestGroupId.Text", resourceCulture);
            }
        }
        
        internal static string TangoTestPlatform_Text {
            get {
                return ResourceManager.GetString("TangoTestPlatform.Text", resourceCulture);
            }
        }
        
        internal static string TargetEnrollment_Text {
            get {
                return ResourceManager.GetString("TargetEnrollment.Text", resourceCulture);
            }
        }
        
        internal static string TargetLength_Text {
            get {
                return ResourceManager.GetString("TargetLength.Text", resourceCulture);
            }
        }
        
        internal static string TemplatePrefixList_Text {
            get {
                return ResourceManager.GetString("TemplatePrefixList.Text", resourceCulture);
            }
        }
        
        internal static string Template_Text {
            get {
                return ResourceManager.GetString("Template.Text", resourceCulture);
            }
        }
        
        internal static string ThemeCss_Text {
            get {
                return ResourceManager.GetString("ThemeCss.Text", resourceCulture);
            }
        }
        
        internal static string Timeline_Text {
            get {
                return ResourceManager.GetString("Timeline.Text", resourceCulture);
            }
        }
        
        internal static string TimesPerDay_Text {
            get {
                return ResourceManager.GetString("TimesPerDay.Text", resourceCulture);
            }
        }
        
        internal static string TimeUnit_Text {
            get {
                return ResourceManager.GetString("TimeUnit.Text", resourceCulture);
            }
        }
        
        internal static string Time_Text {
            get {
                return ResourceManager.GetString("Time.Text", resourceCulture);
            }
        }
        
        internal static string Title_Text {
            get {
                return ResourceManager.GetString("Title.Text", resourceCulture);
            }
        }
        
        internal static string ToBackColor_Text {
            get {
                return ResourceManager.GetString("ToBackColor.Text", resourceCulture);
            }
        }
        
        internal static string ToDate_Text {
            get {
                return ResourceManager.GetString("ToDate.Text", resourceCulture);
            }
        }
        
        internal static string TooMuchDataToDisplay_Text {
            get {
                return ResourceManager.GetString("TooMuchDataToDisplay.Text", resourceCulture);
            }
        }
        
        internal static string TotalSubjects_Text {
            get {
                return ResourceManager.GetString("TotalSubjects.Text", resourceCulture);
            }
        }
        
        internal static string TrackHistory_Text {
            get {
                return ResourceManager.GetString("TrackHistory.Text", resourceCulture);
            }
        }
        
        internal static string TradeName_Text {
            get {
                return ResourceManager.GetString("TradeName.Text", resourceCulture);
            }
        }
        
        internal static string TreatmentCode_Text {
            get {
                return ResourceManager.GetString("TreatmentCode.Text", resourceCulture);
            }
        }
        
        internal static string TreatmentGroups_Text {
            get {
                return ResourceManager.GetString("TreatmentGroups.Text", resourceCulture);
            }
        }
        
        internal static string TreatmentGroup_Text {
            get {
                return ResourceManager.GetString("TreatmentGroup.Text", resourceCulture);
            }
        }
        
        internal static string TreatmentName_Text {
            get {
                return ResourceManager.GetString("TreatmentName.Text", resourceCulture);
            }
        }
        
        internal static string Treatment_Text {
            get {
                return ResourceManager.GetString("Treatment.Text", resourceCulture);
            }
        }
        
        internal static string Type_Text {
            get {
                return ResourceManager.GetString("Type.Text", resourceCulture);
            }
        }
        
        internal static string UnitOfMeasure_Text {
            get {
                return ResourceManager.GetString("UnitOfMeasure.Text", resourceCulture);
            }
        }
        
        internal static string UnitsFromBaseline_Text {
            get {
                return ResourceManager.GetString("UnitsFromBaseline.Text", resourceCulture);
            }
        }
        
        internal static string UnknownInformational_Text {
            get {
                return ResourceManager.GetString("UnknownInformational.Text", resourceCulture);
            }
        }
        
        internal static string Unknown_Text {
            get {
                return ResourceManager.GetString("Unknown.Text", resourceCulture);
            }
        }
        
        internal static string Updated_Text {
            get {
                return ResourceManager.GetString("Updated.Text", resourceCulture);
            }
        }
        
        internal static string Update_Text {
            get {
                return ResourceManager.GetString("Update.Text", resourceCulture);
            }
        }
        
        internal static string UsageType_Text {
            get {
                return ResourceManager.GetString("UsageType.Text", resourceCulture);
            }
        }
        
        internal static string UseChangeReason_Text {
            get {
                return ResourceManager.GetString("UseChangeReason.Text", resourceCulture);
            }
        }
        
        internal static string UseCode_Text {
            get {
                return ResourceManager.GetString("UseCode.Text", resourceCulture);
            }
        }
        
        internal static string UseCustomEntities_Text {
            get {
                return ResourceManager.GetString("UseCustomEntities.Text", resourceCulture);
            }
        }
        
        internal static string UseElectronicSignaturesDisabled_Tooltip {
            get {
                return ResourceManager.GetString("UseElectronicSignaturesDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string UseElectronicSignatures_Text {
            get {
                return ResourceManager.GetString("UseElectronicSignatures.Text", resourceCulture);
            }
        }
        
        internal static string UseRandomization_Text {
            get {
                return ResourceManager.GetString("UseRandomization.Text", resourceCulture);
            }
        }
        
        internal static string UserDefinedFunctions_Text {
            get {
                return ResourceManager.GetString("UserDefinedFunctions.Text", resourceCulture);
            }
        }
        
        internal static string UseRewards_Text {
            get {
                return ResourceManager.GetString("UseRewards.Text", resourceCulture);
            }
        }
        
        internal static string UserMultiFactorAuthenticationRequired_Text {
            get {
                return ResourceManager.GetString("UserMultiFactorAuthenticationRequired.Text", resourceCulture);
            }
        }
        
        internal static string Username_Text {
            get {
                return ResourceManager.GetString("Username.Text", resourceCulture);
            }
        }
        
        internal static string UserNotificationRestartInterval_Text {
            get {
                return ResourceManager.GetString("UserNotificationRestartInterval.Text", resourceCulture);
            }
        }
        
        internal static string UserNotificationSettings_Text {
            get {
                return ResourceManager.GetString("UserNotificationSettings.Text", resourceCulture);
            }
        }
        
        internal static string UserNotificationStartTime_Text {
            get {
                return ResourceManager.GetString("UserNotificationStartTime.Text", resourceCulture);
            }
        }
        
        internal static string User_Text {
            get {
                return ResourceManager.GetString("User.Text", resourceCulture);
            }
        }
        
        internal static string UseVersioningDisabled_Tooltip {
            get {
                return ResourceManager.GetString("UseVersioningDisabled.Tooltip", resourceCulture);
            }
        }
        
        internal static string UseVersioning_Text {
            get {
                return ResourceManager.GetString("UseVersioning.Text", resourceCulture);
            }
        }
        
        internal static string ValidatedDataOnlyMessage_Text {
            get {
                return ResourceManager.GetString("ValidatedDataOnlyMessage.Text", resourceCulture);
            }
        }
        
        internal static string ValidatedDataOnly_Text {
            get {
                return ResourceManager.GetString("ValidatedDataOnly.Text", resourceCulture);
            }
        }
        
        internal static string ValidationSuccessful_Text {
            get {
                return ResourceManager.GetString("ValidationSuccessful.Text", resourceCulture);
            }
        }
        
        internal static string Values_Text {
            get {
                return ResourceManager.GetString("Values.Text", resourceCulture);
            }
        }
        
        internal static string Value_Text {
            get {
                return ResourceManager.GetString("Value.Text", resourceCulture);
            }
        }
        
        internal static string VariableAttributes_Text {
            get {
                return ResourceManager.GetString("VariableAttributes.Text", resourceCulture);
            }
        }
        
        internal static string VariableDetails_Text {
            get {
                return ResourceManager.GetString("VariableDetails.Text", resourceCulture);
            }
        }
        
        internal static string VariableFinder_Text {
            get {
                return ResourceManager.GetString("VariableFinder.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroupName_Text {
            get {
                return ResourceManager.GetString("VariableGroupName.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroupQuickEdit_Text {
            get {
                return ResourceManager.GetString("VariableGroupQuickEdit.Text", resourceCulture);
            }
        }
        
        internal static string VariableGroup_Text {
            get {
                return ResourceManager.GetString("VariableGroup.Text", resourceCulture);
            }
        }
        
        internal static string VariableName_Text {
            get {
                return ResourceManager.GetString("VariableName.Text", resourceCulture);
            }
        }
        
        internal static string VariableOrMedication_Text {
            get {
                return ResourceManager.GetString("VariableOrMedication.Text", resourceCulture);
            }
        }
        
        internal static string VariablePickListElementValue_Text {
            get {
                return ResourceManager.GetString("VariablePickListElementValue.Text", resourceCulture);
            }
        }
        
        internal static string VariableQuickEdit_Text {
            get {
                return ResourceManager.GetString("VariableQuickEdit.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_EncounterVariableGroups_Text {
            get {
                return ResourceManager.GetString("VariableSelector.EncounterVariableGroups.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_MedicationDose_Text {
            get {
                return ResourceManager.GetString("VariableSelector.MedicationDose.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_MedicationGroupDose_Text {
            get {
                return ResourceManager.GetString("VariableSelector.MedicationGroupDose.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_MedicationGroupHasData_Text {
            get {
                return ResourceManager.GetString("VariableSelector.MedicationGroupHasData.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_MedicationGroups_Text {
            get {
                return ResourceManager.GetString("VariableSelector.MedicationGroups.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_MedicationHasData_Text {
            get {
                return ResourceManager.GetString("VariableSelector.MedicationHasData.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_Medications_Text {
            get {
                return ResourceManager.GetString("VariableSelector.Medications.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_ProjectVariableGroups_Text {
            get {
                return ResourceManager.GetString("VariableSelector.ProjectVariableGroups.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_SubjectVariableGroups_Text {
            get {
                return ResourceManager.GetString("VariableSelector.SubjectVariableGroups.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_VariableGroups_Text {
            get {
                return ResourceManager.GetString("VariableSelector.VariableGroups.Text", resourceCulture);
            }
        }
        
        internal static string VariableSelector_Variables_Text {
            get {
                return ResourceManager.GetString("VariableSelector.Variables.Text", resourceCulture);
            }
        }
        
        internal static string VariableType_Text {
            get {
                return ResourceManager.GetString("VariableType.Text", resourceCulture);
            }
        }
        
        internal static string VariableUpdate_Text {
            get {
                return ResourceManager.GetString("VariableUpdate.Text", resourceCulture);
            }
        }
        
        internal static string Variable_Text {
            get {
                return ResourceManager.GetString("Variable.Text", resourceCulture);
            }
        }
        
        internal static string Verified_Text {
            get {
                return ResourceManager.GetString("Verified.Text", resourceCulture);
            }
        }
        
        internal static string VerifyRandomizationParameters_Text {
            get {
                return ResourceManager.GetString("VerifyRandomizationParameters.Text", resourceCulture);
            }
        }
        
        internal static string ViewReportPageName_Text {
            get {
                return ResourceManager.GetString("ViewReportPageName.Text", resourceCulture);
            }
        }
        
        internal static string WebConfigSettings_Text {
            get {
                return ResourceManager.GetString("WebConfigSettings.Text", resourceCulture);
            }
        }
        
        internal static string Weight_Text {
            get {
                return ResourceManager.GetString("Weight.Text", resourceCulture);
            }
        }
        
        internal static string WhereUsed_Text {
            get {
                return ResourceManager.GetString("WhereUsed.Text", resourceCulture);
            }
        }
        
        internal static string WidthPixelsLabel_Text {
            get {
                return ResourceManager.GetString("WidthPixelsLabel.Text", resourceCulture);
            }
        }
        
        internal static string Width_Text {
            get {
                return ResourceManager.GetString("Width.Text", resourceCulture);
            }
        }
        
        internal static string WindowsAuthentication_Text {
            get {
                return ResourceManager.GetString("WindowsAuthentication.Text", resourceCulture);
            }
        }
        
        internal static string Workspace_Text {
            get {
                return ResourceManager.GetString("Workspace.Text", resourceCulture);
            }
        }
        
        internal static string XAxis_Text {
            get {
                return ResourceManager.GetString("XAxis.Text", resourceCulture);
            }
        }
        
        internal static string YAxis_Text {
            get {
                return ResourceManager.GetString("YAxis.Text", resourceCulture);
            }
        }
        
        internal static string Yes_Text {
            get {
                return ResourceManager.GetString("Yes.Text", resourceCulture);
            }
        }
        
        internal static string ZipFile_Text {
            get {
                return ResourceManager.GetString("ZipFile.Text", resourceCulture);
            }
        }
    }
}
