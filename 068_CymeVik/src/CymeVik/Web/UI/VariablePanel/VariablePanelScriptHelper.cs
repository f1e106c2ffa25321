/*
 * Builds the script and script include URLs a variable panel needs. The constructor creates one
 * VariablePanelInitializationScriptBuilder from the displayed and all variable groups plus the
 * provider's expressions. GetInlineScript and GetExternalVariables delegate to that builder.
 * GetUrlIncludes combines the provider's groups with the builder's external variables into a list
 * of handler URLs built from PageLinks.VariableGroups.DataEntryUserDefinedFunctions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Javascript;
using CymeVik.Common.Core.Primitives;
using CymeVik.Business.Primitives;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Trees;
using CymeVik.Web.UI.Variables;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Javascript;
using System.Collections;
using CymeVik.Common.Core.Collections;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.VariablePanel
{
    public class VariablePanelScriptHelper
    {
        public IVariablePanelItemProvider Provider { get; set; }

        private readonly VariablePanelInitializationScriptBuilder _scriptBuilder;    

        private IList<IVariableGroupExt> AllVariableGroups { get; set; }

        private IList<IVariableGroupExt> DisplayedVariableGroups { get; set; }

        public int? IntervalId {
            get;
            private set;
        }

        private bool Preview { get; set; }

        private bool ReadOnly { get; set; }

        public VariablePanelScriptHelper(IVariablePanelItemProvider provider, IList<IVariableGroupExt> allVariableGroups, IList<IVariableGroupExt> displayedVariableGroups, int? intervalId, bool readOnly, bool preview)        
        {
            Provider = provider;
            DisplayedVariableGroups = displayedVariableGroups;
            AllVariableGroups = allVariableGroups;
            IntervalId = intervalId;
            ReadOnly = readOnly;
            Preview = preview;

            // Provider is read here, so a null provider fails at construction.
            _scriptBuilder = new VariablePanelInitializationScriptBuilder(DisplayedVariableGroups, allVariableGroups, Provider.Expressions);
        }

        public IList<IVariableExt> GetExternalVariables() {
            return _scriptBuilder.GetExternalVariables();
        }

        public string GetInlineScript(string variableControlIds) 
        {
            return _scriptBuilder.Build(ReadOnly, Preview, variableControlIds);
        }

        /// <summary>
        /// The preview argument is separate from the Preview set in the constructor. The local
        /// allVariableGroups comes from the provider, not from the AllVariableGroups property.
        /// </summary>
        public List<string> GetUrlIncludes(bool preview) {

            var allVariableGroups = Provider.GetVariableGroups();

            // importedVariableGroups is deferred and is re-enumerated for each external id checked
            // below.
            var importedVariableGroups = allVariableGroups.Select(vg => vg.VariableGroupId);
            var includedVariableGroups = allVariableGroups.Select(vg => vg.VariableGroupIdentity).ToList();

            var externalVariableGroups = GetExternalVariableGroupIds();
            // External groups whose id already appears among the provider's groups are dropped, so
            // each group is listed once.
            externalVariableGroups = externalVariableGroups.Where(i => !importedVariableGroups.Contains(i)).ToList();

            var variableGroupUrls = PageLinks.VariableGroups.DataEntryUserDefinedFunctions;

            var ret = new List<string>();
            // The first group's category decides the expression URL. For example, a
            // ProjectSubjectInterval group with IntervalId 7 adds the interval URL, and with no
            // IntervalId it adds nothing.
            if (allVariableGroups.Count > 0 ) {
                var category = allVariableGroups[0].Category;
                if (category == VariableGroupCategory.ProjectSubject || category == VariableGroupCategory.Special) {
                    if (Provider.ProjectId.HasValue) {
                        ret.Add((variableGroupUrls.ProjectSubjectExpressionUrlCreator(Provider.ProjectId.Value).Create()));
                    }                    
                }

                if (category == VariableGroupCategory.ProjectSubjectInterval) {
                    if (IntervalId.HasValue) {
                        ret.Add(variableGroupUrls.IntervalExpressionUrlCreator(IntervalId.Value).Create());
                    }
                }
            }

            // In preview only external groups remain, so the group URL is added only when some
            // exist.
            if (preview) {
                includedVariableGroups.Clear();
            }

            // Empty lists add no URL. A provider with no ProjectId passes 0, which the handler
            // only uses for its change date.
            if (includedVariableGroups.Count > 0 || externalVariableGroups.Count > 0) {
                ret.Add(variableGroupUrls.VariableGroupUrlCreator(Provider.ProjectId.GetValueOrDefault(), includedVariableGroups, externalVariableGroups).Create());
            }

            return ret;
        }

        /// <summary>
        /// The HashSet removes duplicates. For example, external variables in groups 4, 4 and 9
        /// yield two ids, 4 and 9, in no defined order.
        /// </summary>
        private List<int> GetExternalVariableGroupIds()
        {
            var includedExternalVariableGroups = new HashSet<int>();

            var externalVariables = _scriptBuilder.GetExternalVariables();
            foreach (var externalVariable in externalVariables)
            {
                includedExternalVariableGroups.Add(externalVariable.VariableGroupId);
            }
            return includedExternalVariableGroups.ToList();
        }
    }
}
