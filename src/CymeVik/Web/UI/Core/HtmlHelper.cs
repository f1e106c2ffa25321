/*
 * Builds small HTML fragments by string concatenation: anchors, images and toolbar buttons. Image
 * paths relative to the application, such as "~/images/x.png", are made absolute first.
 */
using System.Web;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Core
{
	public class HtmlHelper
	{
		public static string AnchorTag(string text, UrlCreator creator)
		{
			return AnchorTag(text, creator.Create());
		}

		public static string AnchorTag(string text, string absoluteUrl)
		{
			return "<a href='" + absoluteUrl + "'>" + text + "</a>";
		}

		public static string Image(string imageRelativeUrl)
		{
			// Uses an empty title.
			return ImageFromRelative(imageRelativeUrl, "");
		}

		public static string ImageFromAbsolute(string imageRelativeUrl, string title)
		{
			return "<img src='" + imageRelativeUrl + "' title='" + title + "' border='0'/>";
		}
		public static string ImageFromRelative(string imageRelativeUrl, string title)
		{
			// The path must be relative to the application, as VirtualPathUtility.ToAbsolute
			// requires.
			return ImageFromAbsolute(VirtualPathUtility.ToAbsolute(imageRelativeUrl), title);
		}

		public static ImageLinkButton ImageToolbarButton(string buttonId)
		{
			// Reads buttonId plus "_Text" and "_Icon" from the ToolbarButtons resources; for
			// example, "Save" reads Save_Text and Save_Icon.
			string text = (string)HttpContext.GetGlobalResourceObject("ToolbarButtons", buttonId + "_Text");
			string image = (string)HttpContext.GetGlobalResourceObject("ToolbarButtons", buttonId + "_Icon");

			return new ImageLinkButton { ID = buttonId, Text = text, ImageUrl = image };
		}
	}
}
