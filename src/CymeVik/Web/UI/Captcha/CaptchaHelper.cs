/*
 * Renders the MVC markup for a captcha field. The image helper caches a new CaptchaImage under its
 * UniqueId and emits a hidden "<name>Guid" field carrying that id, which CaptchaAttribute reads
 * back on post to find the expected text. CaptchaSecret instead emits "<name>Secret", holding
 * NoCaptchaSecretPhrase encrypted with the field name plus the session id; the attribute decrypts
 * it to skip the check. Each expression overload turns the model expression into that field name
 * and delegates.
 */
using System;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using JetBrains.Annotations;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace Cymevik.Web.UI.Captcha
{
	[PublicAPI]
	public static class CaptchaHelper
	{
		public static MvcHtmlString CaptchaImageFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<System.Func<TModel, TValue>> expression, int width = 133, int height = 40)
		{
			return CaptchaImage(helper, ExpressionHelper.GetExpressionText(expression), width, height);
		}

		public static MvcHtmlString CaptchaImage(this HtmlHelper helper, string name, int width = 133, int height = 40)
		{
            // The entry expires CacheTimeOut seconds after creation and is marked NotRemovable, so
            // memory pressure does not evict it before the form is posted.
            var image = new CaptchaImage {Height = height, Width = width};

            // add the captcha to the website cache.
            HttpRuntime.Cache.Add(image.UniqueId, image, null, DateTime.Now.AddSeconds(Cymevik.Web.UI.Captcha.CaptchaImage.CacheTimeOut),
                System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.NotRemovable, null);

            var hidden = helper.Hidden(name + "Guid", image.UniqueId);
            // The image request carries the same guid in its query string as the hidden field.
            var img = helper.Image("captcha.ashx?guid=" + image.UniqueId, ImageResolution.NotSet, false, new {@class = "captcha", alt = "CAPTCHA", height, width});

            return new MvcHtmlString(hidden.ToHtmlString() + img);
		}

        public static MvcHtmlString CaptchaSecretFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<System.Func<TModel, TValue>> expression)
        {
            return CaptchaSecret(helper, ExpressionHelper.GetExpressionText(expression));
        }

        public static MvcHtmlString CaptchaSecret(this HtmlHelper helper, string name)
        {
            // Because the key includes the session id, the secret decrypts to the phrase only
            // within the same session and for the same field name.
            var key = EncryptionUtils.EncryptValue(name + HttpContext.Current.Session.SessionID, CaptchaAttribute.NoCaptchaSecretPhrase);
            var hidden = helper.Hidden(name + "Secret", key);
            return new MvcHtmlString(hidden.ToString());
        }

        public static MvcHtmlString CaptchaTextBoxFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<System.Func<TModel, TValue>> expression, object htmlAttributes = null)
        {
            return CaptchaTextBox(helper, ExpressionHelper.GetExpressionText(expression));
        }

        public static MvcHtmlString CaptchaTextBox(this HtmlHelper helper, string name)
        {
            // The name doubles as id, so the posted answer binds to the validated property; the
            // value starts empty.
            return new MvcHtmlString(string.Format("<input type='text' id='{0}' name='{0}' value='' maxlength='{1}' autocomplete='off' />", name, Cymevik.Web.UI.Captcha.CaptchaImage.TextLength));
        }
    }
}
