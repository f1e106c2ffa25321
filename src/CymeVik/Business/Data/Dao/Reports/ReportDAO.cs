/*
 * Reads report data through two paths. Most methods get a fresh context from
 * GetDataContextForSelect, call the context member for that report with the given user, project,
 * date range, flag or reference arguments, and copy every row into a list before the context is
 * disposed. GetDocumentSpaceUsageData instead runs dbo.DocumentSpaceUsageReport through a
 * SqlContext and fills typed DocumentSpaceUsageReportRow objects. Each call creates and disposes
 * its own context, so no state carries over and calls need no particular order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.DataContexts;
using System.Data.SqlClient;
using CymeVik.Business.Reports;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Reports
{
	/// <summary>
	/// Holds no fields, so callers need no setup before calling any method.
	/// </summary>
	public static class ReportDAO
	{
		#region Methods (20)

		// Public Methods (20) 

		public static IEnumerable GetAdverseEventReportRowList(int userId, int projectId, DateTime fromDate, DateTime toDate)
		{
			// Change tracking is already off on this context before the query runs.
			using (ReportDataContext context = GetDataContextForSelect())
			{
				// ToList reads every row while the context is still open. Returning the query
				// unread would leave it to be enumerated after the using block has disposed the
				// context. The non-generic IEnumerable return type means callers see the rows only
				// as objects.
				return(context.AdverseEventReport(userId, projectId, fromDate, toDate).ToList());
			}
		}

		/// <summary>
		/// Same pattern as the adverse event report, with referenceId passed through unchanged
		/// alongside the user, project and date range.
		/// </summary>
		public static IEnumerable GetAuditingReportRowList(int userId, int projectId, DateTime fromDate, DateTime toDate, string referenceId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.AuditingReport(userId, projectId, fromDate, toDate, referenceId).ToList());
			}
		}

		public static IEnumerable GetDataCollectionReportRowList(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.DataCollectionReport(projectId).ToList());
			}
		}

		/// <summary>
		/// includeOnlyEnrolledSubjects is forwarded as is. This method does no filtering of its
		/// own.
		/// </summary>
		public static IEnumerable GetDataCompletionReportRowList(int userId, int projectId, bool includeOnlyEnrolledSubjects)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.DataCompletionReport(userId, projectId, includeOnlyEnrolledSubjects).ToList());
			}
		}

		public static List<DocumentSpaceUsageReportRow> GetDocumentSpaceUsageData()
		{
			SqlCommand cmd = null;
			// Starts empty, so a report with no rows yields an empty list, never null.
			List<DocumentSpaceUsageReportRow> ret = new List<DocumentSpaceUsageReportRow>();

			//GET
			using (SqlContext context = new SqlContext())
			{
				cmd = SqlUtil.CreateSqlCommand("dbo.DocumentSpaceUsageReport");

				// The command is initialized on the open context before the reader is created
				// around it.
				context.InitializeCommand(cmd);
				using (SqlReader<DocumentSpaceUsageReportRow> reader = new SqlReader<DocumentSpaceUsageReportRow>(cmd))
				{
					// Each Read advances one row. A new item is created per row so that list
					// entries stay distinct.
					while (reader.Read())
					{
						DocumentSpaceUsageReportRow item = new DocumentSpaceUsageReportRow();
						// SetProperties fills the new item from the current row.
						reader.SetProperties(item);
						ret.Add(item);
					}
				}
			}

			return ret;
		}

		public static IEnumerable GetElectronicSignatureReportRowList(int userId, int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ElectronicSignatureReport(userId, projectId).ToList());
			}
		}

		public static IEnumerable GetEnrollmentReportRowList(int userId, int projectId, DateTime fromDate, DateTime toDate)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.EnrollmentReport(userId, projectId, fromDate, toDate).ToList());
			}
		}

		public static IEnumerable GetFollowUpStatusReportRowList(int userId, int projectId, bool includeOnlyEnrolledSubjects, int outputIntervalGroupId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.FollowUpStatusReport(userId, projectId, includeOnlyEnrolledSubjects, outputIntervalGroupId).ToList());
			}
		}

		public static IEnumerable GetFollowUpStatusReport_OutputIntervalGroupDataRowList(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.FollowUpStatusReport_OutputIntervalGroupData(projectId).ToList());
			}
		}

		/// <summary>
		/// Each ProjectSetupSummary method takes only projectId and returns one section. None of
		/// them depends on another being called first.
		/// </summary>
		public static IEnumerable GetProjectSetupSummary_DataCollectionSchedule(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_DataCollectionSchedule(projectId).ToList());
			}
		}

		public static IEnumerable GetProjectSetupSummary_EncounterVariableGroups(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_EncounterVariableGroups(projectId).ToList());
			}
		}

		public static IEnumerable GetProjectSetupSummary_Intervals(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_Intervals(projectId).ToList());
			}
		}

		public static IEnumerable GetProjectSetupSummary_ProjectInformation(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_ProjectInformation(projectId).ToList());
			}
		}

		public static IEnumerable GetProjectSetupSummary_ProjectSubjectVariableGroups(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_ProjectSubjectVariableGroups(projectId).ToList());
			}
		}

		public static IEnumerable GetProjectSetupSummary_Sites(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_Sites(projectId).ToList());
			}
		}

		public static IEnumerable GetProjectSetupSummary_UniversalSubjectVariableGroups(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_UniversalSubjectVariableGroups(projectId).ToList());
			}
		}

		public static IEnumerable GetProjectSetupSummary_Users(int projectId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.ProjectSetupSummary_Users(projectId).ToList());
			}
		}

		/// <summary>
		/// Unlike the auditing report, this one takes no user or project, only the date range and
		/// referenceId.
		/// </summary>
		public static IEnumerable GetSubjectMedicationAuditReport(DateTime fromDate, DateTime toDate, string referenceId)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.SubjectMedicationAuditReport(fromDate, toDate,referenceId).ToList());
			}
		}

		public static IEnumerable GetSubjectsDueReport(int userId, int projectId, bool includeOnlyEnrolledSubjects)
		{
			using (ReportDataContext context = GetDataContextForSelect())
			{
                return (context.SubjectsDueReport(userId, projectId, includeOnlyEnrolledSubjects).ToList());
			}
		}

        public static IEnumerable GetVariableDefinitionReport(int projectId)
        {
            using (ReportDataContext context = GetDataContextForSelect())
            {
                return (context.VariableDefinitionReport(projectId).ToList());
            }
        }

		#endregion Methods

		#region Data Access Methods (1)

		// Private Methods (1) 

		private static ReportDataContext GetDataContextForSelect()
		{
			ReportDataContext context = new ReportDataContext();
			// Turning object tracking off makes the context read-only. On a LINQ to SQL
			// DataContext this must be set before any query runs, which is why it is set right
			// after construction.
			context.ObjectTrackingEnabled = false;
			return (context);
		}

		#endregion Data Access
	}
}
