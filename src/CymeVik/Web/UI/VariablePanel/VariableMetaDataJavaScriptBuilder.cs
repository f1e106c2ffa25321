/*
 * Serializes variable groups into JavaScript. GetVariableGroupsArray writes a var variableGroups
 * array literal holding each group's active variables with their pick lists and missing value
 * ranges. GetUserDefinedFunctions concatenates the executable functions of consolidated group
 * expressions and numeric calculations. GetJavaScript hands both to ScriptConsolidationBuilder.
 * Names, codes, prompts and text defaults pass through FixQuotes because they land inside
 * single-quoted JavaScript literals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.VariablePanel
{
	/// <summary>
	/// Generates JavaScript for the variable meta data.
	/// </summary>
	public class VariableMetaDataJavaScriptBuilder
	{
		const string VariableGroupHeader= @"///////////////////////////////////////////////////////////////////////////////
// Variable Group: {0}
///////////////////////////////////////////////////////////////////////////////";

		/// <summary>
		/// The opening brace is appended by the caller; this template supplies only the closing
		/// one.
		/// </summary>
		const string VariableGroup =
			@"'variableGroupId': {0}, 'name': '{1}', 'variables': 
	[
{2}
	] 
}} ";

		const string Variable =
			@"{{'variableGroupId': {0}, 'variableId': {1}, 'name': '{2}', 'code': '{3}', 'prompt': '{4}', 'type': '{5}', 'defaultValue': '{6}' {7} }}";

        const string PickListElement =
            @"{{'name': '{0}', 'value': {1}, 'isMissingValue': {2} }}";

		/// <summary>
		/// Starts with a comma so it can follow the variable's last property directly.
		/// </summary>
		const string PickLists = @"
,'pickListElements':
	[
{0}
	]
";

		const string MissingValue = @"{{'name': '{0}', 'begin': {1}, 'end': {2} }}";

		const string MissingValues = @"
,'missingValues':
	[
{0}
	]
";

		public string GetJavaScript(IEnumerable<IVariableGroupExt> variableGroups)
		{
			var variableGroupsArray = GetVariableGroupsArray(variableGroups);
			var userDefinedFunctions = GetUserDefinedFunctions(variableGroups);

			return ScriptConsolidationBuilder.BuildScript(variableGroupsArray, userDefinedFunctions);
		}

		private static string GetUserDefinedFunctions(IEnumerable<IVariableGroupExt> variableGroups)
		{
			StringBuilder sb = new StringBuilder();
			foreach(var group in variableGroups)
			{
				var numericCalcs = 
					group.Variables
					.Where(v => v.VariableType == VariableType.NumericCalculation)
					.ToList();

				// The header is written only for groups that contribute functions; its name passes
				// FixQuotes so a newline cannot end the // comment line early.
				if(group.ConsolidatedVariableGroupExpression != null || numericCalcs.Count > 0)
				{
					sb.AppendFormat(VariableGroupHeader, FixQuotes(group.VariableGroupName));
					sb.AppendLine();
				}

				if(group.ConsolidatedVariableGroupExpression != null)
				{
					sb.AppendLine(group.ConsolidatedVariableGroupExpression.ExecutableUserDefinedFunctions);
				}
				// Numeric calculations are taken whether active or not, unlike in GetVariables.
				foreach(var variable in numericCalcs)
				{
					sb.AppendLine(variable.VariableExpression.ExecutableUserDefinedFunctions);
				}
			}

			return sb.ToString();
		}

		public static string GetVariableGroupsArray(IEnumerable<IVariableGroupExt> variableGroups)
		{
			StringBuilder sb = new StringBuilder();
			foreach (var group in variableGroups)
			{
				// A comma goes before every entry but the first, the same pattern used for missing
				// values, pick lists and variables.
				if (sb.Length > 0)
				{
					sb.AppendLine(",");
				}
				sb.Append("{");
				
				string relevantVars = GetVariables(group.Variables);
				sb.AppendFormat(VariableGroup, group.VariableGroupId, FixQuotes(group.VariableGroupName), relevantVars);
			}

			var indented = StringUtils.Indent(1, sb.ToString());

			// Result shape: var variableGroups = [ {'variableGroupId': 5, 'name': 'Vitals',
			// 'variables': [ ... ] } ];
			return string.Format(@"var variableGroups =
	[
{0}
	];", indented);
		}

        private static string GetMissingValues(IList<IMissingValue> missingValues)
        {
            if(missingValues.Count == 0)
            {
                return "";
            }

			var sb = new StringBuilder();
            foreach(var missingValue in missingValues)
            {
				if (sb.Length > 0)
				{
					sb.AppendLine(",");
				}
				sb.AppendFormat(MissingValue, FixQuotes(missingValue.DisplayName), missingValue.BeginValue, missingValue.EndValue);
            }

			var mvs = StringUtils.Indent(1, sb.ToString());
            return string.Format(MissingValues, mvs);
        }

		private static string GetPickListElements(IList<IPickListElement> pickListElements)
		{
			if (pickListElements.Count == 0)
			{
				return "";
			}

			var sb = new StringBuilder();
			foreach (var ple in pickListElements)
			{
				if (sb.Length > 0)
				{
					sb.AppendLine(",");
				}
				sb.AppendFormat(PickListElement, FixQuotes(ple.DisplayName), ple.PickListElementValue, ple.IsMissingValue.ToString().ToLower());
			}

			var elements = StringUtils.Indent(1, sb.ToString());
			return string.Format(PickLists, elements);
		}

		private static string FixQuotes(string value)
		{
			// A null input stays null, which string.Format renders as an empty string.
			if(value == null)
			{
				return null;
			}
			// Backslashes are doubled before quotes are escaped, otherwise the backslash added for
			// each quote would itself be doubled. Example: O'Neil followed by a newline becomes
			// O\'Neil with a trailing space.
			value = value.Replace("\r", "");
			value = value.Replace("\n", " ");
			value = value.Replace("\\", "\\\\");
			value = value.Replace("'", "\\'");
			// U+2028 and U+2029 end a line inside older JavaScript string literals, and escaping <
			// keeps a value such as </script> from closing an HTML script block.
			value = value.Replace("\u2028", "\\u2028");
			value = value.Replace("\u2029", "\\u2029");
			value = value.Replace("<", "\\x3C");
			return value;
		}

		private static string GetVariables(ICollection<IVariableExt> variables)
		{
			StringBuilder sb = new StringBuilder();
			foreach (var variable in variables)
			{
				if (variable.IsActive)
				{
					var id = variable.VariableId;
					var name = FixQuotes(variable.VariableName);
					var code = FixQuotes(variable.Code);
					var prompt = FixQuotes(variable.DataEntryPrompt);
					var type = variable.VariableType.ToString();

					var defaultValue = variable.DefaultValue;
					// Only text and memo defaults are escaped, dates go through
					// DateUtils.ConvertNeutralDateToCurrentCulture, and other types are inserted
					// as stored.
					if(variable.VariableType.IsTextOrMemo())
					{
						defaultValue = FixQuotes(variable.DefaultValue);
					}
                    else if(variable.VariableType == VariableType.Date)
                    {
                        // Always treat the default value as
                        // a neutral date
                        defaultValue = DateUtils.ConvertNeutralDateToCurrentCulture(defaultValue);
                    }

					if (sb.Length > 0)
					{
						sb.AppendLine(",");
					}
					// {7} receives the pick list and missing value fragments; each is an empty
					// string when its list is empty, so no extra key is written.
					sb.AppendFormat(Variable, variable.VariableGroupId, id, name, code, prompt, type, defaultValue, StringUtils.Indent(1, GetPickListElements(variable.PickListElements) + GetMissingValues(variable.MissingValues)));
				}
			}

			var variablesAsString = sb.ToString();
			return StringUtils.Indent(1, variablesAsString);
		}
	}
}
