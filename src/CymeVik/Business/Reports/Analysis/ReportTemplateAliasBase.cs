/*
 * Wraps a report template script in nested loops, one for each entry of Aliases, so that the
 * script runs once for every combination of items. Each loop is built by
 * RepeaterReportTemplatePluginExpander.GetIterator from one AliasDefinition, and the first
 * definition ends up as the outermost loop.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common;
using CymeVik.Common.Core.Xml;
using CymeVik.Business.Reports.Plugins;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateAliasBase : ReportTemplateScript
    {
        
        public IList<AliasDefinition> Aliases { get; set; }

        /// <summary>
        /// Describes one loop. The alias names the loop variable, and the items come from
        /// Collection, or from Expression plus UserDefinedFunctions when Collection is empty.
        /// </summary>
        public class AliasDefinition
        {
            public string Alias { get; private set; }

            public string Collection { get; private set; }

            public string Expression { get; private set; }

            public string UserDefinedFunctions { get; private set; }

            public AliasDefinition(string alias, string collection, string expression, string userDefinedFunctions)
            {
                Alias = alias;
                Collection = collection;
                Expression = expression;
                UserDefinedFunctions = userDefinedFunctions;

                if (String.IsNullOrEmpty(alias))
                {
                    throw new Exception("Value is required for the parent's alias.");
                }
                if (String.IsNullOrEmpty(collection) && String.IsNullOrEmpty(expression))
                {
                    throw new Exception("For parent alias record (" + alias + "), either collection or expression must be provided.");
                }
            }
        }

        internal string AddAliasesToScript(string script)
        {
            if (Aliases.Count == 0)
                {
                    return script; 
                }

            var aliasScript = "";
            // Walking backwards builds the loops from the inside out. For aliases [A, B], B first
            // wraps the script plus ";", then A wraps that result, which gives a loop over A that
            // contains a loop over B.
            for (int i = Aliases.Count - 1; i >= 0; i--)
            {
                var current = aliasScript;
                var alias = Aliases[i];
                var content = i == Aliases.Count - 1 ? script + ";" : current;
                aliasScript = RepeaterReportTemplatePluginExpander.GetIterator(alias.Collection, alias.Expression, 
                                alias.UserDefinedFunctions, alias.Alias, content);
            }

            return aliasScript;
        }
    }
}
