/*
 * Wraps a generated script in one repeater loop per alias, so a condition, expression or
 * collection can refer to items of enclosing collections by name. Subclasses build their
 * line-numbered script and call AddAliasesToScript when Aliases has entries. Each AliasDefinition
 * supplies a named collection or an expression, plus optional user-defined functions.
 * RepeaterReportTemplatePluginExpander.GetIterator turns each definition into loop code.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Reports.Plugins;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateAliasBase : ReportTemplateScript
    {
        public IList<AliasDefinition> Aliases { get; set; }

        /// <summary>
        /// Properties are assigned before validation. A null or empty alias, or a definition with
        /// neither a collection nor an expression, throws a plain Exception from the constructor.
        /// </summary>
        public class AliasDefinition
        {
            public AliasDefinition(string alias, string collection, string expression, string userDefinedFunctions)
            {
                Alias = alias;
                Collection = collection;
                Expression = expression;
                UserDefinedFunctions = userDefinedFunctions;

                if (string.IsNullOrEmpty(alias))
                {
                    throw new Exception("Value is required for the parent's alias.");
                }
                if (string.IsNullOrEmpty(collection) && string.IsNullOrEmpty(expression))
                {
                    throw new Exception("For parent alias record (" + alias + "), either collection or expression must be provided.");
                }
            }

            public string Alias { get; private set; }
            public string Collection { get; private set; }
            public string Expression { get; private set; }
            public string UserDefinedFunctions { get; private set; }
        }

        /// <summary>
        /// Aliases must be non-null; the callers check this first. An empty list returns the script
        /// untouched.
        /// </summary>
        internal string AddAliasesToScript(string script)
        {
            if (Aliases.Count == 0)
            {
                return script;
            }

            string result = "";
            // The loop runs backwards, so the last alias wraps the script and each earlier alias
            // wraps the previous result. With aliases A and B, the output is A's loop containing
            // B's loop containing the script plus a semicolon, making Aliases[0] the outermost
            // loop.
            for (int j = Aliases.Count-1; j >= 0; j--)
            {
                var aliasDefinition = Aliases[j];
                var contents = j == Aliases.Count - 1 ? script + ";" : result;
                result = RepeaterReportTemplatePluginExpander.GetIterator(aliasDefinition.Collection, aliasDefinition.Expression, aliasDefinition.UserDefinedFunctions,
                    aliasDefinition.Alias, contents);
            }
            return result;

        }
    }
}
