/*
 * Offers static entry points for variable lookups, most of which pass their arguments straight to
 * VariableDAO or VariableFacade and return the result unchanged. SelectCurrentWithChildData routes
 * by id, HasSpecialVariableBeenSet turns a code lookup into a flag, and
 * ResetOriginalVariableIdentity rewrites identity columns in an in-memory data set. The two column
 * getters give callers the value and memo columns of a VariableDataEntryDataSet.
 */
using System.Collections.Generic;
using System.Data;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
	public static class VariableManager
	{
		public static List<IVariable> GetAllVariablesInProject(int customerId, int projectId, bool forProjectSetup,
			bool isActiveOnly
			, bool isExportableOnly)
		{
			return
				VariableDAO.GetAllVariablesInProject(customerId, projectId, forProjectSetup, isActiveOnly, isExportableOnly);
		}

		public static Variable SelectCurrentWithChildData(int userId, int variableId)
		{
			// Ids not belonging to persisted entities return null before any lookup; system
			// variable ids go to SystemVariableManager and all others load their current revision
			// through VariableFacade.
			if (!EntityIdManager.IsIdForPersistedEntity(variableId)) return null;
			return SystemVariableEnum.IsSystemVariable(variableId)
				? SystemVariableManager.GetVariable(variableId)
				: VariableFacade.SelectCurrentRevision(userId, variableId);
		}

		public static Variable SelectSpecificRevisionWithChildData(int userId, Identity variableIdentity)
		{
			return VariableFacade.SelectSpecificRevision(userId, variableIdentity);
		}

		public static Variable SelectCurrentVariableByDataExportName(int userId, int customerId, int? projectId,
			string dataExportName, bool includeSubject, bool includeProjectSubject, bool includeInterval)
		{
			return VariableFacade.SelectCurrentByExportName(userId, customerId, projectId, dataExportName, includeSubject,
				includeProjectSubject, includeInterval);
		}

		public static VariableDataSet SelectCurrentByExportName(int customerId, int? projectId,
			string dataExportName, bool includeSubject, bool includeProjectSubject, bool includeInterval)
		{
			return VariableDAO.SelectCurrentByExportName(customerId, projectId, dataExportName, includeSubject,
				includeProjectSubject, includeInterval);
		}

		public static DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable
			GetPickListElementsAndMissingValuesForDataSet(int dataSetId)
		{
			return VariableDAO.GetPickListElementsAndMissingValuesForDataSet(dataSetId);
		}

		public static IDictionary<double, int> GetVariablePickListDistribution(int userId, int projectId
			, bool includeEnrolledSubjectsOnly, int variableId, int? filterId, int? outputIntervalGroupId)
		{
			return VariableDAO.GetVariablePickListDistribution(userId, projectId, includeEnrolledSubjectsOnly, variableId
				, filterId
				, outputIntervalGroupId);
		}

		public static IList<UsingEntityWithParent> GetWhereUsed(int? projectId, int variableIdentity)
		{
			return VariableDAO.GetWhereUsed(projectId, variableIdentity);
		}

		public static bool HasSpecialVariableBeenSet(int customerId, int? projectId, SpecialVariableType specialVariableType)
		{
			// True whenever the DAO returns any non-null code, including an empty string.
			return (VariableDAO.GetSpecialVariableCode(
				customerId, projectId, specialVariableType) != null);
		}

		public static string GetVariablesCurrentDataExportName(int variableId)
		{
			return VariableDAO.GetVariablesCurrentDataExportName(variableId);
		}

		public static IDictionary<int, string> SelectIntervalExternalDependentVariableValues(int? encounterId,
			int intervalId,
			int projectId, int subjectId)
		{
			return VariableDAO.SelectIntervalExternalDependentVariableValues(encounterId, intervalId, projectId,
				subjectId);
		}

		internal static void ResetOriginalVariableIdentity(VariableDataSet dataSet)
		{
			// Copies each row's VariableIdentity into OriginalVariableIdentity.
			foreach (VariableDataSet.VariableRow row in dataSet.Variable)
			{
				DataRowState origState = row.RowState;
				row.OriginalVariableIdentity = row.VariableIdentity;
				// Rows that were Unchanged are accepted again so this copy does not leave them
				// Modified; Added and Modified rows keep their pending state and still save.
				if (origState == DataRowState.Unchanged)
				{
					row.AcceptChanges();
				}
			}
		}

		/// <summary>
		/// Returns the column object itself, so callers can read or write that field on any
		/// VariableValue row of the given data set.
		/// </summary>
		public static DataColumn GetVariableValueColumn(VariableDataEntryDataSet dataSet)
		{
			return dataSet.VariableValue.VariableValueColumn;
		}

		public static DataColumn GetVariableValueMemoColumn(VariableDataEntryDataSet dataSet)
		{
			return dataSet.VariableValue.MemoColumn;
		}
	}
}
