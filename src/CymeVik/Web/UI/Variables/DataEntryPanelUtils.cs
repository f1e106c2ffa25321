/*
 * Helpers for data entry panels that add a div for clearing floats, read an attribute from an
 * Answer tag in a template, and normalize a pixel width.
 */
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;


namespace CymeVik.Web.UI.Variables
{
	public static class DataEntryPanelUtils
	{
		public static void AddClearFloatsDiv(this ControlCollection controls)
		{
			LiteralControl literal = new LiteralControl();

			literal.Text = "<div class='ClearBoth'></div>";

			controls.Add(literal);
		}

		/// <summary>
		/// Matches an attribute only when it directly follows the answer tag name; the value ends
		/// at the first quote, whitespace or &gt;.
		/// </summary>
		const string AnswerAttributeRegex = "<answer\\s+{0}=['\"]?(?<attr>.+?)['\"\\s>]";

		public static string GetAnswerAttributeValue(string template, string attributeName)
		{
			string attributeRegex = string.Format(AnswerAttributeRegex, attributeName);

			var match = Regex.Match(template, attributeRegex, RegexOptions.Multiline | RegexOptions.IgnoreCase);

			// For the template <Answer width='200px'> and the name width this returns 200px; when
			// nothing matches, the group is empty and an empty string comes back.
			return match.Groups["attr"].ToString();
		}

		public static string GetCorrectWidthForResolution(string widthString)
		{
			// Strips px in any letter case and parses the rest, so 200PX becomes 200 and the
			// method returns 200px; the number itself is not scaled.
			var width = TypeConvert.ChangeType<int>(widthString.ToLower().Replace("px", ""));

			return (width).ToString() + "px";
		}
	}
}
