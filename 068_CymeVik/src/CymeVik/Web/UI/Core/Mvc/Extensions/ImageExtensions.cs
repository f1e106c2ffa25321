/*
 * Builds img tags, and anchor tags that wrap an image, either from page and image resources or
 * from a given URL. Image URLs may hold a {0} placeholder that receives the ImageResolution's
 * integer value, and a URL not starting with '/' is resolved under the application's
 * _content/images folder. Every link overload gathers title, href and confirmation into an
 * attribute dictionary and ends in ImageLinkWithDictionary. That method writes the anchor start
 * tag, the image, the link text and the end tag, in that order.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class ImageExtensions
    {
        public static MvcHtmlString ImageLink(this HtmlHelper helper, string resourceName, string entityName,
            string targetUrl, ImageResolution imageResolution = ImageResolution.Medium, object htmlAttributes = null)
        {
            // Text, tooltip, confirmation and icon path all come from the same page resource;
            // entityName is passed only to the tooltip and confirmation lookups.
            var text = ResourceAccessors.Page.GetText(resourceName, true);
            var tooltip = ResourceAccessors.Page.GetToolTip(resourceName, true, entityName);
            string confirmation = ResourceAccessors.Page.GetConfirmation(resourceName, true, entityName);
            string path = ResourceAccessors.Page.GetIconImagePath(resourceName, imageResolution, false);

            // Six arguments select the overload that takes URL, text, tooltip, confirmation and
            // href.
            return helper.ImageLink(path, text, tooltip, confirmation, targetUrl, htmlAttributes);
        }

        public static MvcHtmlString ConfirmationSuffixImageLink(this HtmlHelper helper, string imageResourceName, string text,
            string tooltip, string url, 
            ImageResolution imageResolution = ImageResolution.Medium, object htmlAttributes = null)
        {
            string imageUrl = ResourceAccessors.Image.GetImageUrl(imageResourceName, imageResolution);

            var dictionary = new CymeVikRouteValueDictionary(htmlAttributes);

            // The title is set only for a non-empty tooltip, and no confirmation is passed to the
            // link.
            if (!String.IsNullOrEmpty(tooltip))
            {
                dictionary["title"] = tooltip;
            }

            return helper.ImageLinkWithDictionary(imageUrl, text, url, null, dictionary);            
        }

        public static MvcHtmlString ResourceImage(this HtmlHelper helper, string resourceName, ImageResolution imageResolution = ImageResolution.Medium, bool allowEmptyValues = false, object htmlAttributes = null)           
        {
            string imageUrl = string.Format(ResourceAccessors.Image.GetImageUrl(resourceName, imageResolution));
            return helper.Image(imageUrl, imageResolution, allowEmptyValues, htmlAttributes);
        }

        public static MvcHtmlString Image(this HtmlHelper helper, string imageUrl, ImageResolution resolution = ImageResolution.Medium, bool allowEmptyValues = false, object htmlAttributes = null)           
        {            
            // E.g. "icons/item_{0}.gif" gets the resolution's integer in place of {0}; a URL
            // without a placeholder is left unchanged.
            imageUrl = String.Format(imageUrl, (int) resolution);

            if (!imageUrl.StartsWith("/"))
            {
                imageUrl = VirtualPathUtility.ToAbsolute(UrlUtils.Combine("~/_content/images", imageUrl));
            }
            
            var routeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);            

            return Image(imageUrl, allowEmptyValues, routeDictionary);
        }

        public static MvcHtmlString ImageLink(this HtmlHelper helper, 
            string imageUrl, string href,             
            ImageResolution resolution = ImageResolution.Medium,
            string tooltip = "", string confirmation = "",  object htmlAttributes = null, 
            bool escapeText = true)
                        
                   
        {
            var attributes = new CymeVikRouteValueDictionary(htmlAttributes);
            // The title is always set, and is empty when no tooltip is given; this overload
            // renders the image without link text.
            attributes["title"] = tooltip;

            imageUrl = String.Format(imageUrl, (int)resolution);
            if (!imageUrl.StartsWith("/"))
            {
                imageUrl = VirtualPathUtility.ToAbsolute(UrlUtils.Combine("~/_content/images", imageUrl));
            }

            return helper.ImageLinkWithDictionary(imageUrl, "", href, confirmation, attributes, escapeText);            
        }

        public static MvcHtmlString ImageLink(this HtmlHelper helper, string imageUrl, string text, string tooltip, string confirmation, string href
            , object htmlAttributes = null, bool escapeText = true)
        {
            var attributes = new CymeVikRouteValueDictionary(htmlAttributes);
            // Unlike the overload above, this one does not format or resolve imageUrl, so the URL
            // is used exactly as passed.
            attributes["title"] = tooltip;

            return helper.ImageLinkWithDictionary(imageUrl, text, href, confirmation, attributes, escapeText);
        }

        /// <summary>
        /// Creates a link using an image including the onclick event.
        /// </summary>
        /// <param name="confirmation">Attaches a window.confirm onClick callback</param>
        public static MvcHtmlString ImageLinkWithDictionary(this HtmlHelper helper, string imageUrl, string text,
            string targetUrl, string confirmation, CymeVikRouteValueDictionary htmlAttributeDictionary, 
            bool escapeText = true)
        {
            //We need to manually escape the HTML since we are putting an image inside the link.

            if (targetUrl != null)
            {
                // The href is written into the caller's dictionary, which this method modifies;
                // PageButton sets href itself and so passes null here.
                htmlAttributeDictionary.Add("href", targetUrl);
            }

            //Add the confirmation with the page resource value

            LinkExtensions.AddConfirmationToOnClick(confirmation, htmlAttributeDictionary);

            var escapedLinkText = !string.IsNullOrEmpty(text) ? HttpUtility.HtmlEncode(text) : string.Empty;

            var imageBuilder = new TagBuilder("img");

            // The title is copied onto the image as well; the anchor receives it through
            // MergeAttributes below.
            if (htmlAttributeDictionary.ContainsKey("title"))
            {
                //Build the image from the dictionary                
                imageBuilder.Attributes.Add("title", (string)htmlAttributeDictionary["title"]);
            }

            imageBuilder.Attributes.Add("src", imageUrl);

            var linkBuilder = new TagBuilder("a");
            linkBuilder.MergeAttributes(htmlAttributeDictionary);

            // SetInnerText HTML-encodes the text, so InnerHtml holds the text encoded once.
            linkBuilder.SetInnerText(!string.IsNullOrEmpty(text) ? text : string.Empty);

            escapedLinkText = linkBuilder.InnerHtml;

            string rawHtmlText = linkBuilder.ToString(TagRenderMode.StartTag);
            // With escapeText the encoded text is used; otherwise text is inserted raw and may
            // carry markup. The image comes before the text inside the anchor.
            rawHtmlText += imageBuilder + (escapeText ? escapedLinkText : text);
            rawHtmlText += linkBuilder.ToString(TagRenderMode.EndTag);

            return MvcHtmlString.Create(rawHtmlText);
        }

        private static MvcHtmlString Image(string imageUrl, bool allowEmptyValues, CymeVikRouteValueDictionary htmlAttributeDictionary)
        {
            string safeImageUrl = imageUrl;

            if (!allowEmptyValues && string.IsNullOrEmpty(safeImageUrl))
            {
                // Unless allowEmptyValues is set, an empty URL is replaced with
                // "entities/error_32.gif".
                safeImageUrl = string.Format("entities/error_{0}.gif", 32);
            }

            var imageBuilder = new TagBuilder("img");

            if (htmlAttributeDictionary.ContainsKey("title"))
            {
                //Build the image from the dictionary                
                imageBuilder.Attributes.Add("title", (string)htmlAttributeDictionary["title"]);
            }

            imageBuilder.Attributes.Add("src", safeImageUrl);
            // MergeAttributes keeps existing keys, so the caller's attributes cannot replace the
            // title and src set above.
            imageBuilder.MergeAttributes(htmlAttributeDictionary);

          return MvcHtmlString.Create(imageBuilder.ToString());
        }
    }
}
