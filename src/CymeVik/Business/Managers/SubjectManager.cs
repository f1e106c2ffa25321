using System;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.Data.Dao.Batch;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Data.Xsd;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Utils;

using NotificationLogResult = CymeVik.Business.Batch.NotificationLogResult;


namespace CymeVik.Business.Managers
{
    /// <summary>
    /// Methods for working with subjects
    /// </summary>
    public static class SubjectManager
    {
        /// <summary>
        /// Delete the subject
        /// </summary>
        /// <param name="userId">the delete will be stamped as initiated by this user</param>
        /// <param name="subjectId">id of subject</param>
        public static void Delete(int userId, int subjectId) =>
            SubjectsNS.SubjectManager.Delete(userId, subjectId);

        /// <summary>
        /// Get a list of summary subject info for every subject in the project, regardless of whether the subject
        /// is in a stratum/randomization (ProjectSubject) or not.  Does not indicate whether schedule/events have been
        /// customized or not.
        /// </summary>
        /// <param name="projectId">project whose info will be returned</param>
        /// <returns>list of subjects</returns>
        public static List<SubjectSearchResult> GetAllSubjectsInProject(int projectId) =>
          SubjectDAO.GetAllSubjectsInProject(projectId);

        /// <summary>
        /// Get a list of all ProjectSubjects in a project, including the subjects that have not yet been enrolled/assigned.
        /// </summary>
		/// <returns></returns>
		public static ProjectSubjectDataSet.ProjectSubjectDataTable GetAllWithNoProjectSpecificId(int projectId) {
            // Subjects without a screening date are ordered by enrollment date instead; when both
            // are null the key is null, and LINQ ordering puts null keys before any date.
            var projectSubjects = SubjectDAO.GetAllWithNoProjectSpecificId(projectId)
                .OrderBy(ps => ps.ScreeningDate ?? ps.EnrollmentDate);

            // The DAO entities are copied into a typed data table so that callers expecting the
            // older data set shape keep working.
            var psTable = new ProjectSubjectDataSet.ProjectSubjectDataTable();
            foreach(Subjects.ProjectSubject ps in projectSubjects)
            {
                // Nullable source values are only assigned when present, because assigning null to
                // a typed row column throws; skipped columns stay DBNull on the row.
                var row = psTable.NewProjectSubjectRow();
                row.AllowDoubleDataEntry = ps.AllowDoubleDataEntry;
                row.DataCompletionStatusId = ps.DataCompletionStatusId;
                if (ps.EnrollmentDate != null) row.EnrollmentDate = ps.EnrollmentDate.Value;
                row.EnrollmentStatusId = ps.EnrollmentStatusId;
                row.LastUpdateDate = ps.LastUpdateDate;
                row.ProjectId = ps.ProjectId;
                if (ps.ScreeningDate != null) row.ScreeningDate = ps.ScreeningDate.Value;
                if (ps.SequenceNumber != null) row.SequenceNumber = ps.SequenceNumber.Value;
                row.SiteId = ps.SiteId;
                if (ps.SubGroupBlockSizeHistoryId != null) row.SubGroupBlockSizeHistoryId = ps.SubGroupBlockSizeHistoryId.Value;
                row.SubjectId = ps.SubjectId;
                row.RandomizationId = ps.RandomizationId;
                if(ps.TreatmentGroupId != null) row.TreatmentGroupId = ps.TreatmentGroupId.Value;
                
                // Rows are added in the sorted order above, so the table keeps that ordering.
                psTable.AddProjectSubjectRow(row);
            }
            /* Setting AcceptChanges here so that all the rows that were just added are not considered to be
               "newly added" for purposes of repository or concurrency checks
               */ 
            psTable.AcceptChanges();
            // On an empty project the result is an empty table, never null.
            return psTable;
        }
        /// <summary>
        /// Get a collection of all SMS message history for all subjects in the project, in a date range
        /// </summary>
        /// <param name="referenceId"></param>
        /// <param name="fromDate">Date range starting date - the farthest back the result set will go (inclusive)</param>
        /// <param name="toDate">Date range ending date - will include up to the end of this date (inclusive)</param>
		/// <returns></returns>
		public static List<NotificationLogResult> GetNotifications(string referenceId, DateTime fromDate, DateTime toDate) =>
            NotificationLogDAO.GetNotifications(referenceId, fromDate, toDate);

        /// <summary>
        /// Get the subjectId of the subject with the given reference id.
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="referenceId"></param>
		/// <returns></returns>
		public static int? GetSubjectIdFromReferenceId(int customerId, string referenceId) =>
            SubjectDAO.GetSubjectIdFromReferenceId (customerId, referenceId, null);

        /// <summary>
        /// Check whether there are any subjects in the project
        /// </summary>
        public static bool DoesProjectHaveAnySubjects(int projectId) =>
            SubjectDAO.DoesProjectHaveAnySubjects(projectId);

        public static List<SubjectSearchResult> FindSubjects(SubjectSearchParameters subjectSearchParameters) =>
            SubjectDAO.FindSubjects(subjectSearchParameters);
    }
}
