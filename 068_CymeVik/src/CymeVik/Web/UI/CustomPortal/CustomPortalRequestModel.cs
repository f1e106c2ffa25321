/*
 * View model for a portal page request, carrying the login outcome, an error message and optional
 * ids for user, encounter, interval, report and variable group. The copy constructor takes only
 * PortalId, PagePath and UrlMatchMethod from the other model.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalRequestModel: CustomPortalModelBase
	{
		public CustomPortalAuthenticatedUserInfo LoginResult { get; set; }

		public string Error { get; set; }

		public int? UserId { get; set; }
		public int? EncounterId { get; set; }
		public int? IntervalId { get; set; }
		public int? ReportId { get; set; }
		public int? VariableGroupId { get; set; }

		public CustomPortalRequestModel()
			: base(0, "", PortalUrlType.Default)
		{
			// empty
		}

		public CustomPortalRequestModel(int portalId, string pagePath, PortalUrlType matchMethod)
			: base(portalId, pagePath, matchMethod)
		{
		}

		public CustomPortalRequestModel(CustomPortalModelBase model)
			: base(model.PortalId, model.PagePath, model.UrlMatchMethod)
		{
		}
	}
}
