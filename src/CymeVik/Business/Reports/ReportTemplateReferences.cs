/*
 * Gathers the variable aliases used by a template's header, body and footer expressions into three
 * case-insensitive sets. It then resolves each alias through the alias provider to build
 * persistable alias rows. For non-system variables in interval-category groups, it also builds one
 * row per variable group for each interval that all those groups share. The constructor does all
 * the work, and the sets must be filled before the later steps read them. Results are exposed
 * through the public lists and the internal properties.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectReports;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports {
    public class ReportTemplateReferences {
        /// <summary>
        /// An alias found both in `AliasSet` and `ReferenceAliases` yields two rows: one with
        /// `IsPartOfEncounterCollection` false and one with it true.
        /// </summary>
        public List<SubjectReportTemplateAlias> Aliases = new List<SubjectReportTemplateAlias>();
        public List<SubjectReportTemplateIntervalVariableGroup> IntervalVariableGroups = new List<SubjectReportTemplateIntervalVariableGroup>();

        /// <summary>
        /// With `OrdinalIgnoreCase`, "Weight" and "WEIGHT" count as one alias, and the spelling
        /// added first is the one stored.
        /// </summary>
        private readonly HashSet<string> _aliasSet = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _aliasDefinitionSet = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _referenceAliases = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        private HashSet<string> AliasSet {
            get { return _aliasSet; }
        }
        private HashSet<string> AliasDefinitionSet {
            get { return _aliasDefinitionSet; }
        }
        internal HashSet<string> ReferenceAliases {
            get { return _referenceAliases; }
        }

        /// <summary>
        /// Stays an empty list unless at least one non-system interval variable is found among the
        /// aliases.
        /// </summary>
        internal List<int> CommonIntervalIds { get; private set; }

        /// <summary>
        /// Set only by `SetIntervalVariableGroupRows`, and only when an alias resolves to a
        /// non-system variable in the Interval category.
        /// </summary>
        internal bool HasNonSystemEncounterVariables { get; private set; }

        public ReportTemplateReferences(VariableAliasProvider aliasProvider, VariableExpression headerExpression, VariableExpression bodyExpression, VariableExpression footerExpression) {
            CommonIntervalIds = new List<int>();
            Initialize(aliasProvider, headerExpression, bodyExpression, footerExpression);
        }

        /// <summary>
        /// The order matters: both later steps iterate the sets filled by the first call.
        /// </summary>
        private void Initialize(VariableAliasProvider aliasProvider, VariableExpression headerExpression, VariableExpression bodyExpression, VariableExpression footerExpression) {
            SetAliasesAndReferenceAliases(headerExpression, bodyExpression, footerExpression);

            SetAliasDataForPersistence(aliasProvider);
            SetIntervalVariableGroupRows(aliasProvider);
        }

        /// <summary>
        /// Collects distinct group ids in first-seen order and gives each group one row per common
        /// interval. For example, groups 5 and 9 with common intervals [1, 2] produce rows (5,1),
        /// (5,2), (9,1) and (9,2). An empty intersection produces no rows even though the flag is
        /// set.
        /// </summary>
        private void SetIntervalVariableGroupRows(VariableAliasProvider aliasProvider) {
            IList<int> aliasVariableGroupIds = new List<int>();
            foreach (var alias in AliasSet) {
                Variable variableFromAlias = aliasProvider.GetVariableFromAlias(alias);
                if (variableFromAlias == null || variableFromAlias.IsSystemVariable || variableFromAlias.CategoryId != (int)VariableGroupCategory.Interval) {
                    continue;
                }

                HasNonSystemEncounterVariables = true;
                int variableGroupId = variableFromAlias.VariableGroupId;
                if (!aliasVariableGroupIds.Contains(variableGroupId)) {
                    aliasVariableGroupIds.Add(variableGroupId);
                }
            }

            // Returning here skips the per-group interval lookups in `SetCommonIntervalIds` when
            // no interval variables are involved.
            if (!HasNonSystemEncounterVariables) {
                return;
            }

            // This must run before the loop, which reads `CommonIntervalIds`.
            SetCommonIntervalIds(aliasProvider);
            foreach (int variableGroupId in aliasVariableGroupIds) {
                AddIntervalVariableGroupRows(variableGroupId, CommonIntervalIds);
            }
        }

        private void AddIntervalVariableGroupRows(int variableGroupId, IEnumerable<int> intervalIds) {
            foreach (int intervalId in intervalIds) {
                SubjectReportTemplateIntervalVariableGroup newIntervalGroup = new SubjectReportTemplateIntervalVariableGroup {
                    IntervalId = intervalId,
                    VariableGroupId = variableGroupId,
                };
                IntervalVariableGroups.Add(newIntervalGroup);
            }
        }

        /// <summary>
        /// Runs three passes: used aliases, defined aliases not already used, and referenced
        /// aliases. Only the third marks rows as part of the encounter collection.
        /// </summary>
        private void SetAliasDataForPersistence(VariableAliasProvider aliasProvider) {
            foreach (var alias in AliasSet) {
                Variable variable = aliasProvider.GetVariableFromAlias(alias);
                AddNewAliasRow(alias, variable, isPartOfEncounterCollection: false);
            }
            foreach (var alias in AliasDefinitionSet) {
                // Skipping definitions already in `AliasSet` keeps the first two passes from
                // writing the same alias twice.
                if (AliasSet.Contains(alias)) {
                    continue;
                }
                Variable variable = aliasProvider.GetVariableFromAlias(alias);
                AddNewAliasRow(alias, variable, isPartOfEncounterCollection: false);
            }
            foreach (var alias in ReferenceAliases) {
                Variable variable = aliasProvider.GetVariableFromAlias(alias);
                AddNewAliasRow(alias, variable, isPartOfEncounterCollection: true);
            }
        }

        /// <summary>
        /// Writes nothing for an unresolved alias, or for an encounter-collection alias whose
        /// variable is not interval-category. A system variable's id goes to `SystemVariableId` and
        /// any other variable's id goes to `VariableId`. `NumericCalculation` variables are flagged
        /// as intermediate.
        /// </summary>
        private void AddNewAliasRow(string alias, Variable aliasVariable, bool isPartOfEncounterCollection) {
            if (aliasVariable == null) {
                return;
            }
            if (isPartOfEncounterCollection && aliasVariable.Category != VariableGroupCategory.Interval) {
                return;
            }

            SubjectReportTemplateAlias templateAlias = new SubjectReportTemplateAlias();
            if (aliasVariable.IsSystemVariable) {
                templateAlias.SystemVariableId = aliasVariable.VariableId;
            } else {
                templateAlias.VariableId = aliasVariable.VariableId;
            }
            templateAlias.IsIntermediateVariable = aliasVariable.VariableType == VariableType.NumericCalculation;
            templateAlias.IsPartOfEncounterCollection = isPartOfEncounterCollection;
            templateAlias.VariableAlias = alias;
            Aliases.Add(templateAlias);
        }
        
        /// <summary>
        /// Body is read first, then header, then footer, which decides which spelling of a
        /// case-insensitive duplicate is kept. Null expressions, such as those `CreateExpression`
        /// returns when both script and template are empty, are skipped.
        /// </summary>
        private void SetAliasesAndReferenceAliases(VariableExpression headerExpression, VariableExpression bodyExpression, VariableExpression footerExpression) {
            if (bodyExpression != null) {
                AliasSet.UnionWith(bodyExpression.GetAliases());
                AliasDefinitionSet.UnionWith(bodyExpression.GetVariableAliasDefinitions());
                ReferenceAliases.UnionWith(bodyExpression.GetVariableReferenceAliases());
            }
            if (headerExpression != null) {
                AliasSet.UnionWith(headerExpression.GetAliases());
                AliasDefinitionSet.UnionWith(headerExpression.GetVariableAliasDefinitions());
                ReferenceAliases.UnionWith(headerExpression.GetVariableReferenceAliases());
            }
            if (footerExpression != null) {
                AliasSet.UnionWith(footerExpression.GetAliases());
                AliasDefinitionSet.UnionWith(footerExpression.GetVariableAliasDefinitions());
                ReferenceAliases.UnionWith(footerExpression.GetVariableReferenceAliases());
            }
        }

        /// <summary>
        /// For groups with intervals [1,2,3] and [2,3,4], the result is [2,3]. After the first
        /// group, the list is replaced by the one `FindCommonElements` returns rather than being
        /// edited in place.
        /// </summary>
        private void SetCommonIntervalIds(VariableAliasProvider aliasProvider) {
            bool isFirstGroup = true;
            foreach (List<int> intervalIds in GetIntervalsByVariableGroup(aliasProvider).Values) {
                // The first group's list seeds the set and each later one narrows it, so the
                // result is the intersection of all groups.
                if (isFirstGroup) {
                    CommonIntervalIds.AddRange(intervalIds);
                    isFirstGroup = false;
                } else {
                    CommonIntervalIds = CollectionUtils.FindCommonElements(CommonIntervalIds, new List<int>(intervalIds));
                }
            }
        }

        /// <summary>
        /// Applies the same filter as `SetIntervalVariableGroupRows`, so the keys match the groups
        /// that receive rows. The `ContainsKey` guard queries `IntervalManager` once per group even
        /// when several aliases share that group.
        /// </summary>
        private IDictionary<int, List<int>> GetIntervalsByVariableGroup(VariableAliasProvider aliasProvider) {
            Dictionary<int, List<int>> variableGroupToIntervalIds = new Dictionary<int, List<int>>();

            foreach (string alias in AliasSet) {
                Variable variableFromAlias = aliasProvider.GetVariableFromAlias(alias);
                if (variableFromAlias == null 
                    || variableFromAlias.IsSystemVariable 
                    || variableFromAlias.CategoryId != (int)VariableGroupCategory.Interval) {

                    continue;
                }

                int variableGroupId = variableFromAlias.VariableGroupId;
                if (!variableGroupToIntervalIds.ContainsKey(variableGroupId)) {
                    List<int> intervalIds = IntervalManager.SelectIntervalsForVariableGroup(variableGroupId);
                    variableGroupToIntervalIds.Add(variableGroupId, intervalIds);
                }
            }
            return variableGroupToIntervalIds;
        }
    }
}
