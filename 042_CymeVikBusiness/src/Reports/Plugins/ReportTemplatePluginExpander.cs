/*
 * Base class for expanders that rewrite a named custom tag in a report template. Expand finds each
 * tag with a regex, parses its attributes into a dictionary without data- prefixes, and replaces
 * the whole tag with whatever the subclass's ExpandTag returns. The static helpers build the
 * collection and item-binding script shared by the chart and repeater expanders. A process-wide
 * counter gives generated loop variables distinct names.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using CymeVik.Common.Core.Xml;

namespace CymeVik.Business.Reports.Plugins
{
    public abstract class ReportTemplatePluginExpander
    {
        /// <summary>
        /// Shared by all expanders and never reset here, so ids keep growing across templates.
        /// </summary>
        internal static int CurrentUniqueId;

        protected ReportTemplatePluginExpander(string tagName)
        {
            TagName = tagName;
        }

        protected abstract string ExpandTag(Dictionary<string, string> attributes);

        /// <summary>
        /// The pattern matches both &lt;tag .../&gt; and &lt;tag ...&gt;&lt;/tag&gt;. Group 1
        /// lazily captures the attribute text up to the first "/&gt;" or "&gt;&lt;/tag&gt;".
        /// Matching ignores case and spans line breaks.
        /// </summary>
        public virtual string Expand(string template)
        {
            var regex = string.Format(@"<{0}\b(?<1>.*?)(?<2>><)?/(?<3>{0}\b)*>", TagName);
            return Regex.Replace(template, regex, Expand_Match, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public string TagName { get; set; }

        private string Expand_Match(Match match)
        {
            var attributeList = match.Groups["1"].Value.Trim();
            var attributes = GetAttributeDictionary(attributeList);

            var replacement = ExpandTag(attributes);

            return replacement;
        }

        public static int GetUniqueId()
        {
            Interlocked.Increment(ref CurrentUniqueId);
            return CurrentUniqueId;
        }

        /// <summary>
        /// The emitted code binds the item through GetEncounter or GetMedication when the
        /// collection object has those members, and uses plain indexing otherwise.
        /// </summary>
        internal static string AssignCollectionItemScript(string variableName, string collection, string indexVariableName)
        {
            return string.Format("if (typeof {1}.GetEncounter != 'undefined') {0} = {1}.GetEncounter({2}); else if (typeof {1}.GetMedication != 'undefined') {0} = {1}.GetMedication({2}); else {0} = {1}[{2}]; ", variableName, collection, indexVariableName);
        }

        /// <summary>
        /// The &amp;quot; entity is turned back into a quote before the prefix is stripped. Keys
        /// such as x and data-x collide after stripping, and Dictionary.Add throws on the
        /// duplicate.
        /// </summary>
        internal static Dictionary<string, string> GetAttributeDictionary(string value)
        {
            var parser = new AttributeParser(value);
            var attrDictionary = parser.Parse();
            var result = new Dictionary<string, string>();
            foreach (var key in attrDictionary.Keys)
            {
                var val = attrDictionary[key];
                val = val.Replace("&quot;", "\"");
                result.Add(key, val);
            }
            return RemoveDataSpecifier(result);
        }

        /// <summary>
        /// A non-empty collection name wins outright. Otherwise the expression is wrapped in an
        /// immediately invoked function after the user-defined functions, so expression "items"
        /// with no functions gives "(function() { ; return items; }())".
        /// </summary>
        internal static string GetCollectionScript(string collection, string collectionExpression, string collectionUdf)
        {
            var result = string.Format("(function() {{ {1}; return {0}; }}())", collectionExpression, collectionUdf);
            if (!string.IsNullOrEmpty(collection))
            {
                result = collection;
            }
            return result;
        }

        internal static Dictionary<string, string> RemoveDataSpecifier(IDictionary<string, string> attributes)
        {
            var result = new Dictionary<string, string>();
            foreach(var key in attributes.Keys)
            {
                var newKey = key;
                if (key.StartsWith("data-"))
                {
                    newKey = key.Substring("data-".Length);
                }
                result.Add(newKey, attributes[key]);
            }
            return result;
        }

        /// <summary>
        /// When the attribute exists, its string value is cast to T, so T must be string or the
        /// cast throws.
        /// </summary>
        protected static T GetAttribute<T>(string name, T defaultValue, Dictionary<string, string> attributes)
        {
            if (!attributes.ContainsKey(name))
            {
                return defaultValue;
            }
            return (T)(object)attributes[name];
        }
    }
}
