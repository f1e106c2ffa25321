/*
 * Renders a page toolbar button as an image link whose text, tooltip and icon all come from the
 * page resources under one resource name. Ordinary URLs are stored in data-href together with the
 * target content section id while href stays "#"; URLs starting with "javascript:" replace href
 * directly.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static class PageButtonsExtensions
    {
        public static MvcHtmlString PageButton(this HtmlHelper helper, string resourceName, string href, string confirmation = null, string contentSectionId = null, object htmlAttributes = null) 
        {
            // A null section id defaults to "ContentSection".
            contentSectionId = contentSectionId ?? "ContentSection";

            return PageButton(helper, resourceName, href, confirmation, contentSectionId, new CymeVikRouteValueDictionary(htmlAttributes));
        }

        private static MvcHtmlString PageButton(this HtmlHelper htmlHelper, string resourceName, string href, string confirmation, string contentSectionId, CymeVikRouteValueDictionary htmlAttributeDictionary)
        {
            var text = ResourceAccessors.Page.GetText(resourceName, false);
            var tooltip = ResourceAccessors.Page.GetDescription(resourceName);
            var imagePath = ResourceAccessors.Page.GetIconImagePath(resourceName);

            htmlAttributeDictionary.SetValue("title", tooltip);
            htmlAttributeDictionary.AppendValue("class", " pageButton");
            // The resource name also serves as the element id.
            htmlAttributeDictionary.Add("id", resourceName);

            htmlAttributeDictionary.Add("href", "#");
            if (href.StartsWith("javascript:"))
            {
                htmlAttributeDictionary["href"] = href;
            }
            else
            {
                htmlAttributeDictionary.Add("data-href", href);
                htmlAttributeDictionary.Add("data-content-section-id", contentSectionId);
            }

            // targetUrl is null so no second href is added; the confirmation prompt is wrapped
            // into onclick by ImageLinkWithDictionary.
            return htmlHelper.ImageLinkWithDictionary(imagePath, text, null, confirmation, htmlAttributeDictionary);
        }
    }
}
