/*
 * Static entry point for project data, mostly passing calls straight to ProjectDAO, ProjectFacade
 * and the expression DAOs. It adds two pieces of logic: list data gets a per-row
 * MaxSubjectsAllowed text from the caller's unlimited flag or each row's license key, and the
 * project subject expression is validated and written or deleted, optionally resetting completion
 * statuses of dependent variable groups. RecreateProjectSubjectExpression reloads the stored
 * expression, re-saves it and returns its consolidated form.
 */
using System.Data;
using System.Data.SqlTypes;
using System.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.License;

namespace CymeVik.Business.Projects
{
	public sealed class ProjectManager
	{
		public static void Delete(int projectId)
		{
			ProjectDAO.Delete(projectId);
		}

		public static int GetNumberOfSubjects(int projectId)
		{
			return(ProjectDAO.GetNumberOfSubjects(projectId));
		}

		public static IDictionary GetProjectsForUser(int customerId, int userId, UserType userType, SqlInt32 subjectId)
		{
			return(ProjectDAO.GetProjectsForUser(customerId, userId, userType, subjectId));
		}

		public static ProjectValue GetProjectValueForUser(int customerId, int userId, int projectId)
		{
			return(ProjectDAO.GetProjectValueForUser(customerId, userId, projectId));
		}

		public static ProjectDataSet SelectCustomerData(int customerId)
		{
			return(ProjectDAO.SelectCustomerData(customerId));
		}

		public static Project SelectData(int userId, int customerId, int projectId, bool includeVariableGroups)
		{
			return(ProjectFacade.SelectData(userId, customerId, projectId, includeVariableGroups));
		}

		public static ProjectDataSet SelectListData(int userId, bool isUnlimitedSubjects)
		{
			ProjectDataSet projectDataSet = ProjectDAO.SelectListData(userId);

			// MaxSubjectsAllowed is filled in here, after the DAO load, for every Project row.
			SetMaxSubjectsAllowed(isUnlimitedSubjects, projectDataSet);

			return(projectDataSet);
		}

		public static VariableDataEntryDataSet SelectListDataForNewProject(int customerId)
		{
			return(ProjectVariableDAO.SelectListDataForNewProject(customerId));
		}

		public static ProjectSiteDataSet SelectProjectSites(int projectId)
		{
			return(ProjectFacade.SelectProjectSites(projectId));
		}

		public static VariableGroupSetExpression SelectProjectSubjectExpression(int userId, int customerId, int projectId)
		{
			VariableGroupSetExpressionDataSet dataSet = ProjectSubjectExpressionDAO.SelectData(projectId);

			// Null when no expression is stored for the project.
			if (dataSet == null) return(null);

			return(VariableGroupSetExpression.CreateProjectSubjectGroupSetExpression(userId, customerId, projectId, dataSet));
		}

		public static VariableExpression RecreateProjectSubjectExpression(int customerId, int projectId)
		{
			// we're deliberately setting the user ID for audit purposes to the value from the
			// last user to update the project subject expression: this is important, like in
			// UpdateProjectSubjectExpression() for setAllCompletionStatusesToUnknown to work:
			// setting the user ID to -1 would attribute this evaluation to the bot
			VariableGroupSetExpression expression = SelectProjectSubjectExpression(-1, customerId, projectId);
			// A null expression from the select above, or a null LastUpdateUserId, throws here.
			expression.UserId = expression.LastUpdateUserId.Value;
			// Saving with false leaves completion statuses as they are; the consolidated
			// expression is read from the same object after the save.
			UpdateProjectSubjectExpression(expression, false);

			VariableExpression consolidatedExpression = expression.ConsolidatedExpression;

			return(consolidatedExpression);
		}

		public static void UpdateData(int userId, Project project)
		{
			ProjectFacade.UpdateData(userId, project);
		}

		public static void UpdateProjectSubjectExpression(VariableGroupSetExpression expression, bool setAllCompletionStatusesToUnknown)
		{
			// The alias table is reset before anything else, on the delete path too.
			expression.ResetExpressionAliasTable();

			// Dependent variable group IDs are gathered only when statuses are to be reset;
			// otherwise the DAO gets an empty string.
			string dependentVariableGroupIds = setAllCompletionStatusesToUnknown ? expression.GetAllDependentVariableGroupIds() : string.Empty;

			// Delete wins over HasData; an expression with neither flag set writes nothing.
			if (expression.IsDelete)
			{
				ProjectSubjectExpressionDAO.Delete((int) expression.ProjectId.Value, setAllCompletionStatusesToUnknown, dependentVariableGroupIds);
				return;
			}

			if (expression.HasData)
			{
				// Invalid alias substitutions throw before any data is written.
				expression.ThrowExceptionIfHasInvalidAliasSubstitutions();

				ProjectSubjectExpressionDAO.UpdateData((int) expression.ProjectId.Value, expression.DataSet, setAllCompletionStatusesToUnknown, dependentVariableGroupIds);
			}
		}

		public static UserRoleProjectSiteDataSet SelectRoleSitesWithoutUser(int projectId)
		{
			return(ProjectDAO.SelectRoleSitesWithoutUser(projectId));
		}

		private static void SetMaxSubjectsAllowed(bool isUnlimited, ProjectDataSet dataSet)
		{
			foreach(ProjectDataSet.ProjectRow projectRow in dataSet.Project)
			{
				string licenseKey = projectRow.LicenseKey;

				// Unlimited rows get the literal text "Unlimited"; otherwise each row's own
				// license key is decoded and its subject count stored as text, so 50 becomes "50".
				if (isUnlimited)
				{
					projectRow.MaxSubjectsAllowed = "Unlimited";
				}
				else
				{
					CymeVikLicense cymeVikLicense = CymeVikLicense.CreateFromLicenseKey(licenseKey);
					int numberOfSubjectsAllowed = cymeVikLicense.NumberOfSubjects;

					projectRow.MaxSubjectsAllowed = numberOfSubjectsAllowed.ToString();
				}
			}
		}

		/// <summary>
		/// Private constructor: every member is static, so the class is never instantiated.
		/// </summary>
		private ProjectManager() {}
	}
}
