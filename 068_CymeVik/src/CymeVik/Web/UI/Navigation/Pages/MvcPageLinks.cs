/*
 * Shared link instances for the MVC pages, created once when the class is first used and reused by
 * every caller. Each names a controller and action, giving a base url of the form
 * "~/app/{controller}/{action}". The subclass chosen fixes which ids its GetUrl accepts.
 */
using CymeVik.Web.UI.Navigation.Mvc;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public static class MvcPageLinks
	{
		/// <summary>
		/// A plain MvcPageLink takes no typed ids; GetUrlNoParameters yields its url with an empty
		/// query.
		/// </summary>
		public static readonly MvcPageLink ChangePassword
			= new MvcPageLink("Account", "ChangePassword");

		public static readonly ProjectIdMvcPageLink DataDictionary
			= new ProjectIdMvcPageLink("Project", "DataDictionary");

		public static readonly DataSetIdProjectIdMvcPageLink DataSetExport
			= new DataSetIdProjectIdMvcPageLink("DataSet", "Export");

		public static readonly MvcPageLink IeVersionUnsupported
			= new MvcPageLink("Errors", "IeVersionUnsupported");

		public static readonly MvcPageLink Logout
			= new MvcPageLink("Account", "Logout");

		/// <summary>
		/// The four portal links share one type and differ only in action; each accepts a portal id
		/// or a project id.
		/// </summary>
		public static readonly PortalIdMvcPageLink PortalExport
			= new PortalIdMvcPageLink("Portal", "Export");

		public static readonly PortalIdMvcPageLink PortalImport
			= new PortalIdMvcPageLink("Portal", "Import");

		public static readonly PortalIdMvcPageLink PortalOverview
			= new PortalIdMvcPageLink("Portal", "Overview");

		public static readonly PortalIdMvcPageLink PortalUpdate
			= new PortalIdMvcPageLink("Portal", "Update");

		public static readonly MvcPageLink ResetPassword
			= new MvcPageLink("Account", "ResetPassword");

		public static readonly ReportTemplateIdMvcPageLink ReportTemplateUpdate
			= new ReportTemplateIdMvcPageLink("ReportTemplates", "Update");

		public static readonly SubjectReportMvcPageLink SubjectReportView
			= new SubjectReportMvcPageLink("Reports", "View");

		/// <summary>
		/// The one entry not under "~/app": its url is the legacy customer, project and subject
		/// route.
		/// </summary>
		public static readonly AngularSubjectOverview SubjectOverview
			= new AngularSubjectOverview();

		public static readonly SubjectSearchMvcPageLink SubjectSearch
			= new SubjectSearchMvcPageLink("SubjectSearch", "Index");

		public static readonly SubjectIdMvcPageLink SubjectUpdateIdentity
			= new SubjectIdMvcPageLink("Subject", "UpdateIdentity");

		public static readonly MvcPageLink SystemSummary
			= new MvcPageLink("System", "Summary");

		public static readonly MvcPageLink Unlock
			= new MvcPageLink("Account", "Unlock");

		public static readonly MvcPageLink UpdateSessionTime
			= new MvcPageLink("Session", "UpdateSessionTime");

		public static readonly MvcPageLink VerifyAccount
			= new MvcPageLink("Account", "Verify");
	}
}
