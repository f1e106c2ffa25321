/*
 * Builds anchor tags. Every Link overload turns its attributes into a CymeVikRouteValueDictionary
 * and ends in the dictionary overload, which sets href, wraps any onclick in a JavaScript confirm
 * prompt and sets the link text. AddConfirmationToOnClick is also called by the image-link and
 * page-button helpers.
 */
using System.Web.Mvc;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static class LinkExtensions
    {
        public static void AddConfirmationToOnClick(string confirmation, CymeVikRouteValueDictionary htmlAttributes)
        {
            if (string.IsNullOrEmpty(confirmation))
                return;

            var existingOnclick = (string)htmlAttributes["onclick"];

            // Quotes in the message are escaped so it fits inside the single-quoted confirm call,
            // and the existing handler goes in the else block so it runs only after the user
            // confirms; e.g. "Delete?" with onclick "go()" gives "if (!confirm('Delete?')) return
            // false; else {go()}".
            var newOnclick = string.Format("if (!confirm('{0}')) return false; else {{{1}}}", JavaScriptUtils.EscapeQuotes(confirmation), existingOnclick);

            htmlAttributes.SetValue("onclick", newOnclick);
            htmlAttributes["onclick"] = htmlAttributes["onclick"];
        }

        public static MvcHtmlString Link(this HtmlHelper helper, string text, string href, string confirmation = null, object htmlAttributes = null)
        {
            return helper.Link(text, href, confirmation, new CymeVikRouteValueDictionary(htmlAttributes));
        }

        public static MvcHtmlString LinkLink(this HtmlHelper helper, string text, object htmlAttributes = null)
        {
            // The text is used both as the visible label and as the href.
            return helper.Link(text, text, null, new CymeVikRouteValueDictionary(htmlAttributes));
        }

        public static MvcHtmlString Link(this HtmlHelper helper, string text, UrlCreator creator, string confirmation = null, object htmlAttributes = null)
        {
            return helper.Link(text, creator.Create(), confirmation, new CymeVikRouteValueDictionary(htmlAttributes));
        }

        public static MvcHtmlString Link(this HtmlHelper helper, string text, string href, string confirmation, CymeVikRouteValueDictionary htmlAttributes)
        {
            htmlAttributes.Add("href", href);

            AddConfirmationToOnClick(confirmation, htmlAttributes);

            TagBuilder linkBuilder = new TagBuilder("a");

            linkBuilder.MergeAttributes(htmlAttributes);

            // SetInnerText HTML-encodes the text; null or empty text gives an empty link.
            linkBuilder.SetInnerText(!string.IsNullOrEmpty(text) ? text : string.Empty);

            return MvcHtmlString.Create(linkBuilder.ToString(TagRenderMode.Normal));
        }
    }
}
