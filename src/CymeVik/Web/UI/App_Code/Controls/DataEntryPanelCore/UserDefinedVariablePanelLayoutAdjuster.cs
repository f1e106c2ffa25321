using System.Text.RegularExpressions;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public static class UserDefinedVariablePanelLayoutAdjuster
	{
		public static void Process(VariablePanelVariable variablePanelContext, StringBuilderExt layout)
		{
			// Order is important!
			FixMissingTableProblem(variablePanelContext, layout);
			FixMultipleStyleTags(layout);
			FixMissingPoundsInColors(layout);
		}

		private static void FixMultipleStyleTags(StringBuilderExt layout)
		{
			// Merges two style attributes in one tag into one. Example: <div style="a" style="b">
			// becomes <div style="a; b">; anything between the two attributes is dropped.
			string newLayout = Regex.Replace(layout.ToString(), @"<(.*?)style=[""']([^'""]*?)[""']([^<>]*?)style=[""']([^'""]*?)[""']([^<>]*?)>", @"<$1style=""$2; $4"">", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			layout.Clear();
			layout.Append(newLayout);
		}

		private static void FixMissingPoundsInColors(StringBuilderExt layout)
		{
			// Covers style blocks and inline style attributes. Only a bare six-digit hex value
			// after background: or color: gets a '#', so 'color:ff0000' becomes 'color:#ff0000'.
			string newLayout = Regex.Replace(layout.ToString(), @"(<style>)(.*?)(</style>)", FixMissingPoundsInColors_StyleMatch, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			newLayout = Regex.Replace(newLayout, @"(style\s*=\s*[""'])(.*?)([""'])", FixMissingPoundsInColors_StyleMatch, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			layout.Clear();
			layout.Append(newLayout);
		}

		private static string FixMissingPoundsInColors_StyleMatch(Match match)
		{
			string css = Regex.Replace(match.Groups[2].Value, @"(background|color):(\s*)([0-9a-fA-F]{6})\b", "$1:$2#$3", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			return match.Groups[1].Value + css + match.Groups[3].Value;
		}

		/// <summary>
		/// Wraps a layout that begins with a tr in a table; only the original template is tested,
		/// not the text already adjusted.
		/// </summary>
		private static void FixMissingTableProblem(VariablePanelVariable variablePanelContext, StringBuilderExt layout)
		{
			//   <table><tr><td>thing</td></tr></table> -- works
			//  thing<table><tr><td>thing</td></tr></table> -- works
			//     &nbsp;<table><tr><td>thing</td></tr></table> -- works
			//     <br/><table><tr><td>thing</td></tr></table> -- works
			//  <tr><td>thing</td></tr></table> -- doesn't work!

			if (variablePanelContext.VariableGroup.LayoutTemplateType == LayoutTemplateType.UserDefined)
			{
				// user defined layouts get a pass because there are subtle differences between id7, id8 and id9, etc.
				// this only applies to layouts that start with a tr tag, so if they don't it is ok.
			}
			else if (Regex.IsMatch(variablePanelContext.CustomLayoutTemplate, @"\A\s*<tr"))
			{
				if (BrowserUtils.IsIE7())
				{
					// only do this fix for IE7 since everyone else started to do the "right" thing with the rendering
					layout.Insert(0, "<table cellspacing='0' cellpadding='0'>");
				}
				else
				{
					layout.Insert(0, "<table width='100%' cellspacing='0' cellpadding='0'>");
				}
                layout.Append("</table>");
			}
		}
	}
}
