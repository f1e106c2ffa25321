using System.Collections;
using System.Data;
using System.Data.SqlTypes;

using CymeVik.Business.Intervals;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Projects;
using CymeVik.Business.Sites;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

using CymeVik.Business.Customers;

namespace CymeVik.Business.Subjects
{
	/// <summary>
	/// Manager class for data related to DataCollectionUserInterface.
	/// </summary>
	public sealed class SubjectDataEntryManager
	{
		private SubjectDataEntryManager() {}

		/// <summary>
		/// Method that gets called by the fixture. This is wrapper method that returns all the values that the fixture  need.
		/// </summary>
		public static AuditLogDataSet SelectAuditInfo(int subjectId, SqlInt32 projectId, SqlInt32 encounterId, int variableId, bool isForDoubleDataEntry)
		{
			return SubjectVariableDAO.SelectAuditInfo(subjectId, projectId, encounterId, variableId, isForDoubleDataEntry);
		}

		/// <summary>
		/// Method that gets called by the SubjectVariableDataSet designer. This is wrapper method that returns
		/// all the values that the designer needs.
		/// </summary>
		public static VariableDataEntryDataSet SelectSubjectVariableDefinitions(int customerId, SqlInt32 projectId)
		{
			return SubjectVariableDAO.SelectListData(customerId, projectId, SqlInt32.Null, SqlInt32.Null);
		}

		/// <summary>
		/// Method that gets called by the ProjectSubjectVariableDataSet designer. This is wrapper method that returns
		/// all the values that the designer needs.
		/// </summary>
		public static VariableDataEntryDataSet SelectProjectSubjectVariableDefinitions(int projectId)
		{
			return ProjectSubjectVariableDAO.SelectListData(projectId, SqlInt32.Null, SqlInt32.Null);
		}

		/// <summary>
		/// Method that gets called by the Datasource when the controls are being populated.
		/// </summary>
		public static VariableDataEntryDataSet SelectSubjectDataForSubjectDataEntry(int customerId, int projectId, int subjectId, int variableGroupId)
		{
			return SubjectVariableDAO.SelectListData(customerId, projectId, subjectId, variableGroupId);
		}

		/// <summary>
		/// Method that gets called by the Datasource when the controls are being populated.
		/// </summary>
		public static VariableDataEntryDataSet SelectProjectSubjectDataForSubjectDataEntry(int projectId, int subjectId, int variableGroupId)
		{
			return ProjectSubjectVariableDAO.SelectListData(projectId, subjectId, variableGroupId);
		}


		/// <summary>
		/// This is the interface method to get all the data values for a project from the data tier.
		/// </summary>
		/// <param name="fromDueDate">Scheduled date of the earliest interval that need to be retrieved</param>
		/// <param name="toDueDate">Scheduled date of the latest interval that need to be retrieved</param>
		public static SubjectHolder SelectData(int customerId, int projectId, int subjectId, SqlDateTime fromDueDate, SqlDateTime toDueDate)
		{
			SubjectHolder holder = SubjectFacade.SelectDataEntryData(customerId, projectId, subjectId, fromDueDate, toDueDate);

			// Any stale universal or project expressions are rebuilt before the holder is
			// returned. That way, callers always receive usable expressions.
			RecreateSubjectExpressionIfNeeded(customerId, holder);
			RecreateProjectSubjectExpressionIfNeeded(customerId, projectId, holder);
			EncounterManager.EnhanceEncounterData(holder.SubjectListDataSet);
			EnhanceAdverseEventData(holder.SubjectListDataSet);
			return holder;
		}


		/// <summary>
		/// This is the interface method to get an empty DataSet.
		/// </summary>
		public static SubjectHolder CreateEmptySubjectHolder()
		{
			SubjectHolder holder = new SubjectHolder(new VariableDataEntryDataSet());
			holder.SubjectListDataSet = new SubjectDataEntryListDataSet();
			holder.SubjectVariableDataSet = new VariableDataEntryDataSet();
			return holder;
		}


		private static void EnhanceAdverseEventData(SubjectDataEntryListDataSet dataSet)
		{
			// AcceptChanges is called after filling IsResolvedName so that this display-only
			// column does not make the row count as modified when saving.
			for (int ctr = 0; ctr < dataSet.AdverseEvent.Count; ctr++)
			{
				SubjectDataEntryListDataSet.AdverseEventRow row = dataSet.AdverseEvent[ctr];

				if (!row.IsIsResolvedNull())
				{
					row.IsResolvedName = ListManager.Instance.SelectBooleanListName(row.IsResolved);
					row.AcceptChanges();
				}
			}
		}

		public static DataCollectionSummary SelectDataCollectionSummary(int customerId, int projectId, int subjectId, EnrollmentStatus enrollmentStatus)
		{
			IntervalEncounterCollection intervalEncountersInOrder = IntervalManager.SelectAllIntervalEncounters(customerId, projectId, subjectId, enrollmentStatus);
			VariableGroupStatusDataSet variableGroupStatusDataSet = SelectAllVariableGroupsStatus(projectId, subjectId);
			return new DataCollectionSummary(intervalEncountersInOrder, variableGroupStatusDataSet);
		}


		/// <summary>
		/// Method that gets the status of all variable groups for the given subject.
		/// </summary>
		/// <param name="projectId">Project id to which the subject id belongs to</param>
		/// <param name="subjectId">Subject id for which the variable group status need to be found</param>
		/// <returns>A list of all variable groups and its status</returns>
		public static VariableGroupStatusDataSet SelectAllVariableGroupsStatus(int projectId, int subjectId)
		{
			return SubjectFacade.SelectAllVariableGroupsStatus(projectId, subjectId);
		}


		/// <summary>
		/// Method to SignProjectSubjectVariableGroup .
		/// </summary>
		public static bool SignProjectSubjectVariableGroup(int projectId, int subjectId, int variableGroupId, int userId, bool unSign, string changeReason)
		{
			return ProjectSubjectVariableGroupDAO.SignProjectSubjectVariableGroup(projectId, subjectId, variableGroupId, userId, unSign, changeReason);
		}


		/// <summary>
		/// Method that gets called to update the SubjectVariables when a SubjectVariable value is changed on
		/// the UI. it updates 3 tables SubjectVariableEnberData, SubjectVariableGroup, and Subject.
		/// </summary>
		/// <param name="userId">User id of the performing the update</param>
		/// <param name="subjectId">Subject id</param>
		/// <param name="variableGroupsToIgnore">List of variable groups that should not be counted toward the subject completion status</param>
		/// <param name="dataSet">Variable DataSet to update</param>
		public static void UpdateSubjectVariableData(int userId, int subjectId, IList variableGroupsToIgnore, VariableDataEntryDataSet dataSet)
		{
			string modifiedVariableValues = SubjectUtils.GetModifiedVariableValues(dataSet);
			SubjectFacade.UpdateSubjectVariableData(userId, subjectId, variableGroupsToIgnore, modifiedVariableValues, dataSet);
		}


		/// <summary>
		/// Method that gets called to update the ProjectSubjectVariables when a ProjectSubjectVariable value is changed on
		/// the UI. it updates 3 tables ProjectSubjectVariableEnberData, ProjectSubjectVariableGroup, and ProjectSubject.
		/// </summary>
		/// <param name="userId">User id of the performing the update</param>
		/// <param name="projectId">The project Id</param>
		/// <param name="subjectId">The Subject Id</param>
		/// <param name="areSubjectsScreened">True if screening occurs</param>
		/// <param name="variableGroupsToIgnore">List of variable groups that should not be counted toward the subject completion status</param>
		/// <param name="dataSet">Variable DataSet to update</param>
		public static DataCompletionStatus UpdateProjectSubjectVariableData(int userId, int projectId, int subjectId, bool areSubjectsScreened, IList variableGroupsToIgnore, VariableDataEntryDataSet dataSet)
		{
			// The modified-value string is built only when subjects are screened. Otherwise an
			// empty string is passed down.
			string modifiedVariableValues = string.Empty;
			if (areSubjectsScreened)
			{
				modifiedVariableValues = SubjectUtils.GetModifiedVariableValues(dataSet);
			}
			return SubjectFacade.UpdateProjectSubjectVariableData(userId, projectId, subjectId, variableGroupsToIgnore, modifiedVariableValues, dataSet);
		}


		private static void RecreateSubjectExpressionIfNeeded(int customerId, SubjectHolder holder)
		{
			// Only the first expression row's NeedToRecreate flag is checked. It decides for the
			// whole set.
			if (holder.SubjectVariableDataSet.VariableGroupSetExpression.Count > 0 && holder.SubjectVariableDataSet.VariableGroupSetExpression[0].NeedToRecreate)
			{
				VariableExpression customerExpression = CustomerManager.RecreateUniversalExpression(customerId);
				DataEntryEntity.PopulateVariableGroupSetExpressionFromVariableExpression(customerExpression, holder.SubjectVariableDataSet);
			}
		}


		private static void RecreateProjectSubjectExpressionIfNeeded(int customerId, int projectId, SubjectHolder holder)
		{
			if (holder.ProjectSubjectVariableDataSet.VariableGroupSetExpression.Count > 0 && holder.ProjectSubjectVariableDataSet.VariableGroupSetExpression[0].NeedToRecreate)
			{
				VariableExpression customerExpression = ProjectManager.RecreateProjectSubjectExpression(customerId, projectId);
				DataEntryEntity.PopulateVariableGroupSetExpressionFromVariableExpression(customerExpression, holder.ProjectSubjectVariableDataSet);
			}
		}
	}
}
