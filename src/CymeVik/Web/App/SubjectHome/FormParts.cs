/*
 * Splits an HTML template around its #BeginForm(name)…#EndForm block and the #DataEntryForm marker
 * inside it, and converts the name into a PortalAction.
 */
using System;
using System.Text.RegularExpressions;
using CymeVik.Business.Portals;
using CymeVik.Common.Core;

namespace CymeVik.Web.App.SubjectHome
{
	public class FormParts
	{
		/// <summary>
		/// Singleline lets the dot cross newlines; the greedy groups make "before" run to the last
		/// #BeginForm that still has an #EndForm after it.
		/// </summary>
		private const string FormRegex =
		"(?<before>.*)#BeginForm[(](?<p1>\\w*)[)](?<middle>.*)#EndForm(?<after>.*)";

		public string BeforeForm { get; private set; }
		public string BeforeVariablePanel { get; private set; }
		public string AfterVariablePanel { get; private set; }
		public string AfterForm { get; private set; }
		public PortalAction PortalAction { get; private set; }

		public FormParts(string html)
		{
			var match = Regex.Match(html, FormRegex,
				RegexOptions.Singleline | RegexOptions.IgnoreCase);

			BeforeForm = match.Groups["before"].Value;
			AfterForm = match.Groups["after"].Value;

			PortalAction = TypeConvert.ChangeType<PortalAction>((object)match.Groups["p1"].Value);

			var middle = match.Groups["middle"].Value;
			// The block must contain #DataEntryForm: otherwise IndexOf returns -1 and Substring
			// throws.
			BeforeVariablePanel = middle.Substring(0, middle.IndexOf("#DataEntryForm"));
			AfterVariablePanel = middle.Substring(middle.IndexOf("#DataEntryForm") + "#DataEntryForm".Length);
		}
	}
}
