/*
 * Decides whether a request URL may be served to a given principal by checking it against four URL
 * lists built once in the static constructor. IsAuthorized tries the checks in a fixed order and
 * grants access at the first match. The order is the role-mapped list for read-write users, the
 * subject list for read-only users, the public list, the list open to every account, and finally a
 * workspace-assignment rule. Entries added through the Add helpers are turned from "~/" paths into
 * absolute paths, while entries added straight to PublicUrls are kept as written. Entries in the
 * three string lists are used as regular expressions, not literal strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Logging;
using CymeVik.Common.Xml;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Services;
using CymeVik.Web.UI.Utilities;

namespace CymeVik.Web.UI.Security
{
    /// <summary>
    /// Static, so the lists are shared by every caller and filled once, before first use.
    /// </summary>
    public static class CymeVikAuthorization3 
    {
        /// <summary>
        /// Patterns open to a principal of any user type, matched case-insensitively from the start
        /// of the URL.
        /// </summary>
        private static readonly IList<string> AllUsersOrSubjectsUrls; 
        /// <summary>
        /// Patterns checked by IsPublicUrl; each gets a leading '^' there but no end anchor, so
        /// each acts as a case-insensitive prefix pattern.
        /// </summary>
        private static readonly IList<string> PublicUrls;
        /// <summary>
        /// Patterns for ReadOnly principals; IsSubjectAuthorized adds no '^', so a pattern may
        /// match anywhere in the URL.
        /// </summary>
        private static readonly IList<string> SubjectUrls;
        /// <summary>
        /// Path-and-role pairs for ReadWrite principals; the same path may appear several times,
        /// once per role that may open it.
        /// </summary>
        private static readonly IList<UrlRoleMapping> UserUrls;

        /// <summary>
        /// Runs once before any member is used; every "~/" path is resolved against the
        /// application's virtual root here, so the lists hold absolute paths.
        /// </summary>
        static CymeVikAuthorization3()
        {
            AllUsersOrSubjectsUrls = new List<string>();
            PublicUrls = new List<string>();
            SubjectUrls = new List<string>();
            UserUrls = new List<UrlRoleMapping>();

            AddSubjectUrl( "~/Areas/app/WebForms/SubjectHome" );
            AddSubjectUrl( PageLinks.SubjectHome.SelectProject.UrlCreator().CreateNoParameters() );
            // This handler is also added to the public list below, so a principal of any type
            // reaches it through IsPublicUrl as well.
            AddSubjectUrl( "~/Areas/app/WebForms/VariableGroups/ScriptConsolidationHandler.axd" );

            // URLs that are accessible before authentication
            AddPublicUrl( "~/Areas/app/WebForms/VariableGroups/ScriptConsolidationHandler.axd" );
            // Base URLs from the MVC link helpers go through ToAbsolute like the literal "~/"
            // paths.
            AddPublicUrl( MvcPageLinks.ChangePassword.BaseUrl );
            AddPublicUrl( MvcPageLinks.ResetPassword.BaseUrl );

            // IE probes for favicon.ico  
            PublicUrls.Add( "/favicon.ico" );

            // accessible via the visual studio browser link  
            PublicUrls.Add( "/__browserLink/requestData/*" );

            // URLs required to render the login page
            PublicUrls.Add( "/_content" );
            // Added directly rather than through AddPublicUrl, so these stay root-relative and do
            // not get the application's virtual path prepended.
            PublicUrls.Add( "/Errors" );
            PublicUrls.Add( "/Images" );
            PublicUrls.Add( "/Content" );
            PublicUrls.Add( "/Scripts" );
            PublicUrls.Add( "/Apps" );
            PublicUrls.Add( "/api.*" );

            PublicUrls.Add( "/Areas/app/Css/.*" );
            PublicUrls.Add( "/Areas/app/Scripts/.*" );
            PublicUrls.Add( "/Areas/app/WebForms/ClientBin/.*" );

            // file types that should always be accessible
            PublicUrls.Add( ".*css$" );
            // With the '^' added in IsPublicUrl, '.*js$' accepts '/x/app.js'; if the URL passed in
            // carries a query string such as '?v=1', the '$' no longer matches at the extension.
            PublicUrls.Add( ".*less$" );
            PublicUrls.Add( ".*js$" );
            // The unescaped dot before 'axd' matches any single character, not only a literal dot.
            PublicUrls.Add( ".*.axd$" );
            PublicUrls.Add( ".*blank.htm" );

            // URLs that are used before user authentication
            PublicUrls.Add( "/help.*" );
            PublicUrls.Add( "/app/CustomPortal.*" );
            PublicUrls.Add( "/SubjectHome/MvcVariableGroupUpdate.aspx" );
            PublicUrls.Add( "/SubjectHome/DataEntry.aspx" );
            // The leading '.*' lets these account actions match under any path prefix, such as an
            // area or the virtual root.
            PublicUrls.Add( ".*/Account/AutoLogin" );
            PublicUrls.Add( ".*/Account/CookieSupportNotEnabled" );
            PublicUrls.Add( ".*/Account/Forgot" );
            PublicUrls.Add( ".*/Account/Login" );
            PublicUrls.Add( ".*/Account/NotVerified" );
            PublicUrls.Add( ".*/Account/ResendVerificationEmail" );
            PublicUrls.Add( ".*/Account/Verify" );
            PublicUrls.Add( "/app/VariablePanel/.*" );
        
            // Global webservice testers
            PublicUrls.Add( "/app/TestApi/.*" );
            PublicUrls.Add( "/app/FunctionalTestApi/.*" );
            
            // Registered through AddPublicUrl again, so this path does get the virtual root
            // prepended.
            AddPublicUrl( "~/VariableGroups/DataEntryPreviewPage.aspx" );

            // URLs accessible to all users user/subject accounts
            AddAllUsersOrSubjectsUrl( "~/Areas/app/WebForms/WebServices" );
            AddAllUsersOrSubjectsUrl( "~/BinaryResource.axd" );
            AddAllUsersOrSubjectsUrl( "~/StxResource.axd" );
            AddAllUsersOrSubjectsUrl( "~/default.aspx" );
            AddAllUsersOrSubjectsUrl( "~/_content" );
            // Generated page links are registered the same way as the literal paths.
            AddAllUsersOrSubjectsUrl( PageLinks.Variables.EnterChangeReasons.UrlCreator().CreateNoParameters() );
            AddAllUsersOrSubjectsUrl( "~/mvc" );

            AddAllUsersOrSubjectsUrl( "~/Areas/app/WebForms/Workbench" );
            AddAllUsersOrSubjectsUrl( "~/Areas/app/WebForms/Workspaces" );
            AddAllUsersOrSubjectsUrl( "~/Areas/app/WebForms/Users/SelectWorkspaceUserDialog.aspx" );

            AddAllUsersOrSubjectsUrl( PageLinks.Account.New.Url );
            AddAllUsersOrSubjectsUrl( PageLinks.Account.Logout.UrlCreator().CreateNoParameters() );

            // URLs for users of *any project* role
            AddUserUrl( "~/Areas/app/WebForms/Tasks", SystemRole.AnyProjectRole );

            // URLS for users of limited roles
            AddUserUrl( "~/Areas/app/WebForms/Tasks", SystemRole.SubjectManagement );
            // A path can be mapped to several roles; IsUserAuthorized grants access when any one
            // mapping both matches the URL and names a role the user holds.
            AddUserUrl( "~/Areas/app/WebForms/CalculatedVariables", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/DataSets", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/Filters", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/MedicationGroups", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/RecodedVariables", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/OutputIntervalGroups", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/OutputIntervals", SystemRole.DatasetManagement );
            AddUserUrl( PageLinks.Variables.Information.UrlCreator(-1, null).CreateNoParameters(), SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/Medications", SystemRole.MedicationManagement );
            AddUserUrl( "~/Areas/app/WebForms/MedicationClasses", SystemRole.MedicationManagement );
            AddUserUrl( PageLinks.Projects.Index.Url, SystemRole.ProjectCreation );
            AddUserUrl( PageLinks.Projects.Update.Url, SystemRole.ProjectCreation );
            AddUserUrl( "~/Areas/app/WebForms/VariableGroups", SystemRole.ProjectCreation );
            AddUserUrl( "~/Areas/app/WebForms/FindUsages", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/Forms", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/Intervals", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/PickListElements", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/Projects", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/Randomizations", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/SubjectReports", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/VariableGroups", SystemRole.ProjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/Variables", SystemRole.ProjectManagement );
            // The subject overview and search pages are shared by the Randomize,
            // SubjectAdministration and ViewSubjectsTreatment roles.
            AddUserUrl( PageLinks.Subjects.Overview.Url, SystemRole.Randomize );
            AddUserUrl( PageLinks.Subjects.Search.Url, SystemRole.Randomize );
            AddUserUrl( "~/Areas/app/WebForms/Reports", SystemRole.Reports );
            AddUserUrl( "~/Areas/app/WebForms/AdverseEvents", SystemRole.SubjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/Encounters", SystemRole.SubjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/SubjectMedications", SystemRole.SubjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/Subjects", SystemRole.SubjectManagement );
            AddUserUrl( PageLinks.Reports.View.RootUrlCreator().CreateNoParameters(), SystemRole.SubjectManagement );
            AddUserUrl( "~/Areas/app/WebForms/VariableGroups", SystemRole.SubjectManagement );
            AddUserUrl( PageLinks.Variables.History.UrlCreator(-1, null).CreateNoParameters(), SystemRole.SubjectManagement ); 
            AddUserUrl( PageLinks.Forms.PrintForm.UrlCreator().CreateNoParameters(), SystemRole.SubjectManagement );
            // SubjectManagementReader gets the same pages as SubjectManagement, except the Tasks
            // mapping added for SubjectManagement above.
            AddUserUrl( "~/Areas/app/WebForms/AdverseEvents", SystemRole.SubjectManagementReader );
            AddUserUrl( "~/Areas/app/WebForms/Encounters", SystemRole.SubjectManagementReader );
            AddUserUrl( "~/Areas/app/WebForms/SubjectMedications", SystemRole.SubjectManagementReader );
            AddUserUrl( "~/Areas/app/WebForms/Subjects", SystemRole.SubjectManagementReader );
            AddUserUrl( "~/Areas/app/WebForms/VariableGroups", SystemRole.SubjectManagementReader );
            AddUserUrl( PageLinks.Reports.View.RootUrlCreator().CreateNoParameters(), SystemRole.SubjectManagementReader );
            AddUserUrl( PageLinks.Variables.History.UrlCreator(-1, null).CreateNoParameters(), SystemRole.SubjectManagementReader ); 
            AddUserUrl( PageLinks.Forms.PrintForm.UrlCreator().CreateNoParameters(), SystemRole.SubjectManagementReader );
            AddUserUrl( "~/Areas/app/WebForms/Subjects", SystemRole.QueryManagement );
            AddUserUrl( "~/Areas/app/WebForms/VariableGroups", SystemRole.QueryManagement );
            AddUserUrl( PageLinks.Variables.History.UrlCreator(-1, null).CreateNoParameters(), SystemRole.QueryManagement );
            AddUserUrl( "~/Areas/app/WebForms/Encounters", SystemRole.SubjectManagementSecondary );
            AddUserUrl( "~/Areas/app/WebForms/Subjects", SystemRole.SubjectManagementSecondary );
            AddUserUrl( "~/Areas/app/WebForms/VariableGroups", SystemRole.SubjectManagementSecondary );
            AddUserUrl( PageLinks.Subjects.AccountSettings.Url, SystemRole.SubjectAdministration );
            AddUserUrl( PageLinks.Subjects.Overview.Url, SystemRole.SubjectAdministration );
            AddUserUrl( PageLinks.Subjects.Search.Url, SystemRole.SubjectAdministration );
            AddUserUrl( "~/Areas/app/WebForms/Customers", SystemRole.SystemAdministration );
            AddUserUrl( "~/Areas/app/WebForms/SystemAdministration", SystemRole.SystemAdministration );
            AddUserUrl( "~/Areas/app/WebForms/SystemConfiguration", SystemRole.SystemAdministration );
            AddUserUrl( "~/Areas/app/WebForms/Users", SystemRole.SystemAdministration );
            AddUserUrl( "~/Debug", SystemRole.SystemAdministration );
            AddUserUrl( "~/Areas/app/WebForms/FindUsages", SystemRole.SystemSetup );
            AddUserUrl( "~/Areas/app/WebForms/PickListElements", SystemRole.SystemSetup );
            AddUserUrl( "~/Areas/app/WebForms/Sessions", SystemRole.SystemSetup );
            AddUserUrl( "~/Areas/app/WebForms/Sites", SystemRole.SystemSetup );
            AddUserUrl( "~/Areas/app/WebForms/SystemSetup", SystemRole.SystemSetup );
            AddUserUrl( "~/Areas/app/WebForms/VariableGroups", SystemRole.SystemSetup );
            // These DatasetManagement entries add to the earlier ones; position in the list does
            // not change the outcome, since any matching mapping grants access.
            AddUserUrl( "~/Areas/app/WebForms/DataViews", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/DescriptiveStatistics", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/Charts", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/Files", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/FindUsages", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/Tables", SystemRole.DatasetManagement );
            AddUserUrl( "~/Areas/app/WebForms/WorkspaceReports", SystemRole.DatasetManagement );
            AddUserUrl( PageLinks.Subjects.Overview.Url, SystemRole.ViewSubjectsTreatment );
            AddUserUrl( PageLinks.Subjects.Search.Url, SystemRole.ViewSubjectsTreatment );
        }

        /// <summary>
        /// A ReadWrite user is tested against UserUrls and a ReadOnly user against SubjectUrls; any
        /// other user type skips both and falls through. Public and shared URLs are then allowed
        /// for every principal, and the last step allows task and workbench pages to users assigned
        /// to a workspace. user is dereferenced first, so it must not be null.
        /// </summary>
        public static bool IsAuthorized(string url, CymeVikPrincipal user) {
            if (user.UserType == UserType.ReadWrite && IsUserAuthorized(user,url)) {
                return true;
            }

            if (user.UserType == UserType.ReadOnly && IsSubjectAuthorized(url)) {
                return true;
            }

            // Reached by every principal, so a read-write user lacking a role can still open
            // public pages.
            if (IsPublicUrl(url)) {
                return true;
            }

            if (IsAllUsersOrSubjectsUrl(url)) {
                return true;
            }

            return IsAuthorizedCustom(url, user);
        }

        /// <summary>
        /// Each pattern is prefixed with '^', so it must match at the start of url, but nothing
        /// anchors the end; for example '/Images' accepts '/Images/logo.png'. Matching ignores
        /// case.
        /// </summary>
        public static bool IsPublicUrl(string url)
        {
            return PublicUrls.Any(publicUrl => Regex.IsMatch(url, "^" + publicUrl, RegexOptions.IgnoreCase));
        }

        private static void AddAllUsersOrSubjectsUrl(string url) {
            // ToAbsolute turns '~/x' into the path under the application's virtual root, for
            // instance '/x' when the application runs at the site root.
            AllUsersOrSubjectsUrls.Add(System.Web.VirtualPathUtility.ToAbsolute(url));
        }
        
        private static void AddPublicUrl( string url ) {
            PublicUrls.Add( System.Web.VirtualPathUtility.ToAbsolute( url ) );
        }

        private static void AddSubjectUrl( string url ) {
            SubjectUrls.Add( System.Web.VirtualPathUtility.ToAbsolute( url ) );
        }

        private static void AddUserUrl( string url, SystemRole role ) {
            var absoluteUrl = System.Web.VirtualPathUtility.ToAbsolute( url );
            // The role is stored as role.UserRole, so later checks compare it against the user's
            // UserRole values.
            UserUrls.Add( new UrlRoleMapping( absoluteUrl, role.UserRole ) );
        }

        private static bool IsAllUsersOrSubjectsUrl(string url)
        {
            // Same prefix matching as IsPublicUrl: anchored at the start only and
            // case-insensitive.
            return AllUsersOrSubjectsUrls.Any(allUsersOrSubjectsUrl => Regex.IsMatch(url, "^" + allUsersOrSubjectsUrl, RegexOptions.IgnoreCase));
        }

        private static bool IsAuthorizedCustom(string url, CymeVikPrincipal user) 
        {
            // These patterns have no '^' and no IgnoreCase, so the task or workbench path may
            // occur anywhere in url but must match its case exactly.
            var isTaskLink = Regex.IsMatch(url, System.Web.VirtualPathUtility.ToAbsolute("~/Areas/app/WebForms/Tasks"));
            var isWorkbenchLink = Regex.IsMatch(url, System.Web.VirtualPathUtility.ToAbsolute("~/Areas/app/WebForms/Workbench"));
            // Both parts must hold, so a user not assigned to any workspace is refused here even
            // on these pages.
            return user.IsUserAssignedToAnyWorkspace && (isTaskLink || isWorkbenchLink);
        }

        private static bool IsSubjectAuthorized(string url)
        {
            // Unlike the other list checks there is no '^', so a subject pattern matching anywhere
            // in url counts.
            return SubjectUrls.Any(subjectUrl => Regex.IsMatch(url, subjectUrl, RegexOptions.IgnoreCase));
        }

        private static bool IsUserAuthorized(CymeVikPrincipal user, string url)
        {
            // The home page is open to every read-write user, before any role lookup.
            if (UrlRoleMapping.DoesMatch(System.Web.VirtualPathUtility.ToAbsolute("~/Areas/app/WebForms/Home"), url))
            {
                return true;
            }
            // Grants access when some mapping's path matches and the user holds its role; if
            // nothing matches, the result is false.
            return UserUrls.Any(mapping => mapping.Matches(url) && user.HasRole(mapping.Role));
        }
    }
}
