/*
 * Feeds a variable panel in preview mode from a single variable group, with no stored data behind
 * it. Project and subject ids are fixed at 1 and the encounter id at -1. Value, document and
 * status lookups return empty lists, null, "", false or Unknown, and most setters do nothing. The
 * group-listing methods return just the wrapped group, and its active variables are numbered for
 * display. Several not-collected and change-reason members throw NotImplementedException, so a
 * panel in preview mode must not reach them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Value;

namespace CymeVik.Web.UI.Variables
{
    public class PreviewVariablePanelItemProvider : IVariablePanelItemProvider, IVariablePanelValueProvider
    {
        private readonly SqlInt32 _projectId;
        private readonly SqlInt32 _subjectId;
        private readonly VariableGroup _variableGroup;

        public PreviewVariablePanelItemProvider(VariableGroup variableGroup)
        {
            _variableGroup = variableGroup;
            // Fixed ids let panel code that needs a project and subject run without real records.
            _projectId = 1;
            _subjectId = 1;
        }

        public void AddNotCollectedVariable(int variableId)
        {
            // Not-collected bookkeeping is not supported in preview; only the read side answers,
            // always false.
            throw new NotImplementedException();
        }

        public void AddNotCollectedVariableGroup(int variableGroupId)
        {
            throw new NotImplementedException();
        }

        public void CalculateVariableGroupDataEntryStatus(HashSet<int> variableGroupIdsToCalculate)
        {
            throw new NotImplementedException();
        }

        public bool DoesVariableNeedChangeReason(int variableId)
        {
            throw new NotImplementedException();
        }

        public void EnsureCheckboxesHaveValue()
        {
        }

        public void FlushDocuments()
        {
        }

        public SqlInt32 EncounterId
        {
            // -1 stands as a plain value here, so an encounter lookup never gets a null SqlInt32.
            get { return -1; }
        }

        public bool IsForProjectVariables
        {
            // Only the Script category counts as project variables; every other category gives
            // false.
            get { return _variableGroup.Category == VariableGroupCategory.Script; }
        }

        public string GetChangeReason(int variableId)
        {
            return "";
        }

        public int? GetDocumentId(int variableId)
        {
            return null;
        }

        public IList<BinaryDocumentInfo> GetDocumentInfoList()
        {
            return new List<BinaryDocumentInfo>(0);
        }

        public IList<int> GetNotCollectedVariableGroupIds()
        {
            throw new NotImplementedException();
        }

        public IList<int> GetNotCollectedVariableIds()
        {
            throw new NotImplementedException();
        }

        public string GetOriginalVariableValue(int variableId, VariableType variableType)
        {
            throw new NotImplementedException();
        }

        public DataCompletionStatus GetVariableGroupDataCompletionStatus(int variableGroupId)
        {
            return DataCompletionStatus.Unknown;
        }

        public int? ProjectId
        {
            get
            {
                // With _projectId set to 1 in the constructor, this returns 1.
                return _projectId.IsNull ? null : ((int?) _projectId.Value);
            }
        }

        public IList GetVariableGroupIds()
        {
            IList vgIds = new ArrayList();
            vgIds.Add(_variableGroup.VariableGroupId);
            return vgIds;
        }

        public IList<IVariableGroupExt> GetVariableGroups()
        {
            IList<IVariableGroupExt> vgs = new List<IVariableGroupExt>();
            vgs.Add(_variableGroup);
            return vgs;
        }

        /// <summary>
        /// The variableGroupId argument is not used; the wrapped group's variables are always
        /// returned.
        /// </summary>
        public List<VariablePanelVariable> GetVariableGroupVariables(int variableGroupId)
        {
            // Capacity is set for all sorted variables, so inactive ones only leave unused slots.
            var variables = new List<VariablePanelVariable>(_variableGroup.SortedVariables.Count);
            int sequence = 0;

            foreach (Variable variable in _variableGroup.SortedVariables)
            {
                if (!variable.IsActive)
                {
                    continue;
                }

                // Each number comes from DataEntryPanelUtils.GetSequenceNumber given the previous
                // one, starting from 0. Skipped inactive variables never reach it and do not
                // affect the numbering.
                sequence = DataEntryPanelUtils.GetSequenceNumber(_variableGroup, variable, sequence);

                variables.Add(new VariablePanelVariable(
                                  sequence,
                                  variable,
                                  _variableGroup));
            }

            return variables;
        }

        public int GetVariableGroupVariablesCount(int variableGroupId)
        {
            // Counts every variable in the group, inactive ones included, so it can be larger than
            // the list GetVariableGroupVariables returns.
            return _variableGroup.Variables.Count;
        }

        public Dictionary<string, VariableExpression> Expressions
        {
        	// A new empty dictionary on each read, so anything added to it is lost.
        	get { return new Dictionary<string, VariableExpression>(); }
        }

        public string GetVariableValue(int variableId, VariableType variableType)
        {
            return null;
        }

        public SqlInt32 SubjectId
        {
            get { return _subjectId; }
        }

        public bool HasDataForVariableGroup(int variableGroupId)
        {
            return false;
        }

        public bool IsVariableGroupNotCollected(int variableGroupId)
        {
            return false;
        }

        public bool IsVariableGroupSigned(int variableGroupId)
        {
            return false;
        }

        public bool IsVariableNotCollected(int variableId)
        {
            return false;
        }

        public void RemoveNotCollectedVariable(int variableId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike its counterpart that adds a not-collected group, removing one is silently
        /// accepted.
        /// </summary>
        public void RemoveNotCollectedVariableGroup(int variableGroupId)
        {
            
        }

        public void SetChangeReason(int variableId, string changeReason)
        {
        }

        public void SetVariableDocumentValue(BinaryDocumentInfo info)
        {
        }

        public void SetVariableValue(int variableId, string variableValue)
        {
        }

        public void UpdateNullValuesWithDefault()
        {
        }
    }
}
