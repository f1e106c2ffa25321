/*
 * Turns every element that carries a data-conditions attribute into script that rebuilds the
 * element with a style computed at run time. Expand bypasses the base tag regex and walks the
 * elements with ElementSelector, expanding nested elements first. The conditions attribute holds a
 * JSON array of Condition objects. Each one becomes an if statement that appends CSS to a style
 * variable before the opening tag is written through Output.Write.
 */
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Xml;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;

namespace CymeVik.Business.Reports.Plugins
{
    public class ConditionalReportTemplatePluginExpander : ReportTemplatePluginExpander
    {
        public ConditionalReportTemplatePluginExpander() : base("NotApplicable") { }

        public override string Expand(string template)
        {
            return ExpandElement(template);
        }

        private static string ExpandElement(string template)
        {
            if(string.IsNullOrEmpty(template)) { return template; }
            var selector = new ElementSelector(template);
            // The next element is looked up again after each replacement, so the loop ends only
            // when the selector finds no further element with the attribute.
            var nextElement = selector.GetNextElement(null, "data-conditions");
            while (nextElement != null)
            {
                // Inner elements are expanded before the outer one, so the outer element's
                // contents already hold their generated script.
                var contents = ExpandElement(nextElement.Contents);
                var script = ConstructReplacementText(nextElement.ElementName, nextElement.Attributes, contents);
                selector.ReplaceCurrentElement(script);
                nextElement = selector.GetNextElement(null, "data-conditions");
            }
            return selector.Xml;
        }

        protected override string ExpandTag(Dictionary<string, string> attributes)
        {
            if (!attributes.ContainsKey("conditions"))
                return null;

            return "";
        }

		internal static string GetConditions(IDictionary<string, string> attributes)
		{
			var conditions = FromJson<Condition[]>(HtmlUtils.UnEscape(attributes["conditions"]));
			var result = new StringBuilder();
			foreach (var condition in conditions)
			{
				string style = "";
                if (!string.IsNullOrEmpty(condition.background)) style += "background: " + condition.background + ";";
				if (!string.IsNullOrEmpty(condition.color)) style += "color: " + condition.color + ";";
                if (!condition.visible) style += "display: none;";

                var expandedConditionExpression = ExpandCodesInConditionExpression(condition.condition) ?? "false";

				// The doubled braces are literal braces in the format. For background red and
				// visible false this gives if (cond) { style += ';background: red;display: none;';
				// }. An empty condition becomes false, so its style is not applied.
				result.AppendFormat("if ({0}) {{ style += ';{1}'; }}", expandedConditionExpression, style);
			}
			return result.ToString();
		}

		internal static string GetTagScript(IDictionary<string, string> attributes, string tag, string contents)
		{
			var attributeString = new StringBuilder();
			foreach (var key in attributes.Keys)
			{
				// The style and conditions attributes are skipped here because the style is
				// written from the run-time variable. Quotes in the other values are
				// backslash-escaped so they fit inside the single-quoted string.
				if (key.ToLower() == "style" || key.ToLower() == "conditions") continue;
				attributeString.AppendFormat(" {0}=\"{1}\"", key, attributes[key].Replace("\"", "\\\"").Replace("'", "\\'"));
			}
			return "Output.Write('&lt;" + tag + attributeString + " style=\"' + style + '\"&gt;');%>" +
					contents + "<%Output.Write('&lt;/" + tag + "&gt;');";
		}

		private static string ConstructReplacementText(string tagName, IDictionary<string, string> attributes, string contents)
		{
			attributes = RemoveDataSpecifier(attributes);
			var style = attributes.ContainsKey("style") ? attributes["style"].Replace("'", "\\'") : "";
            var conditionsScript = GetConditions(attributes);
            var script = GetTagScript(attributes, tagName, contents);
            return "<%var style = '" + style + "';" +
					conditionsScript +
					script +"%>";
		}

        private static string ExpandCodesInConditionExpression(string script)
        {
            if (string.IsNullOrEmpty(script)) return null;
            // Appends .displayValue.value to each #code that is not already followed by a dot. For
            // example, "#bp > 140" becomes "#bp.displayValue.value > 140", while "#bp.name" is
            // left alone.
            var codeRegex = new Regex(@"(?<1>#[a-zA-Z0-9_]+)\b(?![.])", RegexOptions.Singleline);
            return codeRegex.Replace(script, @"$1.displayValue.value");
        }

        private static T FromJson<T>(string json)
		{
			var deserializer = new JavaScriptSerializer();
			return (T) deserializer.Deserialize(json, typeof (T));
		}
	}

    /// <summary>
    /// JSON keys map onto these lowercase properties. A missing visible stays false, so that
    /// condition also adds display: none.
    /// </summary>
    public class Condition
    {
		public string background { get; set; }
        public string color { get; set; }
        public string condition { get; set; }
        public bool visible { get; set; }
    }
}
