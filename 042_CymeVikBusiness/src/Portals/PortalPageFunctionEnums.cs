/*
 * Two enums name the functions and the parameters used on portal pages. Both use implicit values
 * from zero, so their numbers follow declaration order.
 */
namespace CymeVik.Business.Portals
{
    /// <summary>
    /// VerifyEmailUrl is 0 and every later member counts up from it. The list is not alphabetical,
    /// so inserting a member anywhere but the end changes the numbers of all members after it.
    /// </summary>
    public enum PortalPageFunctionName
    {
        VerifyEmailUrl,
        ShowNameInformation,
        AllowRegistration,
        AllowAnonymousDataEntry,
        ApplicationPath,
        BeginForm,
        Body,
        BrowserCssClass,
        CompletionProportion,
        ConfirmPassword,
        DataCompletionStatus,
        DataEntryForm,
        EmailAddress,
        EncounterActions,
        EncounterDate,
        EncounterName,
        EncounterReports,
        EncounterSchedule,
        NonFixedEncounters,
        EncounterUpdate,
        EncounterVariableGroups,
        Encounters_Json,
        EndForm,
        ErrorMessage,
        StackTrace,
        ExpectedBeginDate,
        ExpectedDueDate,
        ExpectedEndDate,
        FirstName,
        Include,
        Instructions,
        LastName,
        MiddleInitial,
        NewPassword,
        /// <summary>
        /// The underscore in the Page_ and Portal_ members, and in Encounters_Json and User_Json,
        /// is part of the member name. Any text compared against these names must keep it.
        /// </summary>
        Page_Code,
        Page_Description,
        Page_Name,
        Page_PageType,
        Page_Path,
        Page_Secure,
        Page_Title,
        Password,
        Portal_AnonymousDataEntry,
        Portal_SendEncounterDueNotifications,
        Portal_Code,
        Portal_Description,
        Portal_Fqdn,
        Portal_Default,
        Portal_Name,
        Portal_PreferredUrlType,
        Portal_Registration,
        Portal_Url,
        Portal_UserType,
        ProjectName,
        ProjectReports,
        RedirectAfterSave,
        ReferenceId,
        ReportDescription,
        ReportHtml,
        ReportName,
        SubjectVariableGroups,
        Url,
        User_Json,
        Username,
        ValidationSummary,
        VariableGroupName,
        Version
    }

    /// <summary>
    /// BehaviorType is 0. PageParam1 to PageParam3 are three separate members, not an indexed
    /// range, so a fourth parameter would need a new member.
    /// </summary>
    public enum PortalPageFunctionParameterName
    {
        BehaviorType,
        MaxMostRecent,
        OnlyShowDueEncounters,
        OriginalUsername,
        PageCode,
        PageParam1,
        PageParam2,
        PageParam3,
        PortalAction,
        RedirectPageName,
        TargetPageName
    }
}
