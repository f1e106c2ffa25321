/*
 * Renders Expression as a single output block numbered under the Expression component, then nests
 * it in alias loops when aliases exist. The null and empty check comes first because
 * AddAliasesToScript needs a non-null list.
 */
using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateExpression : ReportTemplateAliasBase
    {
        public string Expression { get; set; }

        public override string GetTemplate()
        {
            var numberer = new ReportTemplateScriptLineNumberer();
            var script = numberer.AddLineNumbersToScript(ReportTemplateComponent.Expression, string.Format(" <%= {0} %>", Expression));

            if (Aliases == null || Aliases.Count == 0)
            {
                return script;
            }

            return AddAliasesToScript(script);
        }
    }
}
