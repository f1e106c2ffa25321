/*
 * Turns every element carrying a data-conditions attribute into script that computes the element's
 * style at runtime. The script starts from the static style and appends extra CSS for each JSON
 * condition that evaluates true. It then writes the opening tag, the element's contents and the
 * closing tag to Output. Expand bypasses the base class's tag regex and works through
 * ElementSelector instead, expanding nested elements before their parents.
 */
using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Xml;
using CymeVik.Web.UI.Utils;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System;

namespace CymeVik.Business.Reports.Plugins
{
    public class ConditionalReportTemplatePluginExpander : ReportTemplatePluginExpander
    {
        public ConditionalReportTemplatePluginExpander() : base("NotApplicable")
        {
        }

        public override string Expand(string template)
        {
            return ExpandElement(template);
        }

        /// <summary>
        /// Contents are expanded recursively before the element is replaced, so inner conditional
        /// elements are already converted. The replacement writes the tag only as escaped text
        /// inside script, and it drops the conditions attribute, so the next search moves on to
        /// later elements. An empty or null template is returned as is.
        /// </summary>
        private static string ExpandElement(string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                return template;
            }
            var selector = new ElementSelector(template);

            var element = selector.GetNextElement(null, "data-conditions");
            while (element != null)
            {
                var contents = ExpandElement(element.Contents);
                var replacement = ConstructReplacementText(element.ElementName, element.Attributes, contents);
                selector.ReplaceCurrentElement(replacement);
                element = selector.GetNextElement(null, "data-conditions");
            }

            return selector.Xml;
        }

        protected override string ExpandTag(Dictionary<string, string> attributes)
        {
            if (!attributes.ContainsKey("conditions"))
            {
                return null;
            }
            return "";
        }

        /// <summary>
        /// The conditions value is HTML-unescaped and read as a JSON array. For example, a
        /// condition of "#bp &gt; 140" with background red and visible false emits: if
        /// (#bp.displayValue.value &gt; 140) { style += ';background: red;display: none;'; }. A
        /// missing or empty condition becomes false. A visible property absent from the JSON stays
        /// at the bool default, false, and adds display: none.
        /// </summary>
        internal static string GetConditions(IDictionary<string, string> attributes)
        {
            var conditions = FromJson<Condition[]>(HtmlUtils.UnEscape(attributes["conditions"]));
            var result = new StringBuilder();
            foreach (var condition in conditions)
            {
                var style = "";
                if (!string.IsNullOrEmpty(condition.background))
                {
                    style += "background: " + condition.background + ";";
                }
                if (!string.IsNullOrEmpty(condition.color))
                {
                    style += "color: " + condition.color + ";";
                }
                if (!condition.visible)
                {
                    style += "display: none;";
                }
                var conditionScript = ExpandCodesInConditionExpression(condition.condition) ?? "false";
                result.AppendFormat("if ({0}) {{ style += ';{1}'; }}", conditionScript, style);
            }
            return result.ToString();
        }

        /// <summary>
        /// The style and conditions attributes are skipped in any letter case, because style is
        /// computed at runtime. Other values have quotes backslash-escaped so they survive inside
        /// the single-quoted Output.Write string. The script block is closed before contents and
        /// reopened after them, so contents stay plain template text between the two writes.
        /// </summary>
        internal static string GetTagScript(IDictionary<string, string> attributes, string tag, string contents)
        {
            var sb = new StringBuilder();
            foreach (var name in attributes.Keys)
            {
                var lower = name.ToLower();
                if (lower == "style" || lower == "conditions")
                {
                    continue;
                }
                sb.AppendFormat(" {0}=\"{1}\"", name, attributes[name].Replace("\"", "\\\"").Replace("'", "\\'"));
            }

            return "Output.Write('&lt;" + tag + sb + " style=\"' + style + '\"&gt;');%>" +
                contents +
                "<%Output.Write('&lt;/" + tag + "&gt;');";
        }

        /// <summary>
        /// Stripping the data- prefix is what turns data-conditions into the conditions key that
        /// GetConditions reads. The static style has its single quotes escaped, because it seeds a
        /// single-quoted script string.
        /// </summary>
        private static string ConstructReplacementText(string tagName, IDictionary<string, string> attributes, string contents)
        {
            attributes = RemoveDataSpecifier(attributes);
            var style = attributes.ContainsKey("style") ? attributes["style"].Replace("'", "\\'") : "";
            var result = "<%var style = '" + style + "';" + GetConditions(attributes) + GetTagScript(attributes, tagName, contents) + "%>";
            return result;
        }

        /// <summary>
        /// Appends .displayValue.value to each #code that is not already followed by a dot. "#bp
        /// &gt; 1" becomes "#bp.displayValue.value &gt; 1", while "#bp.x" is left alone. A null or
        /// empty script returns null.
        /// </summary>
        private static string ExpandCodesInConditionExpression(string script)
        {
            if (string.IsNullOrEmpty(script))
            {
                return null;
            }

            var regex = new Regex(@"(?<1>#[a-zA-Z0-9_]+)\b(?![.])", RegexOptions.Singleline);
            return regex.Replace(script, "$1.displayValue.value");
        }

        private static T FromJson<T>(string json)
        {
            var serializer = new JavaScriptSerializer();
            return (T)serializer.Deserialize(json, typeof(T)); 
        }
    }

    public class Condition
    {
        public string background { get; set; }
        public string color { get; set; }
        public string condition { get; set; }
        public bool visible { get; set; }
    }
}
