/*
 * Renders resource-defined page buttons as image links: the resource name supplies the text, the
 * description used as title, the icon path and the element id, and the finished link is built by
 * ImageLinkWithDictionary.
 */
using System;
using System.Web.Mvc;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class PageButtonsExtensions
    {
        /// <summary>
        /// Outputs an HTML anchor link containing an image resource.  Images are resource defined.
        /// </summary>
        public static MvcHtmlString PageButton(this HtmlHelper helper, string resourceName, string href, 
            string confirmation = null, string contentSectionId = null, object htmlAttributes = null)
        {
            contentSectionId = contentSectionId ?? "ContentSection";

            // Passing a CymeVikRouteValueDictionary makes this call resolve to the private
            // overload, whose last parameter type is more specific than object.
            return helper.PageButton(resourceName, href, confirmation, contentSectionId, new CymeVikRouteValueDictionary(htmlAttributes));
        }

        /// <summary>
        /// Renders a page button. A javascript: href is used directly, any other href
        /// is passed as data attributes together with the content section id.
        /// </summary>
        private static MvcHtmlString PageButton(this HtmlHelper htmlHelper, 
            string resourceName, 
            string href, 
            string confirmation, 
            string contentSectionId, CymeVikRouteValueDictionary htmlAttributeDictionary)
        {            
            var title = ResourceAccessors.Page.GetText(resourceName, false);
            var desrciption = ResourceAccessors.Page.GetDescription(resourceName, true);
            var path = ResourceAccessors.Page.GetIconImagePath(resourceName, ImageResolution.Medium, false);

            htmlAttributeDictionary.SetValue("title", desrciption);
            htmlAttributeDictionary.AppendValue("class", " pageButton");
            // The resource name becomes the element id, and href starts as "#".
            htmlAttributeDictionary.Add("id", resourceName);            
            htmlAttributeDictionary.Add("href", "#");

            // href must be non-null. E.g. "/Orders/Edit/5" gives href "#" with data-href
            // "/Orders/Edit/5" and data-content-section-id "ContentSection" by default.
            if (href.StartsWith("javascript:"))
            {                
                htmlAttributeDictionary["href"] = href;
            }
            else
            {
                htmlAttributeDictionary.Add("data-href", href);
                htmlAttributeDictionary.Add("data-content-section-id", contentSectionId);
            }

            // targetUrl is null because href is already in the dictionary.
            return htmlHelper.ImageLinkWithDictionary(path, title, null, confirmation, htmlAttributeDictionary);
        }
    }
}
