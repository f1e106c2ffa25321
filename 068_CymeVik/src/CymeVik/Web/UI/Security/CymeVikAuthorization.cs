using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Common.Core.Enums;
using System.Text.RegularExpressions;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Security
{
    /// <summary>
    /// The CymeVikAuthorization contains a short list of explicitly excluded
    /// urls which indicate all users can access them, and a rule-based collection of
    /// urls mapped to roles which must be had ((roleId, ProjectId) = (n, NULL)) to access the page.
    /// 
    /// The search for a rule-based mapping is done by starting at the beginning of the list of rules and
    /// looking for the first rule whose url matches and whose role the user has.
    /// </summary>
    public static class CymeVikAuthorization
    {
        public static bool IsAuthorized(string url, AuthorizationContext2 context)
        {
            // Role mappings apply only to users and the subject list only to subjects; both kinds
            // then fall through to the shared checks.
            if (context.LoginResult.UserType == UserType.User)
            {
                if (IsUserAuthorized(context, url)) return true;
            }
            else if (context.LoginResult.UserType == UserType.Subject)
            {
                if (IsSubjectAuthorized(url)) return true;
            }

            //excluded, meaning all users can do this
            if (IsExcludedUrl(url)) return true;

            return IsAuthorizedCustom(url, context);
        }

        /// <summary>
        /// A list of urls that do not apply to the authorization process.
        /// </summary>
        private static readonly IList<string> ExcludedUrls = new List<string>();

        /// <summary>
        /// Indicates the url is an insecure, meaning anyone can view it without being
        /// authenticated.        
        /// </summary>
        private static readonly IList<string> InsecureUrls = new List<string>();

        /// <summary>
        /// Customized code for authorization.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        private static bool IsAuthorizedCustom(string url, AuthorizationContext2 context)
        {
            // The anchored patterns match any url that begins with these paths, including pages
            // beneath them.
            bool isOnTasksPage = Regex.IsMatch(url, ToPathPattern("~/Tasks"));
            bool isOnWorkbenchPage = Regex.IsMatch(url, ToPathPattern("~/Workbench"));

            // Workspace members may open Tasks and Workbench without holding a role mapped to
            // them.
            if (context.IsUserAssignedToAnyWorkspace)
            {
                if (isOnTasksPage || isOnWorkbenchPage)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsExcludedUrl(string url)
        {
            // Matching ignores case, so "/HOME" and "/home" are treated alike.
            return ExcludedUrls.Any(excludedUrl => Regex.IsMatch(url, excludedUrl, RegexOptions.IgnoreCase));
        }

        public static bool IsInsecureUrl(string url)
        {
            return InsecureUrls.Any(insecureUrl => Regex.IsMatch(url, insecureUrl, RegexOptions.IgnoreCase));
        }

        /// <summary>
        /// Builds a pattern that matches urls beginning with the absolute form of the given path.
        /// </summary>
        private static string ToPathPattern(string url)
        {
            // The path is escaped so characters such as "." match literally, and "^" anchors the
            // match at the start. For example "~/Tasks" under the application root "/app" becomes
            // "^/app/Tasks", which also matches "/app/TasksOld".
            return "^" + Regex.Escape(VirtualPathUtility.ToAbsolute(url));
        }

        private static void AddExcludedUrl(string url)
        {
            ExcludedUrls.Add(ToPathPattern(url));
        }

        private static void AddInsecureUrl(string url)
        {
            InsecureUrls.Add(ToPathPattern(url));
        }

        /// <summary>
        /// A list of urls that subjects can go to.
        /// </summary>
        private static readonly IList<string> SubjectUrls = new List<string>();

        private static void AddSubjectUrl(string url)
        {
            SubjectUrls.Add(ToPathPattern(url));
        }

        /// <summary>
        /// A list of all the urls and the rules that apply to them.
        /// </summary>
        private static readonly IList<UrlRoleMapping> Mappings = new List<UrlRoleMapping>();

        /// <summary>
        /// Adds a mapping to the list of mappings.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="role"></param>
        private static void AddMapping(string url, UserRoleEnum role)
        {
            // Mappings keep plain absolute paths; the matching rule belongs to UrlRoleMapping.
            string absoluteUrl = VirtualPathUtility.ToAbsolute(url);
            Mappings.Add(new UrlRoleMapping(absoluteUrl, role));
        }

        private static bool IsSubjectAuthorized(string url)
        {
            return SubjectUrls.Any(subjectUrl => Regex.IsMatch(url, subjectUrl, RegexOptions.IgnoreCase));
        }

        /// <summary>
        /// Returns a value indicating the user is authorized for the page.
        /// All rule based mappings are checked.
        /// The first match on a rule that has the url and user has the role then
        /// they are authorized.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static bool IsUserAuthorized(AuthorizationContext2 context, string url)
        {
            // Rule order does not change the result because Any stops at the first true match.
            // Holding the role in any project is enough; the page itself does not check which
            // project.
            return Mappings.Any(mapping => mapping.Matches(url) && context.HasRoleForAnyProject(mapping.Role));
        }

        /// <summary>
        /// Uses VirtualPathUtility, so the lists are built on first use within a running web
        /// application; outside one, ToAbsolute throws and this type cannot initialize.
        /// </summary>
        static CymeVikAuthorization()
        {
            // NOTE: SECURITY - This list of urls and corresponding exclusions
            //       has an effect on which pages are viewable.  Check for security issues when
            //       changing this.
            //
            // Subject urls should be excluded from the initial list and added via
            // the AddSubjectUrl method

            //subject urls
            AddSubjectUrl(PageLinks.Account.AutoLogin.UrlCreator().CreateNoParameters());
            AddSubjectUrl(PageLinks.Account.ChangePassword.UrlCreator(-1).CreateNoParameters());
            AddSubjectUrl("~/SubjectHome");
            AddSubjectUrl(PageLinks.SubjectHome.SelectProject.UrlCreator().CreateNoParameters());
            AddSubjectUrl("~/VariableGroups/ScriptConsolidationHandler.axd");

            //insecure urls
            AddInsecureUrl(PageLinks.Account.AutoLogin.UrlCreator().CreateNoParameters());
            AddInsecureUrl(PageLinks.Account.ChangePassword.UrlCreator(-1).CreateNoParameters());
            AddInsecureUrl(PageLinks.Account.ForgotPassword.UrlCreator().CreateNoParameters());
            AddInsecureUrl(PageLinks.Account.Login.UrlCreator().CreateNoParameters());
            AddInsecureUrl(PageLinks.SystemConfiguration.Wizard.UrlCreator().CreateNoParameters());
            // Insecure urls are only exposed through IsInsecureUrl; being listed here does not by
            // itself grant access in IsAuthorized.
            AddInsecureUrl("~/Browser");
            AddInsecureUrl("~/Errors");
            AddInsecureUrl("~/VariableGroups/DataEntryPreviewPage.aspx");

            //NOTE: homepage and other pages don't require authentication so they are excluded here
            // as excluded list and the rule list are ORED together.
            AddExcludedUrl("~/WebServices");
            AddExcludedUrl("~/BinaryResource.axd");
            AddExcludedUrl("~/StxResource.axd");
            AddExcludedUrl("~/default.aspx");
            AddExcludedUrl("~/Errors");
            AddExcludedUrl("~/Tests");
            AddExcludedUrl("~/Z-JavaScriptTest");
            AddExcludedUrl("~/_content");
            AddExcludedUrl("~/Core/FlashViewer.aspx");
            AddExcludedUrl("~/QuickHelp/Core/DemoLauncher.aspx");
            AddExcludedUrl("~/Browser");

            AddExcludedUrl(PageLinks.Account.ChangePassword.UrlCreator(-1).CreateNoParameters());
            AddExcludedUrl(PageLinks.Variables.EnterChangeReasons.UrlCreator().CreateNoParameters());
            AddExcludedUrl("~/Home");
            // Because these are excluded for every user, the workspace check in IsAuthorizedCustom
            // is never what lets these pages open.
            AddExcludedUrl("~/Tasks");
            AddExcludedUrl("~/Workbench");
            AddExcludedUrl("~/Workspaces");
            AddExcludedUrl("~/Users/SelectWorkspaceUserDialog.aspx");

            AddExcludedUrl(PageLinks.Account.New.Url);
            AddExcludedUrl(PageLinks.Account.Login.UrlCreator().CreateNoParameters());
            AddExcludedUrl(PageLinks.Account.ForgotPassword.UrlCreator().CreateNoParameters());
            AddExcludedUrl(PageLinks.Account.Logout.UrlCreator().CreateNoParameters());

            AddMapping("~/CalculatedVariables", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/DataSets", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/Filters", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/MedicationGroups", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/RecodedVariables", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/OutputIntervalGroups", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/OutputIntervals", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping(PageLinks.Variables.Information.UrlCreator(-1).CreateNoParameters(), UserRoleEnum.DATASET_MANAGEMENT);

            AddMapping("~/Medications", UserRoleEnum.MEDICATION_MANAGEMENT);
            AddMapping("~/MedicationClasses", UserRoleEnum.MEDICATION_MANAGEMENT);

            AddMapping(PageLinks.Projects.Index.Url, UserRoleEnum.PROJECT_CREATION);
            AddMapping(PageLinks.Projects.Update.Url, UserRoleEnum.PROJECT_CREATION);
            // The same url may map to several roles; the user needs only one of them.
            AddMapping("~/VariableGroups", UserRoleEnum.PROJECT_CREATION);

            AddMapping("~/FindUsages", UserRoleEnum.PROJECT_MANAGEMENT);
            AddMapping("~/Intervals", UserRoleEnum.PROJECT_MANAGEMENT);
            AddMapping("~/PickListElements", UserRoleEnum.PROJECT_MANAGEMENT);
            AddMapping("~/Projects", UserRoleEnum.PROJECT_MANAGEMENT);
            AddMapping("~/Randomizations", UserRoleEnum.PROJECT_MANAGEMENT);
            AddMapping("~/SubjectReports", UserRoleEnum.PROJECT_MANAGEMENT);
            AddMapping("~/VariableGroups", UserRoleEnum.PROJECT_MANAGEMENT);
            AddMapping("~/Variables", UserRoleEnum.PROJECT_MANAGEMENT);

            AddMapping(PageLinks.Subjects.Overview.Url, UserRoleEnum.RANDOMIZE);
            AddMapping(PageLinks.Subjects.Search.Url, UserRoleEnum.RANDOMIZE);

            AddMapping("~/Reports", UserRoleEnum.REPORTS);

            AddMapping("~/AdverseEvents", UserRoleEnum.SUBJECT_MANAGEMENT);
            AddMapping("~/Encounters", UserRoleEnum.SUBJECT_MANAGEMENT);
            AddMapping("~/SubjectMedications", UserRoleEnum.SUBJECT_MANAGEMENT);
            AddMapping("~/Subjects", UserRoleEnum.SUBJECT_MANAGEMENT);
            AddMapping("~/VariableGroups", UserRoleEnum.SUBJECT_MANAGEMENT);
            AddMapping(PageLinks.Reports.View.RootUrlCreator().CreateNoParameters(), UserRoleEnum.SUBJECT_MANAGEMENT);
            AddMapping(PageLinks.Variables.History.UrlCreator(-1).CreateNoParameters(), UserRoleEnum.SUBJECT_MANAGEMENT);

            AddMapping("~/AdverseEvents", UserRoleEnum.SUBJECT_MANAGEMENT_READER);
            AddMapping("~/Encounters", UserRoleEnum.SUBJECT_MANAGEMENT_READER);
            AddMapping("~/SubjectMedications", UserRoleEnum.SUBJECT_MANAGEMENT_READER);
            AddMapping("~/Subjects", UserRoleEnum.SUBJECT_MANAGEMENT_READER);
            AddMapping("~/VariableGroups", UserRoleEnum.SUBJECT_MANAGEMENT_READER);
            AddMapping(PageLinks.Reports.View.RootUrlCreator().CreateNoParameters(), UserRoleEnum.SUBJECT_MANAGEMENT_READER);
            AddMapping(PageLinks.Variables.History.UrlCreator(-1).CreateNoParameters(), UserRoleEnum.SUBJECT_MANAGEMENT_READER);

            AddMapping("~/Encounters", UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY);
            AddMapping("~/Subjects", UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY);
            AddMapping("~/VariableGroups", UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY);

            AddMapping(PageLinks.Subjects.AccountSettings.Url, UserRoleEnum.SUBJECT_ADMINISTRATION);
            AddMapping(PageLinks.Subjects.Overview.Url, UserRoleEnum.SUBJECT_ADMINISTRATION);
            AddMapping(PageLinks.Subjects.Search.Url, UserRoleEnum.SUBJECT_ADMINISTRATION);

            AddMapping("~/Customers", UserRoleEnum.SYSTEM_ADMINISTRATION);
            AddMapping("~/SystemAdministration", UserRoleEnum.SYSTEM_ADMINISTRATION);
            AddMapping("~/SystemConfiguration", UserRoleEnum.SYSTEM_ADMINISTRATION);
            AddMapping("~/Users", UserRoleEnum.SYSTEM_ADMINISTRATION);
            AddMapping("~/Debug", UserRoleEnum.SYSTEM_ADMINISTRATION);

            AddMapping("~/FindUsages", UserRoleEnum.SYSTEM_SETUP);
            AddMapping("~/PickListElements", UserRoleEnum.SYSTEM_SETUP);
            AddMapping("~/Sessions", UserRoleEnum.SYSTEM_SETUP);
            AddMapping("~/Sites", UserRoleEnum.SYSTEM_SETUP);
            AddMapping("~/SystemSetup", UserRoleEnum.SYSTEM_SETUP);
            AddMapping("~/VariableGroups", UserRoleEnum.SYSTEM_SETUP);

            //data sets
            AddMapping("~/DataViews", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/DescriptiveStatistics", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/Charts", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/Files", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/FindUsages", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/Tables", UserRoleEnum.DATASET_MANAGEMENT);
            AddMapping("~/WorkspaceReports", UserRoleEnum.DATASET_MANAGEMENT);

            //subject treatments
            AddMapping(PageLinks.Subjects.Overview.Url, UserRoleEnum.VIEW_SUBJECTS_TREATMENT);
            AddMapping(PageLinks.Subjects.Search.Url, UserRoleEnum.VIEW_SUBJECTS_TREATMENT);
        }
    }
}
