using System.Web;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// The HTML helper class is used for automatically writing HTML that we could already have (possible)
    /// existing controls for.  I had a situation under the hood where I did not have access to the page so
    /// I felt it was easier to just generate the HTML instead of handling the control on the Page.  This
    /// class should be used sparingly.
    /// </summary>
    public class HtmlHelper
    {
        /// <summary>
        /// Automatically create an HTML anchor tag based on the specified text and URL creator.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="creator">The creator.</param>
        /// <returns></returns>
        public static string AnchorTag(string text, UrlCreator creator)
        {
            return AnchorTag(text, creator.Create());
        }
        
        /// <summary>
        /// Automatically create an anchor tag with the specified text and URL.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="absoluteUrl">The absolute URL.</param>
        /// <returns></returns>
        public static string AnchorTag(string text, string absoluteUrl)
        {
            // Neither text nor URL is HTML-encoded or attribute-escaped; a single quote in the URL
            // ends the href value.
            return string.Format("<a href='{0}'>{1}</a>", absoluteUrl, text);
        }

        /// <summary>
        /// Renders an image tag from a relative url.
        /// </summary>
        /// <param name="imageRelativeUrl">The image relative URL.</param>
        /// <returns></returns>
        public static string Image(string imageRelativeUrl)
        {
            return ImageFromRelative(imageRelativeUrl, "");
        }

        /// <summary>
        /// Creates an image tag with the specified image URL and an image title.
        /// </summary>
        /// <param name="imageRelativeUrl">The image relative URL.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public static string ImageFromAbsolute(string imageRelativeUrl, string title)
        {
            // Despite its parameter name, this method expects an already resolved URL and inserts
            // it as is.
            return string.Format("<img src='{0}' title='{1}' border='0'/>",
                                 imageRelativeUrl, title);
        }

        /// <summary>
        /// Creates an image tag with the image URL rendered as a fully qualified app url.
        /// </summary>
        /// <param name="imageRelativeUrl">The image relative URL.</param>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public static string ImageFromRelative(string imageRelativeUrl, string title)
        {
            // ToAbsolute requires an app-relative ("~/") or rooted path; other inputs throw.
            return ImageFromAbsolute(VirtualPathUtility.ToAbsolute(imageRelativeUrl), title);
        }

        /// <summary>
        /// Images the toolbar button.
        /// </summary>
        /// <param name="buttonId">The button id.</param>
        /// <returns></returns>
        public static ImageLinkButton ImageToolbarButton(string buttonId)
        {
            // The text and icon come from the ToolbarButtons global resource under "<id>_Text" and
            // "<id>_Icon". Missing entries give null.
            string text = (string) HttpContext.GetGlobalResourceObject("ToolbarButtons", buttonId + "_Text");
            string icon = (string)HttpContext.GetGlobalResourceObject("ToolbarButtons", buttonId + "_Icon");
            
            return new ImageLinkButton { ID = buttonId, Text = text, ImageUrl = icon };
        }
    }
}
