/*
 * Serves a variable panel page by wrapping a VariablePanelInitializationScriptBuilder built from
 * the provider's expressions and exposing its inline script and external variables. It also
 * decides which expression scripts or URLs the page must load. Project expressions are included
 * for subject-category groups when a project id is known, and interval expressions for interval
 * groups when an interval id is known. A variable-group script or URL covers the provider's groups
 * plus the groups of external variables that are not already on the page. In preview mode the
 * provider's own groups are dropped from that last part, while external groups remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Variables;

namespace CymeVik.Web.UI.VariablePanel
{
    public class VariablePanelScriptHelper
    {
        #region Fields

        private readonly VariablePanelInitializationScriptBuilder _scriptBuilder;

        #endregion

        #region Properties

        public int? IntervalId { get; }

        public IVariablePanelItemProvider Provider { get; set; }

        private IList<IVariableGroupExt> DisplayedVariableGroups { get; }
        private bool Preview { get; }
        private bool ReadOnly { get; }

        #endregion

        #region Constructor(s)

        public VariablePanelScriptHelper(IVariablePanelItemProvider provider, IList<IVariableGroupExt> allVariableGroups,
            IList<IVariableGroupExt> displayedVariableGroups, int? intervalId, bool readOnly, bool preview,
            bool includeAllDependencies
            )
        {
            Provider = provider;
            DisplayedVariableGroups = displayedVariableGroups;
            IntervalId = intervalId;
            ReadOnly = readOnly;
            Preview = preview;
            // The builder collects its expressions here, from the provider passed to the
            // constructor.
            _scriptBuilder = new VariablePanelInitializationScriptBuilder(DisplayedVariableGroups,
                allVariableGroups, provider.Expressions, includeAllDependencies);
        }

        #endregion

        #region Methods


        public IList<IVariableExt> GetExternalVariables()
        {
            return _scriptBuilder.GetExternalVariables();
        }

        public string GetInlineScript(string variableControlIds)
        {
            // The Preview flag decides whether the user-defined function script is inlined.
            return _scriptBuilder.Build(ReadOnly, Preview, variableControlIds);
        }

        /// <summary>
        /// The preview argument here only controls whether the provider's own group identities are
        /// requested.
        /// </summary>
        public List<string> GetUrlIncludes(int customerId, bool preview)
        {
            IList<IVariableGroupExt> variableGroups = Provider.GetVariableGroups();
            List<Identity> variableGroupIdentities = GetVariableGroupIdentities();

            List<int> externalVariableGroupIds = GetExternalVariableGroupIds();

            var pageLink = PageLinks.VariableGroups.DataEntryUserDefinedFunctions;
            List<string> urls = new List<string>();

            // A group of the matching category anywhere in the list triggers the project or
            // interval URL. Nothing is added when the needed id is missing.
            bool hasSubjectVariableGroup = variableGroups.Any(vg =>
                Equals(vg.Category, VariableGroupCategory.Subject) ||
                Equals(vg.Category, VariableGroupCategory.ProjectSubject));
            bool hasIntervalVariableGroup = variableGroups.Any(vg => Equals(vg.Category, VariableGroupCategory.Interval));
            if (hasSubjectVariableGroup)
            {
                if (Provider.ProjectId.HasValue)
                {
                    urls.Add(pageLink.ProjectSubjectExpressionUrlCreator(customerId, Provider.ProjectId.Value).Create());
                }
            }
            if (hasIntervalVariableGroup)
            {
                if (IntervalId.HasValue)
                {
                    urls.Add(pageLink.IntervalExpressionUrlCreator(customerId, IntervalId.Value).Create());
                }
            }
            if (preview)
            {
                variableGroupIdentities.Clear();
            }

            if (variableGroupIdentities.Count > 0 || externalVariableGroupIds.Count > 0)
            {
                // With no project id, 0 is passed. Example: in preview, with one external group 7,
                // this still yields a URL that carries only group 7.
                urls.Add(pageLink.VariableGroupUrlCreator(customerId,
                    Provider.ProjectId.GetValueOrDefault(), variableGroupIdentities, externalVariableGroupIds
                    ).Create());
            }
            return urls;
        }

        public string GetScript(int customerId, bool preview)
        {
            IList<IVariableGroupExt> variableGroups = Provider.GetVariableGroups();

            StringBuilder script = new StringBuilder();
            ScriptConsolidator consolidator = new ScriptConsolidator();
            if (variableGroups.Count > 0)
            {
                // Only the first group's category is consulted here.
                VariableGroupCategory category = variableGroups[0].Category;
                if (Equals(category, VariableGroupCategory.Subject) ||
                    Equals(category, VariableGroupCategory.ProjectSubject))
                {
                    if (Provider.ProjectId.HasValue)
                    {
                        script.Append(consolidator.GetProjectExpressionScript(customerId, Provider.ProjectId.Value, true));
                    }
                }
                if (Equals(category, VariableGroupCategory.Interval))
                {
                    if (IntervalId.HasValue)
                    {
                        script.Append(consolidator.GetIntervalExpressionScript(customerId, IntervalId.Value, true));
                    }
                }
            }
            List<int> variableGroupIds =
                GetVariableGroupIdentities().Select(i => i.Value).ToList();
            var externalVariableGroupIds = GetExternalVariableGroupIds();
            // As in GetUrlIncludes, preview keeps only the external groups for the variable-group
            // script.
            if (preview)
            {
                variableGroupIds = new List<int>();
            }

            if (variableGroupIds.Any() || externalVariableGroupIds.Any())
            {
                script.Append(
                    consolidator.GetVariableGroupScript(
                        variableGroupIds, externalVariableGroupIds, true));
            }
            return script.ToString();
        }

        private List<Identity> GetVariableGroupIdentities()
        {
            return
                Provider.GetVariableGroups().Select(vg => vg.VariableGroupIdentity).ToList();
        }

        /// <summary>
        /// The HashSet removes repeated group ids. Example: external variables in groups 5, 5 and
        /// 8, with group 8 on the page, give [5].
        /// </summary>
        public List<int> GetExternalVariableGroupIds()
        {
            HashSet<int> externalVariableGroupIds = new HashSet<int>();
            IList<IVariableExt> externalVariables = _scriptBuilder.GetExternalVariables();
            foreach (var variable in externalVariables)
            {
                externalVariableGroupIds.Add(variable.VariableGroupId);
            }
            IList<IVariableGroupExt> variableGroups = Provider.GetVariableGroups();
            var variableGroupIds = variableGroups.Select(vg => vg.VariableGroupId);
            // Do not include external variable groups that are already on the page.
            return externalVariableGroupIds.Where(i => !variableGroupIds.Contains(i)).ToList();
        }

        #endregion
    }
}
