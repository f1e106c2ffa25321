/*
 * Assigns the numbered expression to userDefinedCollectionExpression inside a code tag, then
 * appends the numbered user-defined functions in a second code tag.
 */
using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateUserDefinedCollection : ReportTemplateExpression
    {
        public string UserDefinedFunctions
        {
            get;
            set;
        }

        public override string GetTemplate()
        {
            var scriptLineNumberer = new ReportTemplateScriptLineNumberer();
            // The expression is numbered bare, without the parent's output tag, because it is
            // spliced in as the right side of an assignment.
            var lineNumberedTemplateExpression = scriptLineNumberer.AddLineNumbersToScript(ReportTemplateComponent.Expression, Expression);
            var lineNumberedUserDefinedFunctions = scriptLineNumberer.AddLineNumbersToScript(ReportTemplateComponent.Udf, UserDefinedFunctions);
            var userDefinedCollectionExpression = " <% var userDefinedCollectionExpression = " + lineNumberedTemplateExpression + "; %>";
            if (Aliases == null || Aliases.Count == 0)
            {
                return userDefinedCollectionExpression + " <%" + lineNumberedUserDefinedFunctions + "%>";
            }
            // Only the assignment tag goes through the alias step. The function block is appended
            // afterwards, untouched.
            userDefinedCollectionExpression = AddAliasesToScript(userDefinedCollectionExpression);
            return userDefinedCollectionExpression + " <%" + lineNumberedUserDefinedFunctions + "%>";
        }
    }
}
