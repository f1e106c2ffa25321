/*
 * Runs registered expanders in two phases over a template. Phase 1 is carried to completion before
 * phase 2 starts. Within a phase, every expander runs in order, and whole passes repeat until one
 * leaves the text unchanged. This lets tags that appear in an expander's own output, such as a
 * chart inside repeater content, be expanded as well.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Reports.Plugins
{
    public class ReportTemplatePluginExpanderCollection
    {
        private readonly List<ReportTemplatePluginExpander> _phase1 = new List<ReportTemplatePluginExpander>();
        private readonly List<ReportTemplatePluginExpander> _phase2 = new List<ReportTemplatePluginExpander>();

        public void AddPhase1(ReportTemplatePluginExpander expander)
        {
            _phase1.Add(expander);
        }

        public void AddPhase2(ReportTemplatePluginExpander expander)
        {
            _phase2.Add(expander);
        }


        public string Expand(string template)
        {
            var result = RunPhase(_phase1, template);
            result = RunPhase(_phase2, result);
            return result;
        }

        /// <summary>
        /// Starting prevResult at an empty string forces at least one pass unless the template
        /// itself is empty. The loop ends only when a full pass produces identical text.
        /// </summary>
        private string RunPhase(List<ReportTemplatePluginExpander> phase, string template)
        {
            string result = template;
            string prevResult = "";
            while (prevResult != result)
            {
                prevResult = result;

                foreach (ReportTemplatePluginExpander pluginExpander in phase)
                {
                    result = pluginExpander.Expand(result);
                }
            }
            return result;
        }
    }
}
