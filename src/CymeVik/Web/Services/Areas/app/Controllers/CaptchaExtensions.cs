using System;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Encryption;
using CymeVik.Web.UI.Core.Mvc.Extensions;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
	public static class CaptchaExtensions
	{
		/// <summary>
		/// Candidate words for the captcha, used only when the caller passes no text of its own.
		/// </summary>
		private static readonly string[] Captchas = new[] { "Data Sets", "Workbench", "Workspace", "Project", "System Setup", "Awesome", "Usability", "Excellence", "Valuable", "GalriNex", "Cymevik" };

		/// <summary>
		/// Shows a captcha image and a hidden field that binds to the name + the given expression (e.g. Captcha.For(m => m.captcha) results in name="captchaHidden")
		/// </summary>
		public static MvcHtmlString CaptchaFor<TModel, TValue>(this HtmlHelper<TModel> helper, System.Linq.Expressions.Expression<Func<TModel, TValue>> expression, string captcha = null, int width = 130, int height = 30, object htmlAttributes = null)
		{
			// Width defaults to 130 here, not the 150 that Captcha uses.
			return Captcha(helper, System.Web.Mvc.ExpressionHelper.GetExpressionText(expression), captcha, width, height, htmlAttributes);
		}

		/// <summary>
		/// Shows a simple captcha image and a hidden field using the given name
		/// </summary>
		public static MvcHtmlString Captcha(this HtmlHelper helper, string name, string captcha = null, int width = 150, int height = 30, object htmlAttributes = null)
		{
			if (captcha == null)
			{
				var rand = new Random();
				// Next(Length) gives an index from 0 to Length - 1, so any entry can be chosen.
				captcha = Captchas[rand.Next(Captchas.Length)];
			}

			// Encrypt the parameter value prior to passing the parameter in the query string
			var encCaptcha = EncryptionUtils.EncryptModelParameter("ecv", captcha);
			var url = new UrlHelper(helper.ViewContext.RequestContext);
			var rootImage = helper.Image(url.Action("Captcha", "Captcha", new { captcha = encCaptcha, width, height }), htmlAttributes: new { @class = "captcha" });
			// The same encrypted value as the image URL, posted as name + "Hidden" next to the
			// typed text from the box called name.
			var hiddenField = helper.Hidden(name + "Hidden", encCaptcha);
			var captchaBox = helper.TextBox(name);
			// Markup order is image, hidden field, then the input box.
			return new MvcHtmlString(rootImage.ToHtmlString() + hiddenField + captchaBox);
		}
	}
}
