using System;
using System.ComponentModel.DataAnnotations;
using System.Web;
using JetBrains.Annotations;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Validation;

namespace Cymevik.Web.UI.Captcha
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class CaptchaAttribute : ValidationAttribute
    {
        public const string NoCaptchaSecretPhrase = "!@#$%^&*()_+-=qwertyasdf";
        
        [UsedImplicitly]
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var httpContext = HttpContext.Current;
            var name = validationContext.DisplayName;

            // if the captcha wasn't presented to the user then don't validate at all
            var captchaNoCaptchaSecret = httpContext.Request.Form[name + "Secret"];
            if (!string.IsNullOrEmpty(captchaNoCaptchaSecret))
            {
                var secret = EncryptionUtils.DecryptValue(name + httpContext.Session.SessionID, captchaNoCaptchaSecret);
                if (secret == NoCaptchaSecretPhrase) return ValidationResult.Success;
            }

            // obtain the captcha that should have been homed into the hidden field on the form post.
            var captchaGuid = httpContext.Request.Form[name + "Guid"];

            if (string.IsNullOrEmpty(captchaGuid))
                return new ValidationResult(new ValidationMessage(ErrorCode.InvalidCaptcha).GetErrorMessage());

            // retrieve the captcha back from the cache, we should have this regardless if they typed validly or not.
            var captcha = CaptchaImage.GetCachedCaptcha(captchaGuid);

            // retrieve the text they should have typed from whatever the captcha type is
            // and retrieve the captcha text from the client's input                            
            var clientTextInput = (string) value;
            var validTextInput = captcha == null ? string.Empty : captcha.Text;

            // remove the captcha from the cache if it's there
            httpContext.Cache.Remove(captchaGuid);

            // check whether the captcha input suffices
            if (string.Equals(clientTextInput, validTextInput, StringComparison.OrdinalIgnoreCase) == false)
                return new ValidationResult(new ValidationMessage(ErrorCode.InvalidCaptcha).GetErrorMessage());

            return ValidationResult.Success;
        }
    }
}
