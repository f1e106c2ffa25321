/*
 * Loads and saves subjects together with their linked user, project-subject and variable data.
 * SelectData reads the subject, an optional user and project-subject rows inside an inner context,
 * then builds the Subject without further database access. The update paths share SubjectUpdate,
 * which can generate a unique reference id from the customer's template and sequence, saves the
 * subject, then saves any linked user. UpdateSubjectVariableData writes variable groups,
 * completion status and documents in one transaction, and afterwards maps the new document ids
 * back onto the data set.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Customers;
using CymeVik.Business.Documents;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Core.Caches;

namespace CymeVik.Data.Facade
{
// ReSharper disable MemberCanBePrivate.Global
	public static class SubjectFacade
	{
		public static Subject SelectData(int userId, int subjectId, IList<UserRoleAssignment> usersProjectRoles, bool includeUserInfo, bool includeDeletedSubjects, SqlContext context)
		{
			// Ids that are not for persisted entities return null without touching the database.
			if (!EntityIdManager.IsIdForPersistedEntity(subjectId)) {
				return null;
			}

			SubjectDataSet subjectDataset;
			UserSetupDataSet userDataSet = new UserSetupDataSet();
			ProjectSubjectDataSet projectSubjectDataSet = null;

			// The inner context is disposed in the finally, so it is released on the early null
			// return as well.
			SqlContext innerContext = new SqlContext(context, false);
			try {
				subjectDataset = SubjectDAO.SelectData(innerContext, subjectId, includeDeletedSubjects);
				SubjectDataSet.SubjectDataTable subject = subjectDataset.Subject;
				// No subject row, for example a deleted subject when includeDeletedSubjects is
				// false, returns null.
				if (subject.Count == 0) {
					return null;
				}

				// User data is loaded only when requested and the subject has a UserId; otherwise
				// userDataSet stays empty.
				if (includeUserInfo && !subject[0].IsUserIdNull()) {
					UserDAO.SelectData(innerContext, userDataSet, subject[0].UserId);
				}

				// Only the first role assignment's ProjectId is used. With null or empty roles,
				// projectSubjectDataSet stays null.
				if (usersProjectRoles != null && usersProjectRoles.Count > 0) {
					//Proj roles to see if they have the ability to see the subject, otherwise, the data will just be null...
					projectSubjectDataSet = ProjectSubjectDAO.SelectData(innerContext, usersProjectRoles[0].ProjectId.Value, subjectId, true);
				}
			} finally {
				innerContext.Dispose();
			}

			//DO NOT SQL HERE!!!
			return new Subject(userId, subjectDataset, userDataSet, usersProjectRoles, projectSubjectDataSet);
		}

		public static void UpdateData(Subject subject)
		{
			bool autoGenerateReferenceId = String.IsNullOrEmpty(subject.ReferenceId) &&
				CustomerCache.GetValue(subject.CustomerId).CanAutoGenerateReferenceId;

			using (SqlContext context = new SqlContext(true))
			{

				try
				{
					SubjectUpdate(context, subject, true, autoGenerateReferenceId);
				}
				catch (Exception e)
				{
					context.HandleException(e);
				}
			}
		}


		public static void SubjectUpdate(SqlContext context, Subject subject, bool hasNameInformation, bool autoGenerateReferenceId)
		{
			//Need to generate a new ReferenceId...
			if (autoGenerateReferenceId)
			{
				// The new reference id comes from CreateUniqueReferenceId, which uses the
				// customer's template and prefix list.
				CustomerValue customerValue = CustomerCache.GetValue(subject.CustomerId);
				string referenceIdTemplate = customerValue.ReferenceIdTemplate;
				String referenceId = CreateUniqueReferenceId(context, subject.CustomerId, referenceIdTemplate, customerValue.TemplatePrefixList);
				subject.ReferenceId = referenceId;
			}
			// The subject is written before the user, and the user then takes the subject's
			// SubjectId.
			SubjectDAO.UpdateData(context, subject.DataSet, hasNameInformation);
			User user = subject.User;
			if (user != null)
			{
				// A username is made from a short GUID, checked for uniqueness by UserDAO, only
				// when a reference id was generated and the user has none.
				if (autoGenerateReferenceId && String.IsNullOrEmpty(user.Username)) {
					user.Username = UserDAO.EnsureUsernameIsUnique(context, GuidUtils.ShortGuid());
				}
				user.SubjectId = subject.SubjectId;
				var userDataSet = user.DataSet;
				UserDAO.UpdateData(context, userDataSet);
			}
		}

		public static void UpdateSubjectWithUserAndAddToProject(SqlContext context, Subject subject, int siteId, ProjectValue projectValue)
		{
			// Unlike UpdateData, this generates a reference id whenever it is empty, without
			// consulting the customer's CanAutoGenerateReferenceId.
			bool autoGenerateReferenceId = String.IsNullOrEmpty(subject.ReferenceId);

			//NAME & USER will ALWAYS be inserted, even if only using Reference No!!!
			SubjectUpdate(context, subject, true, autoGenerateReferenceId);

			// The enrollment is built after SubjectUpdate, so it uses the subject's id as it
			// stands after the subject is written.
			SetEnrollmentOnSubject(subject, siteId, projectValue);
			var projectSubjectRow = subject.Enrollment.ProjectSubject.DataSetRow;
			ProjectSubjectFacade.UpdateData(context, projectSubjectRow, projectValue);
		}

		/// <summary>
		/// Update project subject data completion status and subject variable data.  Note:  the dataset may have multiple templates (i.e. project subject and subject)
		/// so we can't always pass the variable group data set without breaking the update
		/// </summary>
		public static DataCompletionStatus UpdateSubjectVariableData(int userId, int projectId, int subjectId, IList<int> variableGroupsToIgnore, IList<int> modifiedSubjectVariables, IList<int> modifiedProjectSubjectVariables, VariableDataEntryDataSet dataSet,
			IList<DataEntryDocument> documentList, bool isForDoubleEntry)
		{
			// Status rows are marked modified before the transaction, so the variable-group DAO
			// sees them as changes.
			VariableDataEntryDataSetUtils.SetStatusRowsAsModifiedIfVariableGroupDataChanged(dataSet, variableGroupsToIgnore);

			Dictionary<int, int> mapDocumentIdToVariableId = new Dictionary<int, int>();

			// The outer finally disposes the context. The inner catch hands the exception to
			// HandleException and then rethrows, so callers still see the failure.
			SqlContext context = new SqlContext(true);
			try
			{
				DataCompletionStatus dataCompletionStatus;
				try
				{
					ProjectSubjectVariableGroupDAO.UpdateData(context, dataSet);
					ProjectSubjectVariableGroupHiddenVariableDAO.UpdateData(context, dataSet);
					// Completion status is computed after the variable-group and hidden-variable
					// updates and before the subject-variable update.
					dataCompletionStatus = CymeVik.Business.Data.Dao.Subjects.ProjectSubjectDAO.UpdateDataCompletionStatus(projectId, subjectId, context);
					SubjectVariableDAO.UpdateData(context, userId, projectId, subjectId, dataSet, variableGroupsToIgnore, modifiedSubjectVariables, modifiedProjectSubjectVariables, isForDoubleEntry);

					if (documentList != null && documentList.Count > 0)
					{
						//Handle documents...
						foreach (DataEntryDocument document in documentList)
						{
							bool isInsert = document.IsInsert;
							// Deleted documents are not saved. An inserted document is still added
							// to the map whether or not it is deleted.
							if (!document.IsDelete)
							{
								ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
								ServiceLocator<IDocumentServices>.Instance.SaveLegacy(projectValue.CustomerId, document, context);
							}
							if (isInsert)
							{
								// The map key is the variable id and the value is the document id.
								// Two inserted documents for the same variable make Add throw, and
								// that exception is handled and rethrown.
								mapDocumentIdToVariableId.Add(document.VariableId.Value, document.DocumentId.Value);
							}
						}
					}
				}
				catch (Exception e)
				{
					context.HandleException(e);
					throw;
				}

				// Runs only after every write succeeded, because any failure rethrows before
				// reaching here.
				VariableDataEntryDataSetUtils.SetNewDocumentIdsOnVariableValues(dataSet, mapDocumentIdToVariableId);
				return dataCompletionStatus;
			}
			finally
			{
				context.Dispose();
			}
		}

		/// <summary>
		/// Each pass takes the customer's next sequence and builds an id from the template. It
		/// retries until the DAO reports that the id is unused. For example, if sequence 5 yields
		/// an existing id, sequence 6 is tried next.
		/// </summary>
		internal static String CreateUniqueReferenceId(SqlContext context, int customerId, String referenceIdTemplate, string templatePrefixList)
		{
			String referenceId;
			bool referenceExist;
			do
			{
				int sequence = CustomerDAO.GetNextSubjectSequence(context, customerId);
				referenceId = IdGenerationUtils.CreateSubjectId(referenceIdTemplate, sequence, templatePrefixList);
				referenceExist = SubjectDAO.DoesReferenceIdExist(context, customerId, referenceId);
			} while (referenceExist);
			return referenceId;
		}

		private static void SetEnrollmentOnSubject(Subject subject, int siteId, ProjectValue projectValue)
		{
			int customerId = projectValue.CustomerId;
			int projectId = projectValue.ProjectId;
			// Builds a single SubjectManagement role scoped to this customer, project and site.
			// The Enrollment is then created with 1 as its user id.
			List<UserRoleAssignment> roleAssignmentList = new List<UserRoleAssignment>{ new UserRoleAssignment(UserRole.SubjectManagement, customerId, null, projectId, null, siteId, "", "", null, null, null)};
			subject.Enrollment = new Enrollment(1, subject.SubjectId, roleAssignmentList, projectValue);
			subject.Enrollment.ProjectSubject.SetSiteId(siteId, null);
			// Projects that screen subjects get a screened enrollment instead of an enrolled one.
			if (projectValue.AreSubjectsScreened) {
				subject.Enrollment.Screen();
			} else {
				subject.Enrollment.Enroll();
			}
		}
	}
}
