/*
 * Holds a script text with its customer and project ids. GetScript numbers that text as a script
 * component.
 */
using CymeVik.Business.Reports.Utils;

namespace CymeVik.Business.Reports.Analysis
{
    public class ReportTemplateScript
    {
        public int CustomerId
        {
            get;
            set;
        }

        public int ProjectId
        {
            get;
            set;
        }

        public string Script
        {
            get;
            set;
        }

        public string GetScript()
        {
            var numberer = new ReportTemplateScriptLineNumberer();
            return numberer.AddLineNumbersToScript(ReportTemplateComponent.Script, Script);
        }

        /// <summary>
        /// Returns an empty string here. Subclasses supply the real template by overriding this
        /// method.
        /// </summary>
        public virtual string GetTemplate()
        {
            return "";
        }
    }
}
