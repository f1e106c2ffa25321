namespace Resources {
    /// <summary>
    ///   Provides access to localized string resources for Page
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "10.0.0.0")]
    internal class Page {
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal Page() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Resources.Page", global::System.Reflection.Assembly.Load("App_GlobalResources"));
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
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string DatabaseConfiguration_Index_Summary_icon {
            get {
                return ResourceManager.GetString("DatabaseConfiguration_Index_Summary_icon", resourceCulture);
            }
        }
        
        internal static string DatabaseConfiguration_Index_Summary_text {
            get {
                return ResourceManager.GetString("DatabaseConfiguration_Index_Summary_text", resourceCulture);
            }
        }
        
        internal static string DatabaseConfiguration_Index_SystemTools_icon {
            get {
                return ResourceManager.GetString("DatabaseConfiguration_Index_SystemTools_icon", resourceCulture);
            }
        }
        
        internal static string DatabaseConfiguration_Index_SystemTools_text {
            get {
                return ResourceManager.GetString("DatabaseConfiguration_Index_SystemTools_text", resourceCulture);
            }
        }
        
        internal static string DatabaseConfiguration_Summary_description {
            get {
                return ResourceManager.GetString("DatabaseConfiguration_Summary_description", resourceCulture);
            }
        }
        
        internal static string DatabaseConfiguration_Summary_icon {
            get {
                return ResourceManager.GetString("DatabaseConfiguration_Summary_icon", resourceCulture);
            }
        }
        
        internal static string DatabaseConfiguration_Summary_text {
            get {
                return ResourceManager.GetString("DatabaseConfiguration_Summary_text", resourceCulture);
            }
        }
        
        internal static string ErrorMessage_Required {
            get {
                return ResourceManager.GetString("ErrorMessage_Required", resourceCulture);
            }
        }
        
        internal static string Home_Index_All {
            get {
                return ResourceManager.GetString("Home_Index_All", resourceCulture);
            }
        }
        
        internal static string Home_Index_Go {
            get {
                return ResourceManager.GetString("Home_Index_Go", resourceCulture);
            }
        }
        
        internal static string Home_Index_ProjectDashboard_icon {
            get {
                return ResourceManager.GetString("Home_Index_ProjectDashboard_icon", resourceCulture);
            }
        }
        
        internal static string Home_Index_ProjectDashboard_text {
            get {
                return ResourceManager.GetString("Home_Index_ProjectDashboard_text", resourceCulture);
            }
        }
        
        internal static string Home_Index_RecentSubjects {
            get {
                return ResourceManager.GetString("Home_Index_RecentSubjects", resourceCulture);
            }
        }
        
        internal static string Home_Index_SubjectList_icon {
            get {
                return ResourceManager.GetString("Home_Index_SubjectList_icon", resourceCulture);
            }
        }
        
        internal static string Home_Index_SubjectList_text {
            get {
                return ResourceManager.GetString("Home_Index_SubjectList_text", resourceCulture);
            }
        }
        
        internal static string Home_Index_TaskList_description {
            get {
                return ResourceManager.GetString("Home_Index_TaskList_description", resourceCulture);
            }
        }
        
        internal static string Home_Index_TaskList_icon {
            get {
                return ResourceManager.GetString("Home_Index_TaskList_icon", resourceCulture);
            }
        }
        
        internal static string Home_Index_TaskList_text {
            get {
                return ResourceManager.GetString("Home_Index_TaskList_text", resourceCulture);
            }
        }
        
        internal static string Home_ProjectDashboard_EntityDescription_description {
            get {
                return ResourceManager.GetString("Home_ProjectDashboard_EntityDescription_description", resourceCulture);
            }
        }
        
        internal static string Home_ProjectDashboard_EntityDescription_icon {
            get {
                return ResourceManager.GetString("Home_ProjectDashboard_EntityDescription_icon", resourceCulture);
            }
        }
        
        internal static string Home_ProjectDashboard_EntityDescription_text {
            get {
                return ResourceManager.GetString("Home_ProjectDashboard_EntityDescription_text", resourceCulture);
            }
        }
        
        internal static string Home_QuickSearch_ProjectId {
            get {
                return ResourceManager.GetString("Home_QuickSearch_ProjectId", resourceCulture);
            }
        }
        
        internal static string Home_QuickSearch_ProjectIdNotFound {
            get {
                return ResourceManager.GetString("Home_QuickSearch_ProjectIdNotFound", resourceCulture);
            }
        }
        
        internal static string Home_QuickSearch_QuickSearch {
            get {
                return ResourceManager.GetString("Home_QuickSearch_QuickSearch", resourceCulture);
            }
        }
        
        internal static string Home_QuickSearch_ReferenceId {
            get {
                return ResourceManager.GetString("Home_QuickSearch_ReferenceId", resourceCulture);
            }
        }
        
        internal static string Home_QuickSearch_ReferenceIdNotFound {
            get {
                return ResourceManager.GetString("Home_QuickSearch_ReferenceIdNotFound", resourceCulture);
            }
        }
        
        internal static string Home_QuickSearch_Searching {
            get {
                return ResourceManager.GetString("Home_QuickSearch_Searching", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_About {
            get {
                return ResourceManager.GetString("Shared_Layout_About", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_AllRightsReserved {
            get {
                return ResourceManager.GetString("Shared_Layout_AllRightsReserved", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_DataSets {
            get {
                return ResourceManager.GetString("Shared_Layout_DataSets", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_Home {
            get {
                return ResourceManager.GetString("Shared_Layout_Home", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_CancelButton {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_CancelButton", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_CloseButton {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_CloseButton", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_CredentialsTitle {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_CredentialsTitle", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_CredentialTypeLabel {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_CredentialTypeLabel", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_DatabaseCredentialLabel {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_DatabaseCredentialLabel", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_ErrorTitle {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_ErrorTitle", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_Loading {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_Loading", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_OkButton {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_OkButton", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_PasswordLabel {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_PasswordLabel", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_ProgressDialogErrorConfirmation {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_ProgressDialogErrorConfirmation", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_TestButton {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_TestButton", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_UsernameLabel {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_UsernameLabel", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_WindowsCredentialLabel {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_WindowsCredentialLabel", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_JS_WindowsCredentialsTitle {
            get {
                return ResourceManager.GetString("Shared_Layout_JS_WindowsCredentialsTitle", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_Logout {
            get {
                return ResourceManager.GetString("Shared_Layout_Logout", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_Medications {
            get {
                return ResourceManager.GetString("Shared_Layout_Medications", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_MyAccount {
            get {
                return ResourceManager.GetString("Shared_Layout_MyAccount", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_Projects {
            get {
                return ResourceManager.GetString("Shared_Layout_Projects", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_Reports {
            get {
                return ResourceManager.GetString("Shared_Layout_Reports", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_SystemAdministration {
            get {
                return ResourceManager.GetString("Shared_Layout_SystemAdministration", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_SystemSetup {
            get {
                return ResourceManager.GetString("Shared_Layout_SystemSetup", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_Username {
            get {
                return ResourceManager.GetString("Shared_Layout_Username", resourceCulture);
            }
        }
        
        internal static string Shared_Layout_Workbench {
            get {
                return ResourceManager.GetString("Shared_Layout_Workbench", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_Days {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_Days", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_DueOnHeader {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_DueOnHeader", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_Enrolled {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_Enrolled", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_FirstName {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_FirstName", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_Interval {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_Interval", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_LastName {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_LastName", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_Now {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_Now", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_ProjectName {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_ProjectName", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_ProjectSpecificId {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_ProjectSpecificId", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_ReferenceId {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_ReferenceId", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_Screened {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_Screened", resourceCulture);
            }
        }
        
        internal static string Subjects_SearchTemplates_SiteName {
            get {
                return ResourceManager.GetString("Subjects_SearchTemplates_SiteName", resourceCulture);
            }
        }
        
        internal static string Subject_QuickSearch_ProjectSpecificIdRequired {
            get {
                return ResourceManager.GetString("Subject_QuickSearch_ProjectSpecificIdRequired", resourceCulture);
            }
        }
        
        internal static string Subject_QuickSearch_ReferenceIdRequired {
            get {
                return ResourceManager.GetString("Subject_QuickSearch_ReferenceIdRequired", resourceCulture);
            }
        }
        
        internal static string Subject_QuickSearch_SubjectNotFound {
            get {
                return ResourceManager.GetString("Subject_QuickSearch_SubjectNotFound", resourceCulture);
            }
        }
        
        internal static string Subject_Search_Advanced {
            get {
                return ResourceManager.GetString("Subject_Search_Advanced", resourceCulture);
            }
        }
        
        internal static string Subject_Search_Enrolled {
            get {
                return ResourceManager.GetString("Subject_Search_Enrolled", resourceCulture);
            }
        }
        
        internal static string Subject_Search_EntityDescription_description {
            get {
                return ResourceManager.GetString("Subject_Search_EntityDescription_description", resourceCulture);
            }
        }
        
        internal static string Subject_Search_EntityDescription_icon {
            get {
                return ResourceManager.GetString("Subject_Search_EntityDescription_icon", resourceCulture);
            }
        }
        
        internal static string Subject_Search_EntityDescription_text {
            get {
                return ResourceManager.GetString("Subject_Search_EntityDescription_text", resourceCulture);
            }
        }
        
        internal static string Subject_Search_FirstName {
            get {
                return ResourceManager.GetString("Subject_Search_FirstName", resourceCulture);
            }
        }
        
        internal static string Subject_Search_From {
            get {
                return ResourceManager.GetString("Subject_Search_From", resourceCulture);
            }
        }
        
        internal static string Subject_Search_LastName {
            get {
                return ResourceManager.GetString("Subject_Search_LastName", resourceCulture);
            }
        }
        
        internal static string Subject_Search_NoSearchResults {
            get {
                return ResourceManager.GetString("Subject_Search_NoSearchResults", resourceCulture);
            }
        }
        
        internal static string Subject_Search_ProjectId {
            get {
                return ResourceManager.GetString("Subject_Search_ProjectId", resourceCulture);
            }
        }
        
        internal static string Subject_Search_ReferenceId {
            get {
                return ResourceManager.GetString("Subject_Search_ReferenceId", resourceCulture);
            }
        }
        
        internal static string Subject_Search_Screened {
            get {
                return ResourceManager.GetString("Subject_Search_Screened", resourceCulture);
            }
        }
        
        internal static string Subject_Search_To {
            get {
                return ResourceManager.GetString("Subject_Search_To", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Configuration_description {
            get {
                return ResourceManager.GetString("SystemConfiguration_Configuration_description", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Configuration_icon {
            get {
                return ResourceManager.GetString("SystemConfiguration_Configuration_icon", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Configuration_text {
            get {
                return ResourceManager.GetString("SystemConfiguration_Configuration_text", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Summary_description {
            get {
                return ResourceManager.GetString("SystemConfiguration_Summary_description", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Summary_icon {
            get {
                return ResourceManager.GetString("SystemConfiguration_Summary_icon", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Summary_text {
            get {
                return ResourceManager.GetString("SystemConfiguration_Summary_text", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Wizard_Summary_icon {
            get {
                return ResourceManager.GetString("SystemConfiguration_Wizard_Summary_icon", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Wizard_Summary_text {
            get {
                return ResourceManager.GetString("SystemConfiguration_Wizard_Summary_text", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Wizard_SystemConfiguration_icon {
            get {
                return ResourceManager.GetString("SystemConfiguration_Wizard_SystemConfiguration_icon", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Wizard_SystemConfiguration_text {
            get {
                return ResourceManager.GetString("SystemConfiguration_Wizard_SystemConfiguration_text", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Wizard_SystemTools_icon {
            get {
                return ResourceManager.GetString("SystemConfiguration_Wizard_SystemTools_icon", resourceCulture);
            }
        }
        
        internal static string SystemConfiguration_Wizard_SystemTools_text {
            get {
                return ResourceManager.GetString("SystemConfiguration_Wizard_SystemTools_text", resourceCulture);
            }
        }
    }
}
