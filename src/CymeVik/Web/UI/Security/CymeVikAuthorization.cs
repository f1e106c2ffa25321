/*
 * Decides whether a signed-in user may open a URL by filling one UrlAuthorizationConfiguration
 * with fixed rules at construction and then querying it. Initialize first records the
 * system-configuration prefixes checked for Windows admins, then exclusions, then secure roots,
 * and only then role requirements, because RequireRole throws for any pattern that no secure root
 * matches. IsAuthorized tries the role table, then lets a WindowsAdminPrincipal through, and
 * finally falls back to IsAuthorizedCustom, which grants a fixed set of report and workspace pages
 * to users assigned to a workspace of the session's customer. The rules are built once per
 * instance and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Security
{
	public class CymeVikAuthorization
	{
		/// <summary>
		/// Shared instance created when the type is first used; any separately constructed instance
		/// runs Initialize and builds its own copy of the same rules.
		/// </summary>
		public static CymeVikAuthorization Instance = new CymeVikAuthorization();

		private readonly UrlAuthorizationConfiguration _config = new UrlAuthorizationConfiguration();
		/// <summary>
		/// Regex prefixes, each ending in ".*", that only CanBeAccessedByWindowsAdmin reads; they
		/// are never entered into _config.
		/// </summary>
		private readonly List<String> _sysConfigUrls = new List<String>();

		public CymeVikAuthorization()
		{
			Initialize();
		}

		public bool IsAuthorized(String applicationPath, String url, CymeVikPrincipal user)
		{
			// Role assignments are read before the WindowsAdminPrincipal test, so SecurityContext
			// must be non-null even for an admin; a null assignment list only makes the role check
			// fail. Example: "~/app/Subject/Edit?id=5" lies under the secure root "~/app/.*", is
			// not excluded, and matches the pattern "~/app/Subject/.*.*", so a user holding
			// SubjectManagement passes here.
			if (IsAuthorized(applicationPath, url, user.SecurityContext.RoleAssignments) || user is WindowsAdminPrincipal)
			{
				return true;
			}

			return IsAuthorizedCustom(applicationPath, url, user);
		}

		/// <summary>
		/// True only for URLs outside every secure root or matching an exclusion, because no role
		/// assignments are passed on.
		/// </summary>
		public bool IsPublic(String applicationPath, String url)
		{
			return _config.IsPublic(applicationPath, url);
		}

		public bool CanBeAccessedByWindowsAdmin(String applicationPath, String url)
		{
			// The URL is turned into its "~/..." form, then each prefix is tested anchored at the
			// start only and ignoring case, so any continuation after the prefix also matches.
			var comparableUrl = UrlAuthorizationConfiguration.GetComparableUrl(applicationPath, url);
			return _sysConfigUrls.Any(v => Regex.IsMatch(comparableUrl, "^(?:" + v + ")", RegexOptions.IgnoreCase));
		}

		internal bool IsAuthorized(string applicationPath, string url, IEnumerable<UserRoleAssignment> userRoleAssignments)
		{
			return _config.IsAuthorized(applicationPath, url, userRoleAssignments);
		}

		private void AddUrl(string url, params UserRole[] roles)
		{
			// A null role stands for any role: HasRoleAssignment accepts a matching URL whenever
			// its role list contains null, as long as the user's assignment list is non-null, even
			// if empty.
			if (roles.Length == 0) // any role allowed
			{
				// The appended ".*" together with start-only anchoring turns each URL into a
				// prefix, so "~/beta" also covers "~/beta/x" and "~/betaX".
				_config.RequireRole(url + ".*", null);
			}

			// Each call appends to the role list kept for that exact pattern string, so one URL
			// registered under several roles lets any of those roles in.
			foreach (var role in roles)
			{
				_config.RequireRole(url + ".*", role);
			}
		}

		/// <summary>
		/// Registers every given URL for the one role; with no URLs it registers nothing.
		/// </summary>
		private void AddUrls(UserRole role, params string[] urls)
		{
			foreach (var url in urls)
			{
				AddUrl(url, role);
			}
		}

		private void Initialize()
		{
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.CreateDatabase.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.DeleteDatabase.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.GetProgress.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.GrantFilePermissions.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.InitializeDatabase.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.PatchDatabase.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.UpdateConnectionString.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.UpdateMvc.Url + ".*");
			_sysConfigUrls.Add(PageLinks.SystemConfiguration.Wizard.Url + ".*");
			_sysConfigUrls.Add(PageLinks.System.RestartApplication.Url + ".*");
			_sysConfigUrls.Add(PageLinks.Account.Logout.Url + ".*");

			// Exclusions are matched against the path without query or fragment, anchored at both
			// ends and ignoring case, so "~/app/Account/Verify" is excluded but
			// "~/app/Account/Verify/x" is not, and "~/.*[.]js" covers any path ending in ".js".
			// Excluded URLs pass IsAuthorized and IsPublic for everyone.
			_config.Exclude("~/.*[.]js");
			_config.Exclude("~/.*[.]css");
			_config.Exclude("~/.*[.]less");
			_config.Exclude("~/.*[.]gif");
			_config.Exclude("~/.*[.]png");
			_config.Exclude("~/.*[.]asmx/js");
			_config.Exclude("~/.*[.]asmx/jsdebug");
			_config.Exclude("~/.*/ScriptConsolidationHandler.axd.*");
			_config.Exclude("~/app/CustomPortal/.*");
			_config.Exclude("~/app/Account/ChangePassword");
			_config.Exclude("~/app/Account/CookieSupportNotEnabled");
			_config.Exclude("~/app/Account/Forgot");
			_config.Exclude("~/app/Account/NotVerified");
			_config.Exclude("~/app/Account/ResendVerificationEmail");
			_config.Exclude("~/app/Account/ResetPassword");
			_config.Exclude("~/app/Account/Unlock");
			_config.Exclude("~/app/Account/Verify");
			_config.Exclude("~/app/Errors/.*");
			_config.Exclude("~/app/Preference/.*");
			_config.Exclude("~/app/VariablePanel/.*");
			_config.Exclude("~/Areas/app/Scripts/.*");
			_config.Exclude("~/Areas/app/WebForms/Account/ForgotPassword.aspx");
			_config.Exclude("~/Areas/app/WebForms/blank.htm");
			_config.Exclude("~/Areas/app/WebForms/BookmarkOutOfDate.aspx");
			_config.Exclude("~/Areas/app/WebForms/Browser/.*");
			_config.Exclude("~/Areas/app/WebForms/ClientBin/.*");
			_config.Exclude("~/Areas/app/WebForms/Errors/.*");
			_config.Exclude("~/Areas/app/WebForms/SubjectHome/MvcVariableGroupUpdate.aspx.*");
			_config.Exclude("~/Areas/app/WebForms/SubjectHome/DataEntry.aspx.*");
			_config.Exclude("~/Preference/.*");
			_config.Exclude(UrlUtils.Combine("~/", "ui", ".*"));
			_config.Exclude(UrlUtils.Combine("~/", "legacy2", ".*"));
			// The bare "~/ui" and "~/legacy2" entries are needed because the "/.*" forms require
			// the slash, and full-string anchoring would otherwise leave the folder URLs
			// themselves unexcluded.
			_config.Exclude("~/ui");
			_config.Exclude("~/ui/.*");
			_config.Exclude("~/legacy2");
			_config.Exclude("~/legacy2/.*");

			// Secure roots are tested unanchored against the comparable URL, and a URL matching
			// none of them is authorized for everyone. They must be added before any AddUrl call,
			// since RequireRole checks each pattern's text against them and throws when none
			// matches.
			_config.SecurePath("~/app/.*");
			_config.SecurePath("~/client/.*");
			_config.SecurePath("~/beta");
			_config.SecurePath("~/beta/.*");
			_config.SecurePath("~/legacy");
			_config.SecurePath("~/legacy/.*");
			_config.SecurePath("~/Areas/app/.*");
			_config.SecurePath("~/mvc/.*");


			// URLs registered without a role are open to any user who has a role assignment list.
			AddUrl("~/Areas/app/WebForms/WebServices");
			AddUrl("~/mvc/");
			AddUrl("~/client/.*");
			AddUrl("~/beta");
			AddUrl("~/beta/.*");
			AddUrl("~/legacy/.*");
			AddUrl(PageLinks.Account.New.Url);
			AddUrl(PageLinks.Home.About.Url);
			AddUrl(PageLinks.Home.Index.Url);
			AddUrl(MvcPageLinks.UpdateSessionTime.BaseUrl);
			AddUrl(PageLinks.Variables.EnterChangeReasons.Url);


			// Role-specific registrations; a URL may appear under several roles and the lists
			// accumulate, so PageLinks.VariableGroups.Sign.Url passes for either Signing or
			// Unsigning.
			AddUrls(UserRole.Subject,
				"~/Areas/app/WebForms/Reports/BinaryResource.axd",
				"~/Areas/app/WebForms/SubjectHome",
				"~/Areas/app/WebForms/VariableGroups/ScriptConsolidationHandler.axd");

			AddUrls(UserRole.DatasetManagement,
				"~/Areas/app/WebForms/CalculatedVariables",
				"~/Areas/app/WebForms/DataSets",
				MvcPageLinks.DataSetExport.BaseUrl,
				"~/Areas/app/WebForms/Filters",
				"~/Areas/app/WebForms/MedicationGroups",
				"~/Areas/app/WebForms/RecodedVariables",

				"~/Areas/app/WebForms/OutputIntervalGroups",
				"~/Areas/app/WebForms/OutputIntervals",
				PageLinks.Variables.Information.Url);

			AddUrls(UserRole.MedicationManagement,
				"~/Areas/app/WebForms/Medications",
				"~/Areas/app/WebForms/MedicationClasses");

			AddUrls(UserRole.ProjectCreation,
				PageLinks.Projects.Index.Url,
				PageLinks.Projects.Update.Url,
				"~/Areas/app/WebForms/VariableGroups");

			AddUrls(UserRole.ProjectManagement,
				"~/app/Project/DataDictionary.*",
				"~/app/ReportTemplates/Update", "~/app/TinyMce/Dialog", "~/app/TinyMce/Images",
				"~/Areas/app/WebForms/RewardTransactions/BinaryResource.axd",
				"~/Areas/app/WebForms/SubjectMedications/BinaryResource.axd",
				MvcPageLinks.PortalExport.BaseUrl,
				MvcPageLinks.PortalImport.BaseUrl,
				MvcPageLinks.PortalOverview.BaseUrl,
				MvcPageLinks.PortalUpdate.BaseUrl,
				"~/app/Portal/DeletePage",
				"~/client/Portal/import",
				PageLinks.EmailTemplates.Update.BaseUrl,
				"~/Areas/app/WebForms/FindUsages",
				"~/Areas/app/WebForms/Forms",
				"~/Areas/app/WebForms/Intervals",
				"~/Areas/app/WebForms/PickListElements",
				"~/Areas/app/WebForms/Projects",
				"~/Areas/app/WebForms/Randomizations",
				"~/Areas/app/WebForms/VariableGroups",
				"~/Areas/app/WebForms/Variables");


			AddUrls(UserRole.Randomize);

			AddUrls(UserRole.Reports,
				"~/Areas/app/WebForms/Reports");

			AddUrls(UserRole.Signing,
				PageLinks.VariableGroups.Sign.Url);

			AddUrls(UserRole.Unsigning,
				PageLinks.VariableGroups.Sign.Url);

			AddUrls(UserRole.SubjectManagement,
				"~/app/Reports/View",
				"~/app/Subject/.*",
				"~/app/SubjectSearch/.*",
				"~/Areas/app/WebForms/Reports/BinaryResource.axd",

				"~/Areas/app/WebForms/Encounters",
				PageLinks.Forms.PrintForm.Url,
				PageLinks.Reports.View.Url,
				"~/Areas/app/WebForms/Subjects",
				"~/Areas/app/WebForms/SubjectMedications",
				PageLinks.Variables.History.Url);

			AddUrls(UserRole.SubjectManagementReader,
				"~/app/Reports/View",
				"~/app/SubjectSearch/.*",
				"~/Areas/app/WebForms/Reports/BinaryResource.axd",

				"~/Areas/app/WebForms/Encounters",
				PageLinks.Forms.PrintForm.Url,
				PageLinks.Reports.View.Url,
				"~/Areas/app/WebForms/Subjects",
				"~/Areas/app/WebForms/SubjectMedications",
				PageLinks.Variables.History.Url);

			AddUrls(UserRole.SubjectManagementSecondary,
				"~/app/Reports/View",
				"~/app/SubjectSearch/.*",
				"~/Areas/app/WebForms/Reports/BinaryResource.axd",

				"~/Areas/app/WebForms/Encounters",
				"~/Areas/app/WebForms/Subjects",
				PageLinks.Variables.History.Url);

			AddUrls(UserRole.SubjectAdministration,
				"~/app/SubjectSearch/.*");

			AddUrls(UserRole.SystemAdministration,
				"~/app/EmailLog/Search",
				"~/app/System/RunJob",

				"~/client/site",
				PageLinks.SystemConfiguration.UpdateMvc.Url,

				"~/Areas/app/WebForms/Customers",
				MvcPageLinks.SystemSummary.BaseUrl,
				"~/Areas/app/WebForms/SystemAdministration",
				"~/Areas/app/WebForms/SystemConfiguration",
				"~/Areas/app/WebForms/Users");

			AddUrls(UserRole.SystemSetup,
				"~/Areas/app/WebForms/FindUsages",
				"~/Areas/app/WebForms/PickListElements",
				"~/Areas/app/WebForms/Sessions",
				"~/Areas/app/WebForms/Sites",
				"~/Areas/app/WebForms/SystemSetup",
				"~/Areas/app/WebForms/VariableGroups");

			AddUrl(PageLinks.Users.SelectWorkspaceUserDialog.Url);

			// A second DatasetManagement block only adds more URLs to that role; the order of
			// registrations does not change results, because HasRole accepts any matching entry.
			AddUrls(UserRole.DatasetManagement,
				"~/Areas/app/WebForms/Charts",
				"~/Areas/app/WebForms/DataViews",
				"~/Areas/app/WebForms/DescriptiveStatistics",
				"~/Areas/app/WebForms/Files",
				"~/Areas/app/WebForms/FindUsages",
				"~/Areas/app/WebForms/Tables",
				"~/Areas/app/WebForms/Workbench",
				"~/Areas/app/WebForms/Workspaces",
				"~/Areas/app/WebForms/WorkspaceReports"
				);

			AddUrls(UserRole.ViewSubjectsTreatment,
				"~/app/SubjectSearch/.*",
				MvcPageLinks.SubjectSearch.BaseUrl);
		}

		/// <summary>
		/// Fallback for users without a matching role: membership in some workspace of the
		/// session's customer is required before any URL is considered.
		/// </summary>
		internal static bool IsAuthorizedCustom(string applicationPath, string url, CymeVikPrincipal user)
		{
			var result = user.SecurityContext.IsUserAssignedToAnyWorkspace(user.Session.CustomerId);
			if (!result)
			{
				return false;
			}

			string newUrl = UrlAuthorizationConfiguration.GetComparableUrl(applicationPath, url);

			return
				MatchesFromStart(newUrl, "~/Areas/app/WebForms/Reports/BinaryResource.axd") ||
				MatchesFromStart(newUrl, PageLinks.Reports.View.Url + ".*") ||

				MatchesFromStart(newUrl, "~/Areas/app/WebForms/Charts.*") ||
				MatchesFromStart(newUrl, "~/Areas/app/WebForms/DataViews.*") ||
				MatchesFromStart(newUrl, "~/Areas/app/WebForms/Files.*") ||
				MatchesFromStart(newUrl, "~/Areas/app/WebForms/Tables.*") ||
				MatchesFromStart(newUrl, PageLinks.Workbench.Index.Url + ".*") ||
				MatchesFromStart(newUrl, "~/Areas/app/WebForms/WorkspaceReports.*") ||
				MatchesFromStart(newUrl, PageLinks.Workspaces.Overview.Url + ".*") ||
				MatchesFromStart(newUrl, PageLinks.Workspaces.Update.Url + ".*");
		}

		/// <summary>
		/// The pattern is wrapped in a non-capturing group so an alternation inside it stays under
		/// the "^" anchor.
		/// </summary>
		private static bool MatchesFromStart(string url, string pattern)
		{
			return Regex.IsMatch(url, "^(?:" + pattern + ")");
		}
	}
}
