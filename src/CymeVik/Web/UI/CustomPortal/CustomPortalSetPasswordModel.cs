/*
 * Set-password form model. Both password fields are required, ConfirmPassword must equal
 * NewPassword, and a UserId travels with the form.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalSetPasswordModel : CustomPortalUpdateModel
    {
        public int UserId { get; set; }

        [Required]
        [DataType(DataType.Password)]
        public string NewPassword { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [System.Web.Mvc.Compare("NewPassword")]
        public string ConfirmPassword { get; set; }

        public CustomPortalSetPasswordModel(int portalId, string pagePath, PortalUrlType matchMethod)
            : base(portalId, pagePath, matchMethod)
        {
        }

        public CustomPortalSetPasswordModel()
            : base(0, "", PortalUrlType.None)
        {
        }
    }
}
