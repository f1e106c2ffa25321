using System;
using System.Web;
using System.Web.Mvc;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace
    public static class ImageExtensions
    {
        /// <summary>
        /// Looks up the text, tooltip, confirmation prompt and icon from the page resource named
        /// resourceName. entityName is passed to the tooltip and confirmation lookups.
        /// </summary>
        public static MvcHtmlString ImageLink(this HtmlHelper helper, string resourceName, string entityName, string targetUrl, ImageResolution imageResolution = ImageResolution.R16, object htmlAttributes = null)
        {
            var text = ResourceAccessors.Page.GetText(resourceName, true);
            var tooltip = ResourceAccessors.Page.GetToolTip(resourceName, true, entityName);
            var confirm = ResourceAccessors.Page.GetConfirmation(resourceName, true, entityName);
            var imagePath = ResourceAccessors.Page.GetIconImagePath(resourceName, imageResolution);

            return helper.ImageLink(imagePath, text, tooltip, confirm, targetUrl, htmlAttributes);
        }

        public static MvcHtmlString ConfirmationSuffixImageLink(this HtmlHelper helper, string imageResourceName, string text, string tooltip, string url, ImageResolution imageResolution = ImageResolution.R16, object htmlAttributes = null)
        {
            var image = ResourceAccessors.Image.GetImageUrl(imageResourceName, imageResolution);

            var htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);

            if (!string.IsNullOrEmpty(tooltip))
            {
                htmlAttributeDictionary["title"] = tooltip;
            }
            // Passing null for the confirmation means no prompt is added, whatever the method's
            // name suggests.
            return helper.ImageLinkWithDictionary(image, text, url, null, htmlAttributeDictionary);
        }

        public static MvcHtmlString ResourceImage(this HtmlHelper helper, string resourceName, ImageResolution imageResolution = ImageResolution.R16, bool allowEmptyValues = false, object htmlAttributes = null)
        {
            // Calling string.Format with no arguments still parses the string, so a brace in the
            // URL throws a FormatException here. The resolution placeholder is filled in later,
            // inside Image.
            var imageUrl = string.Format(ResourceAccessors.Image.GetImageUrl(resourceName, imageResolution));
            return Image(helper, imageUrl, imageResolution, allowEmptyValues, htmlAttributes);
        }

        /// <summary>
        /// Writes a &lt;img&gt; tag to the response.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="imageUrl">The relative or absolute URL of the image</param>
        /// <param name="resolution">The desired image resolution</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        public static MvcHtmlString Image(this HtmlHelper helper, string imageUrl, ImageResolution resolution = ImageResolution.R16, bool allowEmptyValues = false, object htmlAttributes = null)
        {
            // Any "{0}" in the URL is replaced with the resolution's integer value. A name without
            // a placeholder passes through unchanged.
            imageUrl = string.Format(imageUrl, (int)resolution);

            // URLs that do not start with "/" are treated as relative to ~/_content/images and
            // turned into app-absolute paths. This includes absolute http URLs, which would also
            // be prefixed.
            if (!imageUrl.StartsWith("/"))
            {
                imageUrl = UrlUtils.Combine("~/_content/images", imageUrl);
                imageUrl = VirtualPathUtility.ToAbsolute(imageUrl);
            }

            CymeVikRouteValueDictionary htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);

            return Image(imageUrl, allowEmptyValues, htmlAttributeDictionary);
        }

        /// <summary>
        /// Writes a &lt;img&gt within a &lt;a&gt; tag to the response.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="imageUrl">The relative or absolute URL of the image</param>
        /// <param name="href">The URL that the link should point to</param>
        /// <param name="resolution">The desired image resolution</param>
        /// <param name="tooltip">The tooltip text.</param>
        /// <param name="confirmation">The JavaScript confirm message. Pass null to not display a confirmation.</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        /// <param name="escapeText">Allows the disabling of encoding the text before writing it to the response</param>
        public static MvcHtmlString ImageLink(this HtmlHelper helper, string imageUrl, string href, ImageResolution resolution = ImageResolution.R16, string tooltip = "", string confirmation = "", object htmlAttributes = null, bool escapeText = true)
        {
            CymeVikRouteValueDictionary htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);
            // The title is always set, so a caller-supplied title in htmlAttributes is
            // overwritten, by an empty string if no tooltip is given.
            htmlAttributeDictionary["title"] = tooltip;

            imageUrl = string.Format(imageUrl, (int)resolution);

            if (!imageUrl.StartsWith("/"))
            {
                imageUrl = UrlUtils.Combine("~/_content/images", imageUrl);
                imageUrl = VirtualPathUtility.ToAbsolute(imageUrl);
            }

            // Text is always empty here, so the link contains only the image.
            return helper.ImageLinkWithDictionary(imageUrl, "", href, confirmation, htmlAttributeDictionary, escapeText);
        }

        /// <summary>
        /// Writes a &lt;img&gt within a &lt;a&gt; tag to the response.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="imageUrl">The relative or absolute URL of the image, or an empty string if no image is desired.</param>
        /// <param name="text">The link text.</param>
        /// <param name="tooltip">The tooltip text.</param>
        /// <param name="confirmation">The JavaScript confirm message. Pass null to not display a confirmation.</param>
        /// <param name="href">The URL that the link should point to</param>
        /// <param name="htmlAttributes">An object that contains the HTML attributes to set for the element.</param>
        /// <param name="escapeText">Allows the disabling of encoding the text before writing it to the response</param>
        public static MvcHtmlString ImageLink(this HtmlHelper helper, string imageUrl, string text, string tooltip, string confirmation, string href, object htmlAttributes = null, bool escapeText = true)
        {
            CymeVikRouteValueDictionary htmlAttributeDictionary = new CymeVikRouteValueDictionary(htmlAttributes);
            htmlAttributeDictionary["title"] = tooltip;

            return helper.ImageLinkWithDictionary(imageUrl, text, href, confirmation, htmlAttributeDictionary, escapeText);
        }

        /// <summary>
        /// Writes a &lt;img&gt within a &lt;a&gt; tag to the response.
        /// </summary>
        /// <param name="helper">The HTML helper instance that this method extends.</param>
        /// <param name="imageUrl">The relative or absolute URL of the image, or an empty string if no image is desired.</param>
        /// <param name="text">The link text.</param>
        /// <param name="targetUrl">The URL that the link should point to</param>
        /// <param name="confirmation">The JavaScript confirm message. Pass null to not display a confirmation.</param>
        /// <param name="htmlAttributeDictionary">The collection of html attributes to be applied to the tag</param>
        /// <param name="escapeText">Allows the disabling of encoding the text before writing it to the response</param>
        public static MvcHtmlString ImageLinkWithDictionary(this HtmlHelper helper, string imageUrl, string text, string targetUrl, string confirmation, CymeVikRouteValueDictionary htmlAttributeDictionary, bool escapeText = true)
        {
            if (targetUrl != null)
            {
                // Add is used, so a caller who already set href in the attributes meets the
                // dictionary's duplicate-key rule.
                htmlAttributeDictionary.Add("href", targetUrl);
            }

            LinkExtensions.AddConfirmationToOnClick(confirmation, htmlAttributeDictionary);

            var returnText = !string.IsNullOrEmpty(text) ? HttpUtility.HtmlEncode(text) : string.Empty;

            var imageBuilder = new TagBuilder("img");

            //Add the title from the HTML dictionary to the IMG tag
            if (htmlAttributeDictionary.ContainsKey("title"))
            {
                // The title is copied onto the img as well as the a, so hovering the image shows
                // the same tooltip.
                imageBuilder.Attributes.Add("title", (string)htmlAttributeDictionary["title"]);
            }

            imageBuilder.Attributes.Add("src", imageUrl);

            var linkBuilder = new TagBuilder("a");
            linkBuilder.MergeAttributes(htmlAttributeDictionary);

            // SetInnerText HTML-encodes the text, so with escapeText true it is encoded once.
            linkBuilder.SetInnerText(!string.IsNullOrEmpty(text) ? text : string.Empty);
            returnText = linkBuilder.InnerHtml;
            // The img tag is written even when imageUrl is empty, giving an img with an empty src.
            return MvcHtmlString.Create(linkBuilder.ToString(TagRenderMode.StartTag) + imageBuilder// The image tag w/ src (if its available)
                + (escapeText ? returnText : text) + linkBuilder.ToString(TagRenderMode.EndTag));
        }

        private static MvcHtmlString Image(string imageUrl, bool allowEmptyValues, CymeVikRouteValueDictionary htmlAttributeDictionary)
        {
            var validImageUrl = imageUrl;

            if (!allowEmptyValues && string.IsNullOrEmpty(validImageUrl))
            {
                // This gives "entities/error_32.gif". The path is relative and is not resolved
                // against ~/_content/images, unlike the paths handled by the public overloads.
                validImageUrl = string.Format("entities/error_{0}.gif", 32);
            }
            var imageBuilder = new TagBuilder("img");

            //Add the title from the HTML dictionary to the IMG tag
            if (htmlAttributeDictionary.ContainsKey("title"))
            {
                imageBuilder.Attributes.Add("title", (string)htmlAttributeDictionary["title"]);
            }

            imageBuilder.Attributes.Add("src", validImageUrl);
            // Because src and title are set first, MergeAttributes keeps those two values over any
            // in the dictionary.
            imageBuilder.MergeAttributes(htmlAttributeDictionary);

            return MvcHtmlString.Create(imageBuilder.ToString());
        }
    }
}
