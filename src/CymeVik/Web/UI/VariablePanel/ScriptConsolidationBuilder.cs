/*
 * Assembles script text: the single-string overload returns its input unchanged, the list overload
 * joins each entry's Value on its own line, and the two-string overload wraps a variable group
 * array in an immediately invoked function whose result goes to
 * stx.VariablePanel.addVariableGroups, followed by the user-defined functions.
 */
using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.VariablePanel
{
	public class ScriptConsolidationBuilder
	{
		private const string ScriptTemplate = @"
stx.VariablePanel.addVariableGroups({0}
);
{1}
";

		private const string GetVariableGroupsTemplate = @"function() {{
{0}
			return variableGroups;
		}}()
";

		public static string BuildScript(string userDefinedFunctions)
		{
			return userDefinedFunctions;
		}

		/// <summary>
		/// Indicates the order that the expressions need to be 
		/// included in the script.
		/// </summary>
		public static string BuildScript(IList<NameValue> expressions)
        {
			var sb = new StringBuilder();
            foreach(var expr in expressions)
            {
                sb.AppendLine((string)expr.Value);
            }

			return BuildScript(sb.ToString());
		}

		public static string BuildScript(string variableGroupJavaScriptArray, string userDefinedFunctions)
		{
			return string.Format(ScriptTemplate, 
				string.Format(GetVariableGroupsTemplate, StringUtils.Indent(1, variableGroupJavaScriptArray)),
				userDefinedFunctions);
		}
	}
}
