/*
 * Renders anchor tags from text, an href and HTML attributes, optionally guarding the click with a
 * browser confirm dialog; every Link overload funnels into the dictionary-based one.
 */
namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using System.Web.Mvc;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Web.UI.Navigation;

    public static class LinkExtensions
    {
        /// <summary>
        /// Wraps any existing onclick script: confirmation "Delete?" with onclick "go()" gives "if
        /// (!confirm('Delete?')) return false; else {go()}". A null or empty confirmation leaves
        /// the attributes unchanged.
        /// </summary>
        public static void AddConfirmationToOnClick(string confirmation, CymeVikRouteValueDictionary htmlAttributes)
        {
            if (string.IsNullOrEmpty(confirmation))
            {
                return;
            }
            string clientScript = (string)htmlAttributes["onclick"];
            string newScript = string.Format("if (!confirm('{0}')) return false; else {{{1}}}", JavaScriptUtils.EscapeQuotes(confirmation), clientScript);

            htmlAttributes.SetValue("onclick", newScript);
            htmlAttributes["onclick"] = htmlAttributes["onclick"];
        }

        public static MvcHtmlString Link(this HtmlHelper helper, string text, string href, string confirmation = null, 
          object htmlAttributes = null)
        {
            return helper.Link(text, href, confirmation, 
              new CymeVikRouteValueDictionary(htmlAttributes));
        }

        /// <summary>
        /// Uses the text as both the link label and its href.
        /// </summary>
        public static MvcHtmlString LinkLink(this HtmlHelper helper, string text,  object htmlAttributes = null)
        {
            return helper.Link(text, text, null,
              new CymeVikRouteValueDictionary(htmlAttributes));
        }

        public static MvcHtmlString Link(this HtmlHelper helper, string text, UrlCreator creator, string confirmation = null, 
          object htmlAttributes = null)
        {
            // The UrlCreator is resolved to a string here, once per call.
            return helper.Link(text, creator.Create(), confirmation, 
              new CymeVikRouteValueDictionary(htmlAttributes));
        }


        /// <summary>
        /// Mutates the passed dictionary by adding href and possibly onclick before merging it into
        /// the tag.
        /// </summary>
        public static MvcHtmlString Link(this HtmlHelper helper, string text, string href, string confirmation, 
          CymeVikRouteValueDictionary htmlAttributes)
        {
            htmlAttributes.Add("href", href);
            AddConfirmationToOnClick(confirmation, htmlAttributes);

            TagBuilder builder = new TagBuilder("a");
            builder.MergeAttributes<string, object>(htmlAttributes);
            // SetInnerText HTML-encodes the label; null text gives an anchor with no content.
            builder.SetInnerText(!string.IsNullOrEmpty(text) ? text : string.Empty);

            return MvcHtmlString.Create(builder.ToString(TagRenderMode.Normal));
        }
    }
}
