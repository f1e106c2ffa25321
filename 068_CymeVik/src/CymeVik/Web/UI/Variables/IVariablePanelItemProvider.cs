/*
 * Defines the full data source a variable entry panel works against. It extends plain reading and
 * writing of values with variable groups, not-collected flags for both variables and groups,
 * per-variable change reasons, attached documents, default filling and data-entry status.
 * Variables and groups are addressed by integer IDs throughout.
 */
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Value;

namespace CymeVik.Web.UI.Variables
{
    public interface IVariablePanelItemProvider : IVariablePanelValueProvider
    {
        void AddNotCollectedVariable(int variableId);
        void AddNotCollectedVariableGroup(int variableGroupId);
        /// <summary>
        /// The set names exactly which groups to recalculate, and a HashSet keeps each group ID
        /// only once.
        /// </summary>
        void CalculateVariableGroupDataEntryStatus(HashSet<int> variableGroupIdsToCalculate);
        /// <summary>
        /// This works with GetChangeReason and SetChangeReason below, all keyed by variable ID.
        /// </summary>
        bool DoesVariableNeedChangeReason(int variableId);
        void EnsureCheckboxesHaveValue();
        void FlushDocuments();
        string GetChangeReason(int variableId);
        /// <summary>
        /// Returns null when a variable has no document ID.
        /// </summary>
        int? GetDocumentId(int variableId);
        IList<BinaryDocumentInfo> GetDocumentInfoList();
        IList<int> GetNotCollectedVariableGroupIds();
        IList<int> GetNotCollectedVariableIds();
        /// <summary>
        /// Takes the variable type alongside the ID, matching GetVariableValue in the base
        /// interface.
        /// </summary>
        string GetOriginalVariableValue(int variableId, VariableType variableType);
        DataCompletionStatus GetVariableGroupDataCompletionStatus(int variableGroupId);
        IList<IVariableGroupExt> GetVariableGroups();
        List<VariablePanelVariable> GetVariableGroupVariables(int variableGroupId);
        bool HasDataForVariableGroup(int variableGroupId);
        bool IsVariableGroupNotCollected(int variableGroupId);
        bool IsVariableGroupSigned(int variableGroupId);
        bool IsVariableNotCollected(int variableId);
        void RemoveNotCollectedVariable(int variableId);
        void RemoveNotCollectedVariableGroup(int variableGroupId);
        void SetChangeReason(int variableId, string reason);
        void SetVariableDocumentValue(BinaryDocumentInfo info);
        void UpdateNullValuesWithDefault();
        Dictionary<string, VariableExpression> Expressions { get; }
        int? ProjectId { get; }
    }
}
