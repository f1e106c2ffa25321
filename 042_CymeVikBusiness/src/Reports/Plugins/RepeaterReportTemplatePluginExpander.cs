/*
 * Replaces each stx-repeater tag with an HTML table: an optional header, then a script loop that
 * emits the unescaped content once per collection item bound to the alias. Conditions are
 * re-emitted as a data-conditions attribute on the table, which is the attribute
 * ConditionalReportTemplatePluginExpander selects on. GetIterator is also used by the analysis
 * templates to build alias loops.
 */
using CymeVik.Common.Core;
using CymeVik.Web.UI.Utils;
using System.Collections.Generic;

namespace CymeVik.Business.Reports.Plugins
{
    public class RepeaterReportTemplatePluginExpander : ReportTemplatePluginExpander
    {
        public RepeaterReportTemplatePluginExpander() : base("stx-repeater")
        {
        }

        /// <summary>
        /// The alias, collection, width, header and content attributes must be present, or the
        /// indexer throws. Incoming data-conditions arrives here as conditions, because
        /// GetAttributeDictionary strips the prefix.
        /// </summary>
        protected override string ExpandTag(Dictionary<string, string> attributes)
        {
            var alias = attributes["alias"];

            var collection = attributes["collection"];
            var collectionExpression = GetAttribute("collection-expression", "", attributes);
            var collectionUdf = GetAttribute("collection-udf", "", attributes);

            var header = GetHeader(attributes);

            var content = GetContent(attributes);
            
            var iterator = GetIterator(collection, collectionExpression, collectionUdf, alias, content);

            var conditions = GetAttribute("conditions", "", attributes);
            conditions = string.IsNullOrEmpty(conditions) ? "" : @"data-conditions='" + conditions + "'";

            var elements = GetTableClasses(attributes);

            var width = "width: " + attributes["width"];

            var result = "<table class='stx-report-repeater-table " + elements + "' style='" + width + "' " + conditions + ">" + 
                header + iterator +
                "</table>";
      
            return result;
        }

        /// <summary>
        /// A missing attribute passes null to TypeConvert.ChangeType together with the default
        /// value.
        /// </summary>
        internal static T ChangeType<T>(Dictionary<string, string> attributes, string attributeName, T defaultValue)
        {
            string val;
            attributes.TryGetValue(attributeName, out val);
            return TypeConvert.ChangeType(val, defaultValue);
        }

        /// <summary>
        /// The attribute text is HTML-unescaped, and escaped script delimiters are restored, so
        /// script in the content runs inside the loop.
        /// </summary>
        internal static string GetContent(Dictionary<string, string> attributes)
        {
            var content = HtmlUtils.UnEscape(attributes["content"]);
            content = content.Replace("&lt;%", "<%");
            content = content.Replace("%&gt;", "%>");
            return content;
        }

        /// <summary>
        /// The header attribute is read and unescaped even when show-header is false, so it must
        /// still be present.
        /// </summary>
        internal static string GetHeader(Dictionary<string, string> attributes)
        {
            bool showHeader = ChangeType(attributes, "show-header", true);
            var header = HtmlUtils.UnEscape(attributes["header"]);
            header = header.Replace("&lt;%", "<%");
            header = header.Replace("%&gt;", "%>");
            var result = showHeader ? header : "";
            return result;
        }

        /// <summary>
        /// Each call takes a new unique id, so nested loops get distinct index and collection
        /// variable names, such as repeaterIndex7 and repeaterIndex7Collection. Braces in the
        /// collection script are doubled so string.Format keeps them literal. The content is passed
        /// as a format argument, so braces in it need no escaping.
        /// </summary>
        internal static string GetIterator(string collection, string collectionExpression, string collectionUdf, string alias, string content)
        {
            var index = "repeaterIndex" + ReportTemplatePluginExpander.GetUniqueId();
            var collectionVar = index + "Collection";

            var collectionScript = GetCollectionScript(collection, collectionExpression, collectionUdf);
            collectionScript = collectionScript.Replace("{", "{{").Replace("}", "}}");

            var result = string.Format("<%var " + collectionVar + " = " + collectionScript + "; for (var {0} = 0; {0} < " + collectionVar + ".length; {0}++) {{" +
                "var " + alias + "; " + AssignCollectionItemScript(alias, collectionVar, index) +
                "%>{1}<%}}%>", index, content);

            return result;
        }

        /// <summary>
        /// Both flags default to true and produce no classes. If both are false, the result is
        /// "no-border no-header", and Trim removes the leading space.
        /// </summary>
        internal static string GetTableClasses(Dictionary<string, string> attributes)
        {
            bool showBorder = ChangeType(attributes, "show-border", true);
            bool showHeader = ChangeType(attributes, "show-header", true);
            var result = "";
            if (!showBorder)
            {
                result += " no-border";
            }
            if (!showHeader)
            {
                result += " no-header";
            }
               
            return result.Trim();
        }
    }
}
