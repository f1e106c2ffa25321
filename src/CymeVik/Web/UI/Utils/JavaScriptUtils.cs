/*
 * Builds small JavaScript snippets for pages and converts strings for display in HTML or in script
 * message boxes.
 */
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Utils
{
	/// <summary>
	/// Utility methods for creating and registering common JavaScript to the page
	/// </summary>
	public static class JavaScriptUtils
	{
		public static void DownloadFile(Page page, string url)
		{
			string script = string.Format("stx.Utils.downloadFile('{0}');", url);
			// The URL doubles as the script key, so the same URL registered twice on one page runs
			// only once.
			page.ClientScript.RegisterStartupScript(page.GetType(), url, script, true);
		}

		public static string GetOpenPopupScript(string url, string target, int height, int width)
		{
			// openPopup receives the width before the height, the reverse of this method's
			// parameter order.
			return string.Format("openPopup('{0}', '{1}', {2}, {3})", url, target, width, height);
		}

		public static string PrepareStringForHtml(string value)
		{
			string newValue = value ?? "";
			newValue = newValue.Replace("\r\n", "<br />");
			// Also replaces the literal four-character text \r\n, not only a real line break.
			newValue = newValue.Replace(@"\r\n", "<br />");
			return newValue;
		}

		public static string PrepareStringForMessageBox(string value)
		{
			string newValue = value ?? "";
			// Real line breaks and the three br spellings all become the escaped two-character
			// sequence \r\n; null input gives an empty string.
			newValue = newValue.Replace("\r\n", @"\r\n");
			newValue = newValue.Replace("<br>", @"\r\n");
			newValue = newValue.Replace("<br/>", @"\r\n");
			newValue = newValue.Replace("<br />", @"\r\n");
			return newValue;
		}

		public static void SetForFixUrlOnBlur(WebControl control)
		{
			control.Attributes["onblur"] = "FixUrl('" + control.ClientID + "')";
		}

		public static void SetForFixUrlOnBlur(Page page, WebControl control)
		{
			control.Attributes["onblur"] = "FixUrl('" + control.ClientID + "')";
		}

		public static string EscapeQuotes(string value)
		{
			// Escapes each quote not already preceded by a backslash. Example: it's becomes it\'s,
			// while an existing \' is left unchanged.
			return Regex.Replace(value, @"(?<!\\)(['""])", @"\$1");
		}
	}
}
