/*
 * Wraps the condition in an output tag and numbers it as a condition component. The alias step
 * runs only when the inherited alias list has entries.
 */
using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateCondition : ReportTemplateAliasBase
    {
        public string Condition
        {
            get;
            set;
        }

        public override string GetTemplate()
        {
            var scriptLineNumberer = new ReportTemplateScriptLineNumberer();
            var lineNumberedTemplateCondition = scriptLineNumberer.AddLineNumbersToScript(ReportTemplateComponent.Condition, " <%= " + Condition + " %>");
            // A null or empty alias list returns the numbered text as it is, so AddAliasesToScript
            // never runs without aliases.
            if (Aliases == null || Aliases.Count == 0)
            {
                return lineNumberedTemplateCondition;
            }
            return AddAliasesToScript(lineNumberedTemplateCondition);
        }
    }
}
