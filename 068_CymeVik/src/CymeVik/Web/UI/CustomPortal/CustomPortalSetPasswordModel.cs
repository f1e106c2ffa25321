/*
 * Form model for setting a password for the user in UserId. Both password fields are required, and
 * ConfirmPassword must equal NewPassword through MVC's Compare attribute.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalSetPasswordModel: CustomPortalUpdateModel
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
			// empty
		}

		public CustomPortalSetPasswordModel(): base(0, "", PortalUrlType.Default)
		{
			// empty
		}
	}
}
