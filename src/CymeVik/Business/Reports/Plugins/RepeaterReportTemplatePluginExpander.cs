/*
 * Expands each stx-repeater tag into an HTML table in which the header is followed by a loop that
 * outputs the tag's content once for each collection item. GetIterator is also used by
 * ReportTemplateAliasBase to wrap scripts in alias loops. Conditions are passed on as a
 * data-conditions attribute on the table, which is the form that
 * ConditionalReportTemplatePluginExpander looks for.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Xml;
using System.Collections.Generic;

namespace CymeVik.Business.Reports.Plugins
{
    public class RepeaterReportTemplatePluginExpander : ReportTemplatePluginExpander
    {
        public RepeaterReportTemplatePluginExpander() : base("stx-repeater")
        {
        }

        /// <summary>
        /// Requires the alias, collection, content, header and width attributes, because each one
        /// is read with the dictionary indexer.
        /// </summary>
        protected override string ExpandTag(Dictionary<string, string> attributes)
        {
            string alias = attributes["alias"];
            string collection = attributes["collection"];
            string collectionExpression = GetAttribute<string>("collection-expression", "", attributes);
            string collectionUdf = GetAttribute<string>("collection-udf", "", attributes);
            string header = GetHeader(attributes);
            string content = GetContent(attributes);
            string iterator = GetIterator(collection, collectionExpression, collectionUdf, alias, content);

            string conditions = GetAttribute<string>("conditions", "", attributes);
            conditions = string.IsNullOrEmpty(conditions) ? "" : "data-conditions='" + conditions + "'";
            string tableClasses = GetTableClasses(attributes);
            string style = "width: " + attributes["width"];

            string table = "<table class='stx-report-repeater-table " + tableClasses + "' style='" + style + "' " + conditions + ">" +
                            header + iterator + "</table>";
            return table;
        }

		internal static T ChangeType<T>(Dictionary<string, string> attributes, string attributeName, T defaultValue)
		{
			string value;
			attributes.TryGetValue(attributeName, out value);
			return TypeConvert.ChangeType(value, defaultValue);
		}

		internal static string GetContent(Dictionary<string, string> attributes)
		{
			// Content arrives HTML-escaped. After unescaping, the entity-escaped script delimiters
			// are turned back into <% and %> so they form script blocks again.
			return HtmlUtils.UnEscape(attributes["content"]).Replace("&lt;%", "<%").Replace("%&gt;", "%>");
		}

        internal static string GetHeader(Dictionary<string, string> attributes)
		{
			var showHeader = ChangeType(attributes, "show-header", true);
			var header = HtmlUtils.UnEscape(attributes["header"]);
            header = header.Replace("&lt;%", "<%");
            header = header.Replace("%&gt;", "%>");
            if (showHeader == false)
				return "";
			return header;
		}

        internal static string GetIterator(string collection, string collectionExpression, string collectionUdf, string alias, string content)
		{
			// Each call takes a fresh id, such as repeaterIndex7 with the collection variable
			// repeaterIndex7Collection, so that nested repeaters get distinct loop variables.
			string uniqueId = "repeaterIndex" + GetUniqueId();
            string collectionVariable = uniqueId + "Collection";
            string collectionScript = GetCollectionScript(collection, collectionExpression, collectionUdf);

			//If the collection has variables that are required to be evaluated first (e.g., for encounters, this is managed by $Expr) then we must wrap the
			//collection definition in a scope block so that the defined variables don't stay in the scope.

            collectionScript = collectionScript.Replace("{", "{{").Replace("}", "}}");

            // The braces in the collection script were doubled just before this, so string.Format
            // does not read a function wrapper's braces as placeholders. The result has the form
            // <%var C = script; for (var I = 0; I < C.length; I++) {var alias;
            // assignment%>content<%}%>, so the content is template text that is repeated inside
            // the loop.
            return string.Format(
                "<%var " + collectionVariable + " = " + collectionScript +
                "; for (var {0} = 0; {0} < " + collectionVariable + ".length; {0}++) {{var " + alias +
                "; " +
                AssignCollectionItemScript(alias, collectionVariable, uniqueId) + "%>{1}<%}}%>",
                uniqueId, content);
        }

        /// <summary>
        /// show-border false with show-header true gives "no-border", and both false give
        /// "no-border no-header". Trim drops the leading space.
        /// </summary>
        internal static string GetTableClasses(Dictionary<string, string> attributes)
		{
			var showBorder = ChangeType(attributes, "show-border", true);
			var showHeader = ChangeType(attributes, "show-header", true);

			var result = "";
			if (!showBorder) result += " no-border";
			if (!showHeader) result += " no-header";

			return result.Trim();
		}
	}
}
