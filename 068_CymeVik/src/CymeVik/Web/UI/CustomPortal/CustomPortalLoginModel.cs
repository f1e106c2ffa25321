/*
 * Login form model. Username and Password are required by attribute, and Validate adds one more
 * rule so that a subject login also needs a ReferenceId. The errors are returned as a list through
 * the base class's validation hook.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalLoginModel: CustomPortalUpdateModel
	{
		[Required]
		public string Password { get; set; }

		public string ReferenceId { get; set; }

		[Required]
		public string Username { get; set; }

		public bool LoginAsSubject { get; set; }

		public CustomPortalLoginModel()
			: base(0, "", PortalUrlType.Default)
		{
			// empty
		}

		public CustomPortalLoginModel(int portalId, string pagePath, PortalUrlType matchMethod)
			: base(portalId, pagePath, matchMethod)
		{
			// empty
		}

		#region Validate

		protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			ReflectionHelper<CustomPortalLoginModel> reflectionHelper = new ReflectionHelper<CustomPortalLoginModel>();

			List<ValidationResult> errors = new List<ValidationResult>();

			// With LoginAsSubject true and ReferenceId null or empty, one ValueRequired error is
			// tied to ReferenceId; with LoginAsSubject false, the field is not checked.
			if (LoginAsSubject && string.IsNullOrEmpty(ReferenceId))
			{
				errors.AddErrorMessage(new[] { reflectionHelper.PN(v => v.ReferenceId) }, ErrorCode.ValueRequired, reflectionHelper.PN(v => v.ReferenceId));
			}
			
			return errors;
		}

		#endregion
	}
}
