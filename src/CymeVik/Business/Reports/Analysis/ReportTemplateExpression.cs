/*
 * Wraps the expression in an output tag and numbers it as an expression component. The alias step
 * runs only when the inherited alias list has entries.
 */
using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateExpression : ReportTemplateAliasBase
    {
        public string Expression
        {
            get;
            set;
        }

        public override string GetTemplate()
        {
            var scriptLineNumberer = new ReportTemplateScriptLineNumberer();
            var lineNumberedTemplateExpression = scriptLineNumberer.AddLineNumbersToScript(ReportTemplateComponent.Expression, " <%= " + Expression + " %>");
            // A null or empty alias list returns the numbered text as it is, so AddAliasesToScript
            // never runs without aliases.
            if (Aliases == null || Aliases.Count == 0)
            {
                return lineNumberedTemplateExpression;
            }
            return AddAliasesToScript(lineNumberedTemplateExpression);
        }
    }
}
