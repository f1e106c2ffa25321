/*
 * View model for the forgot-username form: it adds a required email address of at most 255
 * characters and a PageParam1 value to the postback state of CustomPortalUpdateModel. The
 * no-argument constructor starts with portal 0, an empty path and PortalUrlType.None.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalForgotUsernameModel : CustomPortalUpdateModel
    {
        public string PageParam1 { get; set; }

        [Required]
        [StringLength(255)]
        public string EmailAddress { get; set; }

        public CustomPortalForgotUsernameModel()
            : base(0, "", PortalUrlType.None)
        {
        }

        public CustomPortalForgotUsernameModel(int portalId, string pagePath, PortalUrlType matchMethod)
            : base(portalId, pagePath, matchMethod)
        {
        }
    }
}
