using System.Linq.Expressions;
using System.Web;
using System.Web.Caching;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Encryption;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace Cymevik.Web.UI.Captcha
{
    /// <summary>
    /// Helper methods to generate the Captcha controls and suppotign hidden fields
    /// </summary>
    public static class CaptchaHelper
    {
        /// <summary>
        /// Creates the captcha image with an automatically assigned unique identifer stored in a hidden field
        /// </summary>
        public static MvcHtmlString CaptchaImageFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<System.Func<TModel, TValue>> expression, 
            int width = 133, int height = 40)
        {
            return CaptchaImage(helper, ExpressionHelper.GetExpressionText(expression), width, height);
        }

        /// <summary>
        /// Creates the captcha image with an automatically assigned unique identifer stored in a hidden field
        /// </summary>
        public static MvcHtmlString CaptchaImage(this HtmlHelper helper, string name, int width = 133, int height = 40)
        {
            CaptchaImage captchaImage = new CaptchaImage()
            {
                Height = height,
                Width = width,
            };

            HttpRuntime.Cache.Add(captchaImage.UniqueId, captchaImage, null,
                System.DateTime.Now.AddSeconds(Cymevik.Web.UI.Captcha.CaptchaImage.CacheTimeOut), 
                Cache.NoSlidingExpiration, 
                CacheItemPriority.NotRemovable, 
                null);

            MvcHtmlString hiddenField = InputExtensions.Hidden(helper, name + "Guid", captchaImage.UniqueId);
            MvcHtmlString imageField = ImageExtensions.Image(helper, "captcha.ashx?guid=" + captchaImage.UniqueId, default(ImageResolution), false, new { id = "captcha", alt = "CAPTCHA", height = height, width = width});

            return new MvcHtmlString(hiddenField.ToHtmlString() + imageField);
        }

        /// <summary>
        /// Creates a hidden field that can be later referenced in the post by the Captcha Validation attribute
        /// </summary>
        public static MvcHtmlString CaptchaSecretFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<System.Func<TModel, TValue>> expression)
        {
            return CaptchaSecret(helper, ExpressionHelper.GetExpressionText(expression));
        }

        /// <summary>
        /// Creates a hidden field that can be later referenced in the post by the Captcha Validation attribute
        /// </summary>
        public static MvcHtmlString CaptchaSecret(this HtmlHelper helper, string name)
        {
            MvcHtmlString hiddenField = InputExtensions.Hidden(helper, name + "Secret", EncryptionUtils.EncryptValue(name + HttpContext.Current.Session.SessionID, CaptchaAttribute.NoCaptchaSecretPhrase));
            return new MvcHtmlString(hiddenField.ToHtmlString());
        }

        /// <summary>
        /// Creates the captcha answer text box for a field
        /// </summary>
        public static MvcHtmlString CaptchaTextBoxFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<System.Func<TModel, TValue>> expression, object htmlAttributes = null)
        {
            return CaptchaTextBox(helper, ExpressionHelper.GetExpressionText(expression));
        }

        /// <summary>
        /// Creates the captcha answer text box, not related to a specific model property
        /// </summary>
        public static MvcHtmlString CaptchaTextBox(this HtmlHelper helper, string name)
        {
            return new MvcHtmlString(string.Format("<input type='text' id='{0}' name='{0}' value='' maxlength='{1}' autocomplete='off' />", name, Cymevik.Web.UI.Captcha.CaptchaImage.TextLength));
        }
    }
}
