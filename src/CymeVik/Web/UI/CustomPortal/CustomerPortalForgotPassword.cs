/*
 * Carries the username entered on the portal's forgot-password form and checks that such an
 * account exists. The attributes require a username of at most 55 characters. Validate then asks
 * the user service whether that username exists.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.UserNS;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomerPortalForgotPassword : CustomPortalUpdateModel, IValidatableObject
    {
        public string PageParam1 { get; set; }

        [Required]
        [StringLength(55)]
        public string Username { get; set; }

        public CustomerPortalForgotPassword()
            :base(0, "", PortalUrlType.None)
        {
        }

        /// <summary>
        /// The error is added without a field name, so it is a model-level message rather than one
        /// tied to Username; the two null arguments are passed to the lookup as they stand.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            IUserServices userServices = ServiceLocator<IUserServices>.Instance;

            List<ValidationResult> results = new List<ValidationResult>();

            //
            // Validate the username
            //
            if (!userServices.DoesUsernameExist(Username, null, null))
            {
                results.AddErrorMessage(ErrorCode.UsernameDoesNotExist);
            }

            return results;
        }
    }
}
