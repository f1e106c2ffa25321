/*
 * Registration form model that extends the account update checks with password rules. Validate
 * starts from the base class's errors. When the project shows subject names, it adds required
 * errors for an empty first or last name. Finally it adds one error on Password for each message
 * the user service's password-rule check returns for the project's customer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core.Mvc;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalRegisterModel: CustomPortalAccountUpdateModel
	{
		#region statics

		/// <summary>
		/// Hides the base Metadata with its own static field, set to the same
		/// User.ClassMetadata.Instance.
		/// </summary>
		public new static User.ClassMetadata Metadata = User.ClassMetadata.Instance;

		#endregion

		[DataType(DataType.Password)]
		public string Password { get; set; }

		[Required]
		[DataType(DataType.Password)]
		[System.Web.Mvc.Compare("Password")]
		public string ConfirmPassword { get; set; }

		/// <summary>
		/// Hides the inherited non-nullable LastUpdateDate with a nullable one marked NotRequired,
		/// so a new registration can be bound without a date.
		/// </summary>
		[NotRequired]
		public new DateTime? LastUpdateDate { get; set; }

		#region Validate

		protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			List<ValidationResult> errors = base.Validate(validationContext).ToList();

			IPortalServices portalService = ServiceLocator<IPortalServices>.Instance;
			IUserServices userService = ServiceLocator<IUserServices>.Instance;
			ReflectionHelper<CustomPortalRegisterModel> reflectionHelper = new ReflectionHelper<CustomPortalRegisterModel>();

			// validate required fields
			Portal portal = portalService.Get(PortalId);
			// Unlike the base class, this method gets project values from
			// IProjectServices.GetValue; the CustomerId read here selects which password rules
			// apply.
			ProjectValue projectValue = ServiceLocator<IProjectServices>.Instance.GetValue(portal.ProjectId);
			int customerId = projectValue.CustomerId;
			if (projectValue.IsSubjectNameShown)
			{
				if (string.IsNullOrEmpty(FirstName))
				{
					errors.Add(new ValidationResult(ResourceAccessors.Page.Get("ErrorMessage_" + Common.Core.Constants.ErrorCode.ValueRequired, false, reflectionHelper.PN(v => v.FirstName)), new[] { reflectionHelper.PN(v => v.FirstName) }));
				}

				if (string.IsNullOrEmpty(LastName))
				{
					errors.Add(new ValidationResult(ResourceAccessors.Page.Get("ErrorMessage_" + Common.Core.Constants.ErrorCode.ValueRequired, false, reflectionHelper.PN(v => v.LastName)), new[] { reflectionHelper.PN(v => v.LastName) }));
				}
			}

			var passwordMessages = userService.VerifyPasswordRules(customerId, Password, null);
			if (passwordMessages.Count > 0)
			{
				foreach (var message in passwordMessages)
				{
					errors.Add(new ValidationResult(message.GetErrorMessage(), new[] { reflectionHelper.PN(v => v.Password) }));
				}
			}

			return errors;
		}

		#endregion
	}
}
