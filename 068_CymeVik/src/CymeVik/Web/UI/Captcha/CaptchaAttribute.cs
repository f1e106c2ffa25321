using System;
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Validation;

namespace Cymevik.Web.UI.Captcha
{
    /// <summary>
    /// A custom validation attribute that checks that the user has entered the correct captcha value
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class CaptchaAttribute : ValidationAttribute
    {
        public const string NoCaptchaSecretPhrase = "!@#$%^&*()_+-=qwertyasdf";

        #region ValidationAttribute Members

        /// <summary>
        /// Tests whether the specified value is valid.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="validationContext">The context in which to evaluate the validation.</param>
        /// <returns>Wether or not the value is valid.</returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var context = System.Web.HttpContext.Current;
            var displayName = validationContext.DisplayName;
            string secretKey = displayName + "Secret";
            string secretVal = context.Request.Form[secretKey];

            if (!String.IsNullOrEmpty(secretVal))
            {
                string decryptedVal = EncryptionUtils.DecryptValue(displayName + context.Session.SessionID, secretVal);
                if (decryptedVal == NoCaptchaSecretPhrase)
                {
                    return ValidationResult.Success;
                }
            }

            // User is not Authorized to view the list just yet, Try Captcha
            string captchaSecretKey = displayName + "Guid";
            string captchaSecretVal = context.Request.Form[captchaSecretKey];

            if (string.IsNullOrEmpty(captchaSecretVal))
            {
                return new ValidationResult((new ValidationMessage((ErrorCode) 401048)).GetErrorMessage());
            }

            CaptchaImage image = CaptchaImage.GetCachedCaptcha(captchaSecretVal);
            string inputValue = (string) value;
            string imageValue = image == null ? string.Empty : image.Text;

            // remove the captchaImage from the Cache object since we won't need it anymore for a potential new captcha image
            context.Cache.Remove(captchaSecretVal);

            if (!string.Equals(inputValue, imageValue, StringComparison.OrdinalIgnoreCase))
            {
                return new ValidationResult((new ValidationMessage((ErrorCode) 401048)).GetErrorMessage());
            }

            return ValidationResult.Success;
        }

        #endregion
    }
}
