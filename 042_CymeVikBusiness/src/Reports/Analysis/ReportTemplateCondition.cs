/*
 * Renders Condition as a single output block numbered under the Condition component, then nests it
 * in alias loops when aliases exist. The null and empty check comes first because
 * AddAliasesToScript needs a non-null list.
 */
using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateCondition : ReportTemplateAliasBase
    {
        public string Condition { get; set; }

        public override string GetTemplate()
        {
            var numberer = new ReportTemplateScriptLineNumberer();
            var script = numberer.AddLineNumbersToScript(ReportTemplateComponent.Condition, string.Format(" <%= {0} %>", Condition));

            if (Aliases == null || Aliases.Count == 0)
            {
                return script;
            }

            return AddAliasesToScript(script);
        }
    }
}
