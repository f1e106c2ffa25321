using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Datasets;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;


namespace CymeVik.Web.UI.VariablePanel {

	#region Class: VariableMetaDataJavaScriptBuilder

	/// <summary>
	/// Generates a JavaScript representation of the specified datasets.
	/// </summary>
	/// <remarks>
	/// Example values for missing value, pick list element, and variable:
	/// { 'name': 'NA', 'begin': -88, 'end': -88 }
	/// { 'name': '[Select]', 'value': '0' }
	/// { 'variableGroupId': 415, 'variableId': 4151, 'name': 'Admit Date', 'code': 'admitDate', 'prompt': 'Date of admission (yyyy-mm-dd)', 'type': 'DATETIME' }
	/// </remarks>
	public class VariableMetaDataJavaScriptBuilder {

		#region Class: Constants

		/// <summary>
		/// Values are escaped by FixQuotes before they are formatted into this template; the
		/// doubled braces are literal braces for string.Format.
		/// </summary>
		private const string MissingValue = @"{{'name': '{0}', 'begin': {1}, 'end': {2} }}";

		private const string MissingValues = @"
,'missingValues':
	[
{0}
	]
";

		/// <summary>
		/// The value slot is not quoted, so PickListElementValue is emitted as a raw script
		/// literal; isMissingValue receives "true" or "false" lowercased to be valid JavaScript.
		/// </summary>
		private const string PickListElement = @"{{'name': '{0}', 'value': {1}, 'isMissingValue': {2} }}";

		private const string PickLists = @"
,'pickListElements':
	[
{0}
	]
";

		/// <summary>
		/// Only name, code, prompt and text or memo defaults are escaped; slot 7 carries the
		/// optional pick list and missing value blocks, each starting with its own comma.
		/// </summary>
		private const string Variable = @"{{'variableGroupId': {0}, 'variableId': {1}, 'name': '{2}', 'code': '{3}', 'prompt': '{4}', 'type': '{5}', 'defaultValue': '{6}' {7} }}";

		/// <summary>
		/// The opening brace is appended by the caller before this template, so only the closing
		/// brace appears here.
		/// </summary>
		private const string VariableGroup = @"'variableGroupId': {0}, 'name': '{1}', 'variables': 
	[
{2}
	] 
}} ";

		private const string VariableGroupHeader = @"///////////////////////////////////////////////////////////////////////////////
// Variable Group: {0}
///////////////////////////////////////////////////////////////////////////////";

		#endregion

		#region Private Methods

		/// <summary>
		/// Collects the user defined functions of group expressions and calculated variables; a
		/// header is written only for groups that contribute at least one function, so empty groups
		/// add nothing.
		/// </summary>
		private static string GetUserDefinedFunctions (IEnumerable<IVariableGroupExt> variableGroups) {
			StringBuilder userDefinedFunctions = new StringBuilder();

			foreach (IVariableGroupExt variableGroup in variableGroups) {
				List<IVariableExt> calculatedVariables = variableGroup.Variables.Where(v => v.VariableType == VariableType.NUMERIC_CALCULATION).ToList();

				if (variableGroup.ConsolidatedVariableGroupExpression != null || calculatedVariables.Count > 0) {
					userDefinedFunctions.AppendFormat(VariableGroupHeader, FixQuotes(variableGroup.VariableGroupName));
					userDefinedFunctions.AppendLine();
				}

				if (variableGroup.ConsolidatedVariableGroupExpression != null) {
					userDefinedFunctions.AppendLine(variableGroup.ConsolidatedVariableGroupExpression.ExecutableUserDefinedFunctions);
				}
				
				foreach (IVariableExt calculatedVariable in calculatedVariables) {
					userDefinedFunctions.AppendLine(calculatedVariable.VariableExpression.ExecutableUserDefinedFunctions);
				}
			}

			return userDefinedFunctions.ToString();
		}


		/// <summary>
		/// Creates a JavaScript snippet from the specified variable groups.
		/// </summary>
		/// <param name="variableGroups"></param>
		/// <returns></returns>
		public string GetVariableGroupsArray (IEnumerable<IVariableGroupExt> variableGroups) {
			StringBuilder builder = new StringBuilder();

			foreach (IVariableGroupExt variableGroup in variableGroups) {
				// Separators go before every group but the first, so the array never ends in a
				// trailing comma.
				if (builder.Length > 0) {
					builder.AppendLine(",");
				}

				builder.Append("{");

				string variables = GetVariables(variableGroup.Variables);
				builder.AppendFormat(VariableGroup, variableGroup.VariableGroupId, FixQuotes(variableGroup.VariableGroupName), variables);
			}

			string strVariableGroups = builder.ToString();
			strVariableGroups = StringUtils.Indent(1, strVariableGroups);
			return string.Format("var variableGroups =\r\n\t[\r\n{0}\r\n\t];", strVariableGroups);
		}


		/// <summary>
		/// Creates the JavaScript to represent the missing values for a specific variable.
		/// </summary>
		/// <param name="missingValues">The collection of missing values.</param>
		/// <returns></returns>
		private static string GetMissingValues (IList<IMissingValue> missingValues) {
			// An empty list yields an empty string, so the variable object omits the
			// 'missingValues' key entirely instead of emitting an empty array.
			if (missingValues.Count == 0) {
				return "";
			}

			StringBuilder builder = new StringBuilder();
			foreach (IMissingValue missingValue in missingValues) {
				if (builder.Length > 0) {
					builder.AppendLine(",");
				}

				builder.AppendFormat(MissingValue, FixQuotes(missingValue.DisplayName), missingValue.BeginValue, missingValue.EndValue);
			}

			string strMissingValues = builder.ToString();
			strMissingValues = StringUtils.Indent(1, strMissingValues);
			return string.Format(MissingValues, strMissingValues);
		}


		/// <summary>
		/// Creates the JavaScript to represent the pick list elements for a specific variable.
		/// </summary>
		/// <param name="pickListElements">The collection of pick list elements.</param>
		/// <returns></returns>
		private static string GetPickListElements (IList<IPickListElement> pickListElements) {
			// An empty list yields an empty string, so the 'pickListElements' key is omitted
			// rather than emitted empty.
			if (pickListElements.Count == 0) {
				return "";
			}

			StringBuilder builder = new StringBuilder();
			foreach (IPickListElement pickListElement in pickListElements) {
				if (builder.Length > 0) {
					builder.AppendLine(",");
				}

				builder.AppendFormat(PickListElement, FixQuotes(pickListElement.DisplayName), pickListElement.PickListElementValue, pickListElement.IsMissingValue.ToString().ToLower());
			}

			string strPickLists = builder.ToString();
			strPickLists = StringUtils.Indent(1, strPickLists);
			return string.Format(PickLists, strPickLists);
		}


		/// <summary>
		/// Removes new lines and escapes the value for use inside a JavaScript string literal.
		/// </summary>
		/// <param name="value">The value to fix.</param>
		/// <returns></returns>
		private static string FixQuotes (string value) {
			// Null passes through, and string.Format renders it as an empty string inside the
			// quotes.
			if (value == null) {
				return null;
			}

			// Carriage returns are dropped and line feeds become spaces, so "a\r\nb" becomes "a b"
			// before encoding.
			value = value.Replace("\r", "");
			value = value.Replace("\n", " ");
			value = HttpUtility.JavaScriptStringEncode(value);

			return value;
		}


		/// <summary>
		/// Creates the JavaScript to represent the variables in a specific group.
		/// </summary>
		/// <param name="variables">The collection of variables.</param>
		/// <returns></returns>
		private static string GetVariables (ICollection<IVariableExt> variables) {
			StringBuilder builder = new StringBuilder();
			foreach (IVariableExt variable in variables) {
				int variableId = variable.VariableId;
				string variableName = FixQuotes(variable.VariableName);
				string code = FixQuotes(variable.Code);
				string prompt = FixQuotes(variable.DataEntryPrompt);
				string type = variable.VariableType.ToString();
				string defaultValue = variable.DefaultValue;
				// Only text and memo defaults are escaped; a date default is converted from its
				// neutral form to the current culture, and other types are emitted as stored.
				if (variable.VariableType.IsTextOrMemo()) {
					defaultValue = FixQuotes(variable.DefaultValue);
				}
				else if (variable.VariableType == VariableType.DATE) {
					defaultValue = DateUtils.ConvertNeutralDateToCurrentCulture(defaultValue);
				}

				if (builder.Length > 0) {
					builder.AppendLine(",");
				}

				builder.AppendFormat(Variable, variable.VariableGroupId, variableId, variableName, code, prompt, type, defaultValue, StringUtils.Indent(1, GetPickListElements(variable.PickListElements) + GetMissingValues(variable.MissingValues)));
			}

			string strVariables = builder.ToString();
			strVariables = StringUtils.Indent(1, strVariables);
			return strVariables;
		}


		#endregion

		#region Public Methods

		/// <summary>
		/// Generates a JavaScript representation of the variable model in the database,
		/// with some miscellaneous user interface and validation helpers.
		/// </summary>
		/// <param name="variableGroups">The IVariableGroupDataset to serialize to JavaScript.</param>
		/// <returns>The JavaScript text representation of the data.</returns>
		public string GetJavaScript (IEnumerable<IVariableGroupExt> variableGroups) {

			// The group array and the user defined functions both enumerate variableGroups, so the
			// sequence must be repeatable.
			string strVariableGroups = GetVariableGroupsArray(variableGroups);
			return ScriptConsolidationBuilder.BuildScript(strVariableGroups, GetUserDefinedFunctions(variableGroups));
		}

		#endregion
	}

	#endregion

}
