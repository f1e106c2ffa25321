using System;
using System.Linq;
using System.Collections;
using CymeVik.Business.Data.DataContexts;

namespace CymeVik.Business.Data.Dao.Reports
{
    /// <summary>
    /// This classed is used to query for report data.
    /// </summary>
    public static class ReportDAO
    {
        #region select
        
        /// <summary>
        /// Gets the adverse event report row list.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetAdverseEventReportRowList(int userId, int projectId, DateTime fromDate, DateTime toDate)
        {
            // The DateTime values go to the procedure unchanged. Whether the range includes its
            // end points, and how an inverted range behaves, is decided by the stored procedure,
            // not by this method.
            using (ReportDataContext c = GetDataContextForSelect())
            {
                // ToList must run inside the using block. LINQ to SQL stored procedure results are
                // read lazily, so returning the raw result would leave the caller enumerating
                // after the context and its connection are disposed, which would fail at run time.
                // Materialising here fetches every row before disposal. The same rule applies to
                // every report method below.
                return c.AdverseEventReport(userId, projectId, fromDate, toDate).ToList();
            }
        }

        /// <summary>
        /// Gets the auditing report row list.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetAuditingReportRowList(int userId, int projectId, DateTime fromDate, DateTime toDate, string referenceId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                // referenceId is a string and is passed to the procedure exactly as given,
                // including null or empty. No trimming or validation happens here.
                return c.AuditingReport(userId, projectId, fromDate, toDate, referenceId).ToList();
            }
        }

        /// <summary>
        /// Gets the data collection report row list.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetDataCollectionReportRowList(int projectId)
        {
            // This call takes no user id, so it returns rows for the whole project without the
            // per-user arguments the other reports pass.
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.DataCollectionReport(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the data completion report row list.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="includeOnlyEnrolledSubjects">if set to <c>true</c> [include only enrolled subjects].</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetDataCompletionReportRowList(int userId, int projectId, bool includeOnlyEnrolledSubjects)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                // The boolean is passed as a byte, 1 for true and 0 for false, to match the byte
                // parameter the generated stored procedure method expects. Changing the mapping
                // would invert the enrolled-only filter.
                return c.DataCompletionReport(
                    userId,
                    projectId,
                    (byte)(includeOnlyEnrolledSubjects ? 1 : 0)).ToList();
            }
        }

        /// <summary>
        /// Gets the electronic signature report row list.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetElectronicSignatureReportRowList(int userId, int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ElectronicSignatureReport(
                    userId,
                    projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the enrollment report row list.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetEnrollmentReportRowList(int userId, int projectId, DateTime fromDate, DateTime toDate)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.EnrollmentReport(userId, projectId, fromDate, toDate).ToList();
            }
        }

        /// <summary>
        /// Gets the follow up status report row list.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="includeOnlyEnrolledSubjects">if set to <c>true</c> [include only enrolled subjects].</param>
        /// <param name="outputIntervalGroupId">The output interval group id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetFollowUpStatusReportRowList(int userId, int projectId, bool includeOnlyEnrolledSubjects, int outputIntervalGroupId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                // The enrolled-only flag uses the same byte mapping as the data completion report,
                // 1 for true and 0 for false. outputIntervalGroupId is passed through unchanged.
                // Valid values can be listed with
                // GetFollowUpStatusReport_OutputIntervalGroupDataRowList for the same project.
                return c.FollowUpStatusReport(
                    userId,
                    projectId,
                    (byte)(includeOnlyEnrolledSubjects ? 1 : 0),
                    outputIntervalGroupId).ToList();
            }
        }

        /// <summary>
        /// Gets the follow up status report_ output interval group data row list.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetFollowUpStatusReport_OutputIntervalGroupDataRowList(int projectId)
        {
            // The procedure name here differs in casing and underscores from the public method
            // name. Renaming one does not rename the other.
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.FollowupstatusreportOutputintervalgroupdata(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ data collection schedule.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_DataCollectionSchedule(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummaryDatacollectionschedule(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ encounter variable groups.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_EncounterVariableGroups(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummaryEncountervariablegroups(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ intervals.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_Intervals(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummaryIntervals(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ project iinformation.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_ProjectIinformation(int projectId)
        {
            // The misspelled method name is public, so callers depend on it. Renaming it would
            // break them even though the underlying procedure is spelled differently.
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummaryProjectinformation(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ project subject variable groups.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_ProjectSubjectVariableGroups(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummaryProjectsubjectvariablegroups(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ sites.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_Sites(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummarySites(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ universal subject variable groups.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_UniversalSubjectVariableGroups(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummaryUniversalsubjectvariablegroups(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the project setup summary_ users.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetProjectSetupSummary_Users(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.ProjectsetupsummaryUsers(projectId).ToList();
            }
        }

        /// <summary>
        /// Gets the subject medication audit report.
        /// </summary>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetSubjectMedicationAuditReport(DateTime fromDate, DateTime toDate, string referenceId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                // Unlike the other date-ranged reports, this call takes no user or project id. It
                // filters only by the date range and referenceId.
                return c.SubjectMedicationAuditReport(fromDate, toDate, referenceId).ToList();
            }
        }

        /// <summary>
        /// Gets the subjects due report.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="includeOnlyEnrolledSubjects">if set to <c>true</c> [include only enrolled subjects].</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetSubjectsDueReport(int userId, int projectId, bool includeOnlyEnrolledSubjects)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                // This call uses the same 1 or 0 byte mapping for the enrolled-only flag as the
                // other report methods.
                return c.SubjectsDueReport(
                    userId,
                    projectId,
                    (byte)(includeOnlyEnrolledSubjects ? 1 : 0)).ToList();
            }
        }

        /// <summary>
        /// Gets the variable definition report.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <returns>IEnumerable.</returns>
        public static IEnumerable GetVariableDefinitionReport(int projectId)
        {
            using (ReportDataContext c = GetDataContextForSelect())
            {
                return c.VariableDefinitionReport(projectId).ToList();
            }
        }

        #endregion

        #region utility

        /// <summary>
        /// Gets the data context to use for selecting.
        /// </summary>
        private static ReportDataContext GetDataContextForSelect()
        {
            // Object tracking is turned off because every method in this class only reads rows and
            // never submits changes. LINQ to SQL then skips identity caching and change tracking
            // for the returned rows. A context built here cannot be used to save data, so updates
            // must not be routed through this helper.
            return new ReportDataContext { ObjectTrackingEnabled = false };
        }

        #endregion
    }
}
