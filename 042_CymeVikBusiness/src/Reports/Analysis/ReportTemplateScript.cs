/*
 * Holds a raw script with customer and project identifiers. GetScript numbers the script under the
 * Script component. GetTemplate returns an empty string here; the condition, expression and
 * collection subclasses override it.
 */
using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateScript
    {
        public int CustomerId { get; set; }
        public int ProjectId { get; set; }

        public string Script { get; set; }

        public string GetScript()
        {
            var numberer = new ReportTemplateScriptLineNumberer();
            var script = numberer.AddLineNumbersToScript(ReportTemplateComponent.Script, Script);
            return script;
        }

        public virtual string GetTemplate()
        {
            return "";
        }
    }
}
