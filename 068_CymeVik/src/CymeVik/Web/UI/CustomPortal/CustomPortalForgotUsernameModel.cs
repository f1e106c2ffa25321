/*
 * Form model for recovering a forgotten username. EmailAddress is required and limited to 255
 * characters, and PageParam1 carries an extra page value with no validation attributes.
 */
using System.ComponentModel.DataAnnotations;
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalForgotUsernameModel: CustomPortalUpdateModel
	{
		public string PageParam1 { get; set; }

		[Required]
		[StringLength(255)]
		public string EmailAddress { get; set; }

		public CustomPortalForgotUsernameModel(): base(0, "", PortalUrlType.Default)
		{
			// empty
		}

		public CustomPortalForgotUsernameModel(int portalId, string pagePath, PortalUrlType matchMethod)
			: base(portalId, pagePath, matchMethod)
		{
		}
	}
}
