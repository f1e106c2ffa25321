/*
 * Carries the account fields a portal user edits and checks them on submit. Validation gets the
 * user, portal and cache services through the service locator. A changed username must not already
 * exist. First and last names become required only when the portal's project has
 * IsSubjectNameShown set. Errors are collected in a list keyed by property and returned together,
 * rather than stopping at the first one.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalAccountUpdateModel: CustomPortalUpdateModel
	{
		#region statics

		public static User.ClassMetadata Metadata = User.ClassMetadata.Instance;

		#endregion

		public string EmailAddress { get; set; }

		public DateTime LastUpdateDate { get; set; }

		public string Username { get; set; }

		/// <summary>
		/// Holds the username the account had before editing; Validate compares it with Username so
		/// an unchanged name is not reported as a duplicate of itself.
		/// </summary>
		public string OriginalUsername { get; set; }

		[NotRequired]
		public string FirstName { get; set; }

		[NotRequired]
		public string LastName { get; set; }

		public string MiddleInitial { get; set; }

		public CustomPortalAccountUpdateModel(): base(0, "", PortalUrlType.Default)
		{
			// empty
		}

		public CustomPortalAccountUpdateModel(int portalId, string pagePath, PortalUrlType matchMethod)
			: base(portalId, pagePath, matchMethod)
		{
		}

		#region Validate

		protected override System.Collections.Generic.IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			ReflectionHelper<CustomPortalAccountUpdateModel> reflectionHelper = new ReflectionHelper<CustomPortalAccountUpdateModel>();

			System.Collections.Generic.List<ValidationResult> errors = new System.Collections.Generic.List<ValidationResult>();

			IUserServices userService = ServiceLocator<IUserServices>.Instance;

			// The existence check runs only when the name changed; for example, OriginalUsername
			// "ann" with Username "ann" skips the lookup entirely.
			if (OriginalUsername != Username && userService.DoesUsernameExist(Username))
			{
				errors.AddErrorMessage(reflectionHelper.PN(v => v.Username), ErrorCode.ValueNotUnique, Username);
			}

			// validate required fields
			const ErrorCode requiredCode = ErrorCode.ValueRequired;
			Portal portal = ServiceLocator<IPortalServices>.Instance.Get(PortalId);
			// Project settings come from the cache service by the portal's ProjectId, so the
			// portal for PortalId must resolve or portal.ProjectId cannot be read.
			ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);

			if (String.IsNullOrEmpty(FirstName) || String.IsNullOrEmpty(LastName))
			{
				if (projectValue.IsSubjectNameShown)
				{
					if (String.IsNullOrEmpty(FirstName))
					{
						// The message argument is the page resource whose key is
						// "CustomPortal_Fields_" joined with the PN result for the field.
						var stringObj = ResourceAccessors.Page.Get("CustomPortal_Fields_" + reflectionHelper.PN(v => v.FirstName));
						errors.AddErrorMessage(reflectionHelper.PN(v => v.FirstName), requiredCode, stringObj);
					}

					if (String.IsNullOrEmpty(LastName))
					{
						var stringObj = ResourceAccessors.Page.Get("CustomPortal_Fields_" + reflectionHelper.PN(v => v.LastName));
						errors.AddErrorMessage(reflectionHelper.PN(v => v.LastName), requiredCode, stringObj);
					}
				}
			}
			return errors;
		}

		#endregion
	}
}
