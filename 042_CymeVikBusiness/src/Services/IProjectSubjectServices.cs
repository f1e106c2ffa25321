/*
 * Declares operations on a subject's membership in a project: add at a site, delete, load and
 * save. It also reads stratification factor values, variable group statuses and enrollment status,
 * and changes participation through a ParticipationType.
 */
using System.Collections.Generic;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IProjectSubjectServices
	{
		ProjectSubject Add(int userId, int projectId, int subjectId, int siteId);

		/// <summary>
		/// Delete and UpdateParticipation both take a changeReason string along with the acting
		/// user id.
		/// </summary>
		void Delete(int userId, int projectId, int subjectId, string changeReason);

		ProjectSubject Get(int customerId, int projectId, int subjectId, bool includeChildData, SqlContext context);

		IList<SubjectStratificationFactorValue> GetStratificationFactorValues(int projectId, int subjectId, SqlContext context = null);

		IList<ProjectSubjectVariableGroupSummary> GetVariableGroupStatuses(int projectId, int subjectId);

		EnrollmentStatus GetEnrollmentStatus(int projectId, int subjectId, SqlContext context = null);

		/// <summary>
		/// Save returns a ProjectSubject, and its variableGroupStatusOnly flag is passed alongside
		/// the changeReason.
		/// </summary>
		ProjectSubject Save(int userId, int customerId, ProjectSubject projectSubject, bool variableGroupStatusOnly, string changeReason);

		void UpdateParticipation(int userId, int projectId, int subjectId, int siteId, ParticipationType action, string changeReason);
	}
}
