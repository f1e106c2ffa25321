/*
 * Base for the report template expanders. Expand finds each occurrence of the tag named by TagName
 * with a regex, parses its attributes into a dictionary with the data- prefixes removed, and
 * replaces the whole tag with whatever the subclass's ExpandTag returns. The static helpers build
 * the script pieces that the repeater and chart expanders share. GetUniqueId hands out
 * loop-variable ids from one static counter shared by all expanders.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using CymeVik.Common.Core.Xml;

namespace CymeVik.Business.Reports.Plugins
{
    public abstract class ReportTemplatePluginExpander
    {
        internal static int CurrentUniqueId = 0;

        protected abstract string ExpandTag(Dictionary<string, string> attributes);

        public string TagName { get; set; }

        protected ReportTemplatePluginExpander(string tagName)
        {
            TagName = tagName;
        }

        public virtual string Expand(string template)
        {
            // Matches both <tag attrs/> and <tag attrs></tag>. Group 1 is the lazily matched
            // attribute text; Singleline lets attributes span lines, and IgnoreCase ignores the
            // case of the tag name.
            var rx = string.Format(@"<{0}\b(?<1>.*?)(?<2>><)?/(?<3>{0}\b)*>", TagName);
            return Regex.Replace(template, rx, Expand_Match, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public static int GetUniqueId()
        {
            // The counter is static, so ids keep rising across templates rather than restarting
            // for each one.
            Interlocked.Increment(ref CurrentUniqueId);
            return CurrentUniqueId;
        }

        internal static string AssignCollectionItemScript(string variableName, string collection,
            string indexVariableName)
        {
            // Chooses how to fetch each item: GetEncounter(i) when the collection has that method,
            // else GetMedication(i), else plain indexing.
            return string.Format(
                "if (typeof {1}.GetEncounter != 'undefined') {0} = {1}.GetEncounter({2}); " +
                "else if (typeof {1}.GetMedication != 'undefined') {0} = {1}.GetMedication({2}); " +
                "else {0} = {1}[{2}]; ", variableName, collection,
                indexVariableName);
        }

        internal static Dictionary<string, string> GetAttributeDictionary(string value)
        {
            var attributes = new AttributeParser(value).Parse();

            var result = new Dictionary<string, string>();

            foreach (string key in attributes.Keys)
            {
                // un-escape the value. we have to do this
                // because the regex replace may be zero-width
                // and the string containing the value has already
                // been parsed once.
                string val = attributes[key];
                val = val.Replace("&quot;", "\"");
                result.Add(key, val);
            }

            return RemoveDataSpecifier(result);
        }

        internal static string GetCollectionScript(string collection, string collectionExpression,
            string collectionUdf)
        {
            // A non-empty collection is used as it is. Otherwise, for expression ENCOUNTERS and no
            // functions, the result is (function() { ; return ENCOUNTERS; }()).
            var script = string.Format("(function() {{ {1}; return {0}; }}())", collectionExpression, collectionUdf);
            if (!string.IsNullOrEmpty(collection))
            {
                script = collection;
            }

            return script;
        }

        internal static Dictionary<string, string> RemoveDataSpecifier(IDictionary<string, string> attributes)
        {
            var result = new Dictionary<string, string>();
            foreach (string key in attributes.Keys)
            {
                string newKey = key;
                // Keys such as data-alias become alias. If both forms of a key are present, Add
                // throws ArgumentException on the second one.
                if (key.StartsWith("data-"))
                {
                    newKey = key.Substring("data-".Length);
                }
                result.Add(newKey, attributes[key]);
            }

            return result;
        }

        string Expand_Match(Match match)
        {
            var attributes = GetAttributeDictionary(match.Groups["1"].Value.Trim());
            return ExpandTag(attributes);
        }

        protected static T GetAttribute<T>(string name, T defaultValue, Dictionary<string, string> attributes)
        {
            if (!attributes.ContainsKey(name)) return defaultValue;
            // The cast through object succeeds only when T is string or a base type of it. Any
            // other T throws InvalidCastException when the attribute exists.
            return (T) (object) attributes[name];
        }
    }
}
