using System.Collections.Generic;
using System.Text;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.VariablePanel
{
    ///<summary>
    /// This class combines the client side generated javascript and the user defined functions into
    /// a single consolidated script for use on the subject registration and variable group pages.
    ///</summary>
    public class ScriptConsolidationBuilder
    {
        private const string ScriptTemplate = @"
stx.VariablePanel.addVariableGroups({0}
);
{1}
";

        private const string GetVariableGroupsTemplate = @"function() {{
{0}
			return variableGroups;
		}}()
";

        /// <summary>
        /// Returns the user defined javascript functions unchanged as the script.
        /// </summary>
        /// <param name="userDefinedFunctions">List of input validation functions provided by the user.</param>
        /// <returns>A string containing the complete script to be rendered.</returns>
        public static string BuildScript(string userDefinedFunctions)
        {
            // The single-string overload returns its input as is; no wrapping is applied.
            return userDefinedFunctions;
        }

        /// <summary>
        /// This overloaded method handles the generation of all the javascript.  
        /// </summary>
        /// <param name="expressions">Generated callback functions for all the variables.</param>
        /// <returns>The complete script that is rendered into the html.</returns>
        public static string BuildScript(IList<NameValue> expressions)
        {
            StringBuilder builder = new StringBuilder();
            
            // add all the expressions
            foreach (NameValue expression in expressions)
            {
                builder.AppendLine(expression.Value);
            }


            // The joined expressions go through the single-string overload, so they are also
            // returned without the addVariableGroups wrapper.
            return BuildScript(builder.ToString());
        }

        /// <summary>
        /// Takes a list of user defined javascript functions appends them to the server side
        /// generated json code and wraps it all up in a call to the stx.VariablePanel.addVariableGroups function.
        /// </summary>
        /// <param name="variableGroupArrayCode"> consists of the Header, Expression Funcs, User Funcs </param>
        /// <param name="userDefinedFunctions">List of input validation functions provided by the user.</param>
        /// <returns>A string containing the complete script to be rendered.</returns>
        public static string BuildScript(string variableGroupArrayCode, string userDefinedFunctions)
        {
            
            // The array code is indented one level and placed in a self-invoking function that
            // must define variableGroups. That result is passed to addVariableGroups, and the user
            // functions follow the call.
            return string.Format(ScriptTemplate, string.Format(GetVariableGroupsTemplate, StringUtils.Indent(1, variableGroupArrayCode)), userDefinedFunctions);
        }
    }
}
