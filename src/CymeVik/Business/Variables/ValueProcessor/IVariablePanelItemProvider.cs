using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables.ValueProcessor
{
    /// <summary>
    /// Provides access to a set of values provided by data entry page panel item.
    /// </summary>
    public interface IVariablePanelItemProvider : IVariablePanelValueProvider
    {
        /// <summary>
        /// Gets a collection of <see cref="VariableExpression"/>s which are needed to recalculate the original variable group panel items.
        /// </summary>
        Dictionary<string, VariableExpression> Expressions { get; }

        /// <summary>
        /// Gets the project id where data is being entered.
        /// </summary>
        int? ProjectId { get; }

        /// <summary>
        /// Sets a variable to NC (Not Collected).
        /// </summary>
        void AddNotCollectedVariable(int variableId);

        /// <summary>
        /// Sets a variable group to NC (Not Collected).
        /// </summary>
        void AddNotCollectedVariableGroup(int variableGroupId);

        /// <summary>
        /// Recalculates while calculating each variable group's status.
        /// </summary>
        void CalculateVariableGroupDataEntryStatus(HashSet<int> variableGroupIdsToCalculate);

        /// <summary>
        /// Determines whether [does variable need change reason] [the specified variable id].
        /// </summary>
        bool DoesVariableNeedChangeReason(int variableId);

        /// <summary>
        /// Ensures that any unchecked checkboxes have a value.
        /// </summary>
        void EnsureCheckboxesHaveValue();

        /// <summary>
        /// Writes pending document changes.
        /// </summary>
        void FlushDocuments();

        /// <summary>
        /// Returns the change reason recorded for the variable.
        /// </summary>
        string GetChangeReason(int variableId);

        /// <summary>
        /// Null when the variable has no document.
        /// </summary>
        int? GetDocumentId(int variableId);

        /// <summary>
        /// Documents tied to the panel's variables.
        /// </summary>
        IList<DataEntryDocument> GetDocumentInfoList();

        /// <summary>
        /// Ids of groups marked Not Collected.
        /// </summary>
        IList<int> GetNotCollectedVariableGroupIds();

        /// <summary>
        /// Ids of variables marked Not Collected.
        /// </summary>
        IList<int> GetNotCollectedVariableIds();

        /// <summary>
        /// Returns the original value, which is NOT necessarily what is in the database.
        /// </summary>
        string GetOriginalVariableValue(int variableId, VariableType variableType);

        /// <summary>
        /// Completion status of one group from the current values.
        /// </summary>
        DataCompletionStatus GetVariableGroupDataCompletionStatus(int variableGroupId);

        /// <summary>
        /// Gets list of variable groups which were originally included in the data entry form.
        /// </summary>
        IList<IVariableGroupExt> GetVariableGroups();

        /// <summary>
        /// Gets the variable group variables.
        /// </summary>
        List<VariablePanelVariable> GetVariableGroupVariables(IVariableGroupExt variableGroup);

        /// <summary>
        /// Determines whether [has data for variable group] [the specified variable group id].
        /// </summary>
        bool HasDataForVariableGroup(int variableGroupId);

        /// <summary>
        /// Determines whether [is variable group not collected] [the specified variable group id].
        /// </summary>
        bool IsVariableGroupNotCollected(int variableGroupId);

        /// <summary>
        /// Determines whether [is variable group signed] [the specified variable group id].
        /// </summary>
        bool IsVariableGroupSigned(int variableGroupId);

        /// <summary>
        /// Determines whether [is variable not collected] [the specified variable id].
        /// </summary>
        bool IsVariableNotCollected(int variableId);

        /// <summary>
        /// Unsets all NC values for variables and groups.
        /// </summary>
        void RemoveAllNotCollected();

        /// <summary>
        /// Unsets a variable from NC (Not Collected).
        /// </summary>
        void RemoveNotCollectedVariable(int variableId);

        /// <summary>
        /// Unsets a variable group from NC (Not Collected).
        /// </summary>
        void RemoveNotCollectedVariableGroup(int variableGroupId);

        /// <summary>
        /// Records why the variable's value changed.
        /// </summary>
        void SetChangeReason(int variableId, string reason);

        /// <summary>
        /// Stores the document as the variable's value.
        /// </summary>
        void SetVariableDocumentValue(DataEntryDocument document);

        /// <summary>
        /// Puts default values in place of null values.
        /// </summary>
        void UpdateNullValuesWithDefault();
    }
}
