/*
 * Binds the customer portal forgot-password form. The username is required and limited to 55
 * characters. A custom validation step adds an error when the user service reports that the
 * username does not exist.
 */
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomerPortalForgotPassword : CustomPortalUpdateModel, IValidatableObject
    {
        public string PageParam1 { get; set; }

        [Required, StringLength(55)]
        public string Username { get; set; }

        public CustomerPortalForgotPassword() : base(0, "", default(PortalUrlType)) { }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var userServices = ServiceLocator<IUserServices>.Instance;
            var list = new List<ValidationResult>();

            // The existence lookup runs on every validation call. A missing user yields one error,
            // and an empty list means the username passed this check.
            if (!userServices.DoesUsernameExist(Username))
            {
                list.AddErrorMessage(ErrorCode.LoginUsernameDoesNotExist);
            }

            return list;
        }
    }
}
