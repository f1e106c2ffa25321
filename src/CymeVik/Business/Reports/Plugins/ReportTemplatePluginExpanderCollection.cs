/*
 * Runs the registered expanders over a template in two ordered phases, and phase 1 reaches a fixed
 * point before phase 2 starts.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Reports.Plugins
{
    public class ReportTemplatePluginExpanderCollection
    {
        readonly List<ReportTemplatePluginExpander> _phase1 = new List<ReportTemplatePluginExpander>();

	    readonly List<ReportTemplatePluginExpander> _phase2 = new List<ReportTemplatePluginExpander>();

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
            string result = RunPhase(_phase1, template);
            result = RunPhase(_phase2, result);
            return result;
        }

        /// <summary>
        /// Repeats full passes in registration order until a pass changes nothing, so tags produced
        /// by an expansion, such as a repeater nested in another, are expanded too. An empty
        /// template skips the loop, because previous starts out empty.
        /// </summary>
        private string RunPhase(List<ReportTemplatePluginExpander> phase, string template)
        {
            string result = template;
            var previous = "";

            while (previous != result)
            {
                previous = result;

                foreach (var expander in phase)
                {
                    result = expander.Expand(result);
                }
            }
            return result;
        }
    }
}
