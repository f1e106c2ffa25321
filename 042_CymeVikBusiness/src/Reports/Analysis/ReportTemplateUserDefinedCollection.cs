using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateUserDefinedCollection : ReportTemplateExpression
    {
        public string UserDefinedFunctions { get; set; }

        /// <summary>
        /// The expression and UDF are numbered by the same numberer, so UDF line numbers continue
        /// after the expression lines instead of restarting at 1.
        /// </summary>
        public override string GetTemplate()
        {
            var numberer = new ReportTemplateScriptLineNumberer();
            var expression = numberer.AddLineNumbersToScript(ReportTemplateComponent.Expression, Expression);
            var userDefinedFunctions = numberer.AddLineNumbersToScript(ReportTemplateComponent.Udf, UserDefinedFunctions);

            var result = string.Format(" <% var userDefinedCollectionExpression = {0}; %>", expression);
            
            if (Aliases == null || Aliases.Count == 0)
            {
                return result + " <%" + userDefinedFunctions + "%>";
            }

            result = AddAliasesToScript(result);
            // UDFs go after the alias loops in their own block, outside any loop.
            return result + " <%" + userDefinedFunctions + "%>";
        }
    }
}
