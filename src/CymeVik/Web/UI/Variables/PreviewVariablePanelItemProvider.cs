/*
 * Serves as both the item provider and the value provider when a single variable group is
 * previewed with no stored data behind it. It reports fixed project and subject ids of 1, an
 * encounter id of -1, and only the group passed to the constructor. Reads return empty or default
 * answers and most writes do nothing. Several members throw NotImplementedException, among them
 * the not-collected tracking, change-reason checks, original values and status calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Business.Documents;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;


namespace CymeVik.Web.UI.Variables
{
	public class PreviewVariablePanelItemProvider : IVariablePanelItemProvider, IVariablePanelValueProvider
	{
		private readonly int _projectId;
		private readonly int _subjectId;
		private readonly VariableGroup _variableGroup;

		public int EncounterId
		{
			get { return -1; }
		}

		/// <summary>
		/// A new empty dictionary is created on each read, so entries that callers add to it are
		/// not kept.
		/// </summary>
		public Dictionary<string, VariableExpression> Expressions
		{
			get { return new Dictionary<string, VariableExpression>(); }
		}

		/// <summary>
		/// The int fields convert implicitly to int?, so these never return null.
		/// </summary>
		public int? ProjectId
		{
			get { return _projectId; }
		}

		public int? SubjectId
		{
			get { return _subjectId; }
		}

		/// <summary>
		/// The project and subject ids are fixed to 1 for every preview.
		/// </summary>
		public PreviewVariablePanelItemProvider(VariableGroup variableGroup)
		{
			_variableGroup = variableGroup;

			_projectId = 1;
			_subjectId = 1;
		}

		public void AddNotCollectedVariable(int variableId)
		{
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

		public void DeleteQuery(int queryId)
		{
			throw new NotImplementedException();
		}

		public bool DoesVariableNeedChangeReason(int variableId)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Unlike the members that throw, these operations do nothing, so calls to them change no
		/// state.
		/// </summary>
		public void EnsureCheckboxesHaveValue()
		{
		}

		public void FlushDocuments()
		{
		}

		public string GetChangeReason(int variableId)
		{
			return "";
		}

		public int? GetDocumentId(int variableId)
		{
			return null;
		}

		public IList<DataEntryDocument> GetDocumentInfoList()
		{
			return new DataEntryDocument[] { };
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
			return DataCompletionStatus.NotSet;
		}

		public IList GetVariableGroupIds()
		{
			ArrayList results = new ArrayList();

			results.Add(_variableGroup.VariableGroupId);

			return results;
		}

		public IList<IVariableGroupExt> GetVariableGroups()
		{
			List<IVariableGroupExt> results = new List<IVariableGroupExt>();

			results.Add(_variableGroup);

			return results;
		}

		/// <summary>
		/// Ignores its argument and always lists the constructor's group. Only active variables are
		/// included, each numbered by VariablePanelUtils.GetSequenceNumber, which receives the
		/// previous number starting from 0.
		/// </summary>
		public List<VariablePanelVariable> GetVariableGroupVariables(IVariableGroupExt variableGroup)
		{
			List<VariablePanelVariable> results = new List<VariablePanelVariable>(_variableGroup.SortedVariables.Count);

			int sequenceNumber = 0;

			foreach (var variable in _variableGroup.SortedVariables)
			{
				if (variable.IsActive)
				{
					sequenceNumber = VariablePanelUtils.GetSequenceNumber(_variableGroup, variable, sequenceNumber);

					results.Add(new VariablePanelVariable(sequenceNumber, variable, _variableGroup));
				}
			}

			return results;
		}

		/// <summary>
		/// Ignores the id and counts every entry in Variables, without the IsActive filter applied
		/// above.
		/// </summary>
		public int GetVariableGroupVariablesCount(int variableGroupId)
		{
			return _variableGroup.Variables.Count;
		}

		/// <summary>
		/// Returns null for every variable, whereas the system provider returns empty strings.
		/// </summary>
		public string GetVariableValue(int variableId, VariableType variableType)
		{
			return null;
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

		public void RemoveAllNotCollected()
		{
			throw new NotImplementedException();
		}

		public void RemoveNotCollectedVariable(int variableId)
		{
			throw new NotImplementedException();
		}

		public void RemoveNotCollectedVariableGroup(int variableGroupId)
		{
		}

		public void SetChangeReason(int variableId, string changeReason)
		{
		}

		public void SetVariableDocumentValue(DataEntryDocument document)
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
