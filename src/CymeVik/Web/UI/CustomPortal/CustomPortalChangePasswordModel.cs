/*
 * Carries a portal password change request; its checks are declared only as attributes, with no
 * custom validation. NewPassword and ConfirmPassword are both required, and the Compare attribute
 * fails validation unless ConfirmPassword equals NewPassword.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalChangePasswordModel : CustomPortalUpdateModel
    {
        [Required]
        [DataType(DataType.Password)]
        [System.Web.Mvc.Compare("NewPassword")]
        public string ConfirmPassword { get; set; }

        [Required]
        [DataType(DataType.Password)]
        public string NewPassword { get; set; }

        /// <summary>
        /// Unlike the two new-password fields, this one has no Required attribute, so an empty
        /// value passes attribute validation.
        /// </summary>
        [DataType(DataType.Password)]
        public string Password { get; set; }
        
        public int UserId { get; set; }

        public CustomPortalChangePasswordModel()
            : base(0, "", PortalUrlType.None)
        { }

        public CustomPortalChangePasswordModel(int portalId, string pagePath, PortalUrlType matchMethod)
            : base(portalId, pagePath, matchMethod)
        { }
    }
}
