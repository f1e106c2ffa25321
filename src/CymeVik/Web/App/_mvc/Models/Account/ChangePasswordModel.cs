/*
 * Form model for changing a user's password. The attributes require a new password of at most 80
 * characters and a matching confirmation, and Validate adds a minimum-length rule that depends on
 * the user's customer.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Web.Mvc;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.App._mvc.Models.Account
{
    public class ChangePasswordModel : FormModelBase
    {
        public int UserId { get; set; }

        public string Username { get; set; }

        [StringLength(80), Required]
        public string NewPassword { get; set; }

        /// <summary>
        /// A confirmation that differs from NewPassword fails validation against this property.
        /// </summary>
        [global::System.Web.Mvc.Compare("NewPassword")]
        public string ConfirmPassword { get; set; }

        public bool WeakSecurity { get; set; }
        
        /// <summary>
        /// Loads the user by UserId, then the user's primary customer from the cache service, and
        /// compares the password length to that customer's minimum. For example, a minimum of 8 and
        /// a 6-character password give one PasswordMinLength error carrying 8. An empty list means
        /// the rule passed.
        /// </summary>
        protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();

            ReflectionHelper<ChangePasswordModel> helper = new ReflectionHelper<ChangePasswordModel>();

            var user = ServiceLocator<Business.Services.IUserServices>.Instance.Get(UserId, false);
            var customer = ServiceLocator<Business.Services.ICacheServices>.Instance.GetCustomerValue(user.PrimaryCustomerId.Value);
            if (this.NewPassword.Length < customer.PasswordRules.MinimumLength)
            {
                results.AddErrorMessage(helper.PN(v => v.NewPassword),
                    ErrorCode.PasswordMinLength, customer.PasswordRules.MinimumLength);
            }

            return results;
        }
    }
}
