/*
 * Holds one shared link object per page in static read-only fields, all built once in the static
 * constructor. Links of the MVC kind take a controller and action and turn them into an
 * "~/app/..." address, some through subclasses that add typed id arguments. The Angular links
 * instead keep a relative route with numbered slots such as "{0}", filled later by GetUrl from the
 * values passed there, in slot order. Callers read a field and then ask it for a URL or URL
 * creator.
 */
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Mvc;

namespace CymeVik.Web.UI.Navigation.Pages {
	public static class MvcPageLinks {
		public static readonly MvcPageLink ChangePassword;
		public static readonly ProjectIdMvcPageLink DataDictionary;
		public static readonly DataSetIdProjectIdMvcPageLink DataSetExport;
		public static readonly MvcPageLink IeVersionUnsupported;
		public static readonly MvcPageLink Logout;
		public static readonly PortalIdMvcPageLink PortalExport;
		public static readonly PortalIdMvcPageLink PortalImport;
		public static readonly PortalIdMvcPageLink PortalOverview;
		public static readonly PortalIdMvcPageLink PortalUpdate;
        public static readonly AngularPageLink ProjectList;
        public static readonly MvcPageLink ResetPassword;
        public static readonly AngularPageLink ReportTemplateUpdate;

        public static readonly AngularSubjectOverview SubjectOverview;
        public static readonly AngularPageLink NewUser;
        public static readonly AngularPageLink UserOverview;
		public static readonly SubjectSearchMvcPageLink SubjectSearch;
		public static readonly SubjectIdMvcPageLink SubjectUpdateIdentity;
		public static readonly MvcPageLink SystemSummary;
		public static readonly AngularPageLink Unlock;
		public static readonly MvcPageLink UpdateSessionTime;
		public static readonly AngularPageLink VerifyAccount;

		/// <summary>
		/// The runtime runs a static constructor before any static field of the class is first
		/// read, so every field here is set by the time a caller sees it; read-only fields can only
		/// be assigned here or at their declaration.
		/// </summary>
		static MvcPageLinks() {
			ChangePassword = new MvcPageLink("Account", "ChangePassword");
			DataDictionary = new ProjectIdMvcPageLink("Project", "DataDictionary");
			DataSetExport = new DataSetIdProjectIdMvcPageLink("DataSet", "Export");
			IeVersionUnsupported = new MvcPageLink("Errors", "IeVersionUnsupported");
			Logout = new MvcPageLink("Account", "Logout");
			PortalExport = new PortalIdMvcPageLink("Portal", "Export");
			PortalImport = new PortalIdMvcPageLink("Portal", "Import");
			PortalOverview = new PortalIdMvcPageLink("Portal", "Overview");
			PortalUpdate = new PortalIdMvcPageLink("Portal", "Update");
			// This route has one slot, so ProjectList.GetUrl needs just the customer id;
			// ReportTemplateUpdate below needs three values in the order customer, project, report
			// template.
			ProjectList = new AngularPageLink("legacy/customers/{0}/projects/index/list");
			ResetPassword = new MvcPageLink("Account", "ResetPassword");
			ReportTemplateUpdate = new AngularPageLink("legacy/customers/{0}/projects/{1}/reportTemplates/{2}/update");
			// The subject overview uses its own class, whose GetUrl takes typed customer, project
			// and subject ids instead of loose values.
			SubjectOverview = new AngularSubjectOverview();
			NewUser = new AngularPageLink("legacy/customers/{0}/users/newPage");
			UserOverview = new AngularPageLink("legacy/customers/{0}/users/{1}/overview");
			SubjectSearch = new SubjectSearchMvcPageLink("SubjectSearch", "Index");
			SubjectUpdateIdentity = new SubjectIdMvcPageLink("Subject", "UpdateIdentity");
			SystemSummary = new MvcPageLink("System", "Summary");
			// Unlock and VerifyAccount use "ui/..." routes rather than "legacy/...", each with a
			// single slot.
			Unlock = new AngularPageLink("ui/unlock-account/{0}");
			UpdateSessionTime = new MvcPageLink("Session", "UpdateSessionTime");
			VerifyAccount = new AngularPageLink("ui/verify-email/{0}");
		}
	}
}
