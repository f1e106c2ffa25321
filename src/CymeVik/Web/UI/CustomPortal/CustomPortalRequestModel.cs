/*
 * Per-request state for a portal page. It holds the base portal and page data plus the signed-in
 * user's info, an error text and optional user, encounter, interval, report and variable group
 * ids.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalRequestModel : CustomPortalModelBase
    {
        public CustomPortalAuthenticatedUserInfo LoginResult { get; set; }

        public string Error { get; set; }

        public int? UserId { get; set; }

        public int? EncounterId { get; set; }

        public int? IntervalId { get; set; }

        public int? ReportId { get; set; }

        public int? VariableGroupId { get; set; }

        public CustomPortalRequestModel()
            : base(0, "", PortalUrlType.None)
        {
        }

        public CustomPortalRequestModel(int portalId, string pagePath, PortalUrlType matchMethod)
            : base(portalId, pagePath, matchMethod)
        {
        }

        /// <summary>
        /// Copies only the portal id, page path and match method; the login result, error and ids
        /// start empty.
        /// </summary>
        public CustomPortalRequestModel(CustomPortalModelBase model)
            : base(model.PortalId, model.PagePath, model.UrlMatchMethod)
        {
        }
    }
}
