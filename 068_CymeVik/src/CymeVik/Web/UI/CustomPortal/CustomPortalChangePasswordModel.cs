/*
 * Form model for changing a portal user's password. Both new password fields are required and must
 * match through MVC's Compare attribute, while the current Password has no Required attribute.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalChangePasswordModel: CustomPortalUpdateModel
	{
		[Required]
		[DataType(DataType.Password)]
		public string NewPassword { get; set; }

		[Required]
		[DataType(DataType.Password)]
		[System.Web.Mvc.Compare("NewPassword")]
		public string ConfirmPassword { get; set; }

		[DataType(DataType.Password)]
		public string Password { get; set; }

		public int UserId { get; set; }

		public CustomPortalChangePasswordModel()
			: base(0, "", PortalUrlType.Default)
		{
		}

		public CustomPortalChangePasswordModel(int portalId, string pagePath, PortalUrlType matchMethod)
			: base(portalId, pagePath, matchMethod)
		{
			// empty
		}
	}
}
