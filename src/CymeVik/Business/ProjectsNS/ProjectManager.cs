/*
 * Gives static access to project data. Most methods hand their arguments straight to ProjectDAO,
 * ProjectSiteDAO, ProjectFacade or ProjectSubjectExpressionDAO. Some methods add steps of their
 * own. SelectListData turns each row's license key into a subject limit. Delete and UpdateData
 * clear the cached project value after writing, and UpdateData also saves the project's documents.
 * The subject expression recreate paths load the stored expression, assign a user and send it back
 * through UpdateProjectSubjectExpression. That method decides whether to do nothing, delete or
 * save.
 */
#region Namespace Directives

using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Documents;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Users;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Business.ProjectsNS
	{
	public static class ProjectManager
		{
		/// <summary>
		/// The expression is loaded with user id -1, then given its last updater's id, so the
		/// resave is attributed to that user. Passing false leaves completion statuses unchanged.
		/// UpdateProjectSubjectExpression writes nothing unless the loaded expression reports a
		/// change.
		/// </summary>
		private static VariableGroupSetExpression RecreateAndGetGroupSetExpression(int customerId, int projectId)
			{
			var expression = SelectProjectSubjectExpression(-1, customerId, projectId);
			expression.UserId = expression.LastUpdateUserId.Value;
			UpdateProjectSubjectExpression(expression, false);
			return expression;
			}

		/// <summary>
		/// Writes text into each row's MaxSubjectsAllowed. When the flag is set, every row gets
		/// "Unlimited". Otherwise each row's own license key is parsed. A license whose
		/// NumberOfSubjects is 250 gives "250", and one with no subject count gives "1".
		/// </summary>
		private static void SetMaxSubjectsAllowed(bool isUnlimited, ProjectDataSet.ProjectDataTable data)
			{
			foreach (var row in data)
				{
				var licenseKey = row.LicenseKey;
				if (isUnlimited)
					{
					row.MaxSubjectsAllowed = "Unlimited";
					}
				else
					{
					var license = CymeVikLicense.CreateFromLicenseKey(licenseKey);
					var n = license.NumberOfSubjects != null ? license.NumberOfSubjects.Value : 1;
					row.MaxSubjectsAllowed = n.ToString();
					}
				}
			}

		public static void Delete(int projectId)
			{
			ProjectDAO.Delete(projectId, false);
			// Runs after the DAO delete so that the cache entry for this id is removed once the
			// row is gone.
			ProjectValueCache.ClearValue(projectId);
			}

		public static List<ProjectEnrollmentSummary> GetProjectEnrollmentSummary(int customerId, int userId)
			{
			return ProjectDAO.GetProjectEnrollmentSummary(customerId, userId);
			}

		public static List<ProjectSiteSummary> GetProjectSiteSummary(int userId, int projectId)
			{
			return ProjectSiteDAO.GetProjectSiteSummary(userId, projectId);
			}

		public static int GetNumberOfSubjects(int projectId, bool enrolledOnly)
			{
			return ProjectDAO.GetNumberOfSubjects(projectId, enrolledOnly, null);
			}

		public static DateTime GetProjectSubjectExpressionChangeDate(int projectId)
			{
			return ProjectDAO.GetProjectSubjectExpressionChangeDate(projectId);
			}

		public static DateTime GetProjectSubjectAndEncounterVariableChangeDate(int projectId)
			{
			return ProjectDAO.GetProjectSubjectAndEncounterVariableChangeDate(projectId);
			}

        	public static string GetProjectSubjectUserDefinedFunctions(int customerId, int projectId)
			{
            	// Rebuilds the subject expression first when the DAO reports it as stale, so the
            	// functions read next come from the current expression.
            	if (ProjectDAO.ProjectSubjectExpressionNeedsToBeRecreated(projectId, null))
                	{
                	RecreateProjectSubjectExpression(customerId, projectId);
                	}

            	return ProjectDAO.ProjectSubjectUserDefinedFunctions(projectId);
			}

		public static CymeVik.Core.Value.ProjectValue GetProjectValue(int projectId)
			{
			return ProjectDAO.GetProjectValue(projectId);
			}

		public static SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable
			GetSubjectVariablesInProject(int projectId)
			{
			return SubjectVariableInProjectDAO.SelectListData(projectId);
			}

		public static void RecreateProjectSubjectExpression(int customerId, int projectId)
			{
			RecreateAndGetGroupSetExpression(customerId, projectId);
			}

		/// <summary>
		/// Takes the same load, assign and resave steps as RecreateAndGetGroupSetExpression. It
		/// returns only the ConsolidatedExpression instead of the whole group set.
		/// </summary>
		public static VariableExpression RecreateProjectSubjectExpressionLegacy(int customerId, int projectId)
			{
			var expression = SelectProjectSubjectExpression(-1, customerId, projectId);
			expression.UserId = expression.LastUpdateUserId.Value;
			UpdateProjectSubjectExpression(expression, false);
			return expression.ConsolidatedExpression;
			}

		public static ProjectDataSet.ProjectDataTable SelectProjectsWithCopyableVariableGroups(int customerId,
			int userId)
			{
			return ProjectDAO.SelectProjectsWithCopyableVariableGroups(customerId, userId);
			}

		public static Project SelectData(int userId, int customerId, int projectId)
			{
			return ProjectFacade.SelectData(userId, customerId, projectId, false);
			}

		public static Project SelectDataForProjectSetup(int userId, int customerId, int projectId)
			{
			// Same facade call as SelectData, except that the final flag is true.
			return ProjectFacade.SelectData(userId, customerId, projectId, true);
			}

		public static ProjectDataSet.ProjectDataTable SelectListData(int userId, int customerId,
			bool isUnlimitedSubjects)
			{
			// The DAO rows are changed in place before they are returned, so callers always see
			// MaxSubjectsAllowed filled in.
			var data = ProjectDAO.SelectListData(userId, customerId);
			SetMaxSubjectsAllowed(isUnlimitedSubjects, data);
			return data;
			}

		public static ProjectSiteDataSet.ProjectSiteDataTable SelectProjectSites(int projectId)
			{
			return ProjectSiteDAO.SelectProjectSites(projectId);
			}

		public static VariableGroupSetExpression SelectProjectSubjectExpression(int userId, int customerId,
			int projectId)
			{
			// The stored rows for the project are wrapped with the given user and customer. The
			// recreate paths pass -1 as the user here.
			var data = ProjectSubjectExpressionDAO.SelectData(projectId);
            return VariableGroupSetExpression.CreateProjectSubjectGroupSetExpression(userId, customerId, projectId, data);
			}

		public static UserRoleProjectSiteDataSet.UserRoleProjectSiteDataTable SelectRoleSitesWithoutUser(int projectId)
			{
			return ProjectDAO.SelectRoleSitesWithoutUser(projectId);
			}

		/// <summary>
		/// Saves the project, then the documents of its project variables, each tied to the saved
		/// project's id; documents marked for deletion are not saved. The cached project value is
		/// cleared so later reads see the new settings.
		/// </summary>
		public static void UpdateData(int userId, Project project, IList<DataEntryDocument> documentList = null)
			{
			ProjectFacade.UpdateData(userId, project);
			if (documentList != null)
				{
				foreach (DataEntryDocument document in documentList)
					{
					// Every document gets the saved project's id, including documents marked for
					// deletion, before the deletion check.
					document.ProjectProjectId = project.ProjectId;
					if (!document.IsDelete)
						{
						ServiceLocator<IDocumentServices>.Instance.SaveLegacy(project.CustomerId, document);
						}
					}
				}
			ProjectValueCache.ClearValue((int)project.ProjectId);
			}

		/// <summary>
		/// Returns the same object untouched when nothing changed. A deleted expression is replaced
		/// by a new empty one. When the expression is neither deleted nor has content, nothing is
		/// written. Callers should keep the returned object, not the one they passed in.
		/// </summary>
		public static VariableGroupSetExpression UpdateProjectSubjectExpression(VariableGroupSetExpression expression,
			bool setAllCompletionStatusesToUnknown)
			{
			if (!expression.HasExpressionChanged)
				{
				return expression;
				}
			// The alias table is reset before any branch runs, so the delete path also starts from
			// a reset table.
			expression.ResetExpressionAliasTable();

			// Dependent group ids are gathered only when statuses are to be reset. Otherwise null
			// goes to the DAO.
			var groupIdList = setAllCompletionStatusesToUnknown
				? expression.GetAllDependentVariableGroupIds().ToList()
				: null;

			if (expression.IsDelete)
				{
				ProjectSubjectExpressionDAO.Delete(expression.ProjectId, setAllCompletionStatusesToUnknown, groupIdList);
				return VariableGroupSetExpression.CreateProjectSubjectGroupSetExpression(expression.UserId,
					expression.CustomerId,
					expression.ProjectId);
				}

			if (expression.HasExpression)
				{
				// Alias substitutions are checked before the write, so an invalid substitution
				// throws and nothing is saved.
				expression.ThrowExceptionIfHasInvalidAliasSubstitutions();
				ProjectSubjectExpressionDAO.UpdateData(expression.ProjectId, expression.DataSet,
					setAllCompletionStatusesToUnknown, groupIdList);
				}
			return expression;
			}
		}
	}
