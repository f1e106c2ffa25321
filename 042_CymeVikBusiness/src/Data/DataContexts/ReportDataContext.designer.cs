using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.Reflection;
using System.Data.SqlClient;
using CymeVik.Business.Reports;
using CymeVik.Data.Core;
using CymeVik.Business.Projects;

namespace CymeVik.Business.Data.DataContexts
{
	public partial class ReportDataContext : DataContext
	{
		private static readonly MappingSource _sharedMappingSource = new AttributeMappingSource();

		[DebuggerNonUserCode]
		public ReportDataContext() : base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
		{
		}

		[DebuggerNonUserCode]
		public ReportDataContext(SqlConnection connection) : base(connection, _sharedMappingSource)
		{
		}

		[Function(Name="dbo.AdverseEventReport")]
		public ISingleResult<AdverseEventReportRow> AdverseEventReport([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> projectId, [Parameter(DbType="datetime")] System.Nullable<System.DateTime> fromDate, [Parameter(DbType="datetime")] System.Nullable<System.DateTime> toDate)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, projectId, fromDate, toDate);
			return ((ISingleResult<AdverseEventReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.AuditingReport")]
		public ISingleResult<AuditingReportRow> AuditingReport([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> projectId, [Parameter(DbType="datetime")] System.Nullable<System.DateTime> fromDate, [Parameter(DbType="datetime")] System.Nullable<System.DateTime> toDate, [Parameter(DbType="varchar(80)")] string referenceId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, projectId, fromDate, toDate, referenceId);
			return ((ISingleResult<AuditingReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.DataCollectionReport")]
		public ISingleResult<DataCollectionReportRow> DataCollectionReport([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<DataCollectionReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.DataCompletionReport")]
		public ISingleResult<DataCompletionReportRow> DataCompletionReport([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> projectId, [Parameter(DbType="tinyint")] System.Nullable<byte> includeOnlyEnrolledSubjects)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, projectId, includeOnlyEnrolledSubjects);
			return ((ISingleResult<DataCompletionReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ElectronicSignatureReport")]
		public ISingleResult<ElectronicSignatureReportRow> ElectronicSignatureReport([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, projectId);
			return ((ISingleResult<ElectronicSignatureReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.EnrollmentReport")]
		public ISingleResult<EnrollmentReportRow> EnrollmentReport([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> projectId, [Parameter(DbType="datetime")] System.Nullable<System.DateTime> fromDate, [Parameter(DbType="datetime")] System.Nullable<System.DateTime> toDate)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, projectId, fromDate, toDate);
			return ((ISingleResult<EnrollmentReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.FollowUpStatusReport")]
		public ISingleResult<FollowUpStatusReportRow> FollowUpStatusReport([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> projectId, [Parameter(DbType="tinyint")] System.Nullable<byte> includeOnlyEnrolledSubjects, [Parameter(DbType="int")] System.Nullable<int> outputIntervalGroupId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, projectId, includeOnlyEnrolledSubjects, outputIntervalGroupId);
			return ((ISingleResult<FollowUpStatusReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.FollowUpStatusReport_OutputIntervalGroupData")]
		public ISingleResult<FollowUpStatusReportOutputIntervalGroupDataRow> FollowupstatusreportOutputintervalgroupdata([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<FollowUpStatusReportOutputIntervalGroupDataRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_DataCollectionSchedule")]
		public ISingleResult<ProjectSetupSummaryDataCollectionScheduleRow> ProjectsetupsummaryDatacollectionschedule([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummaryDataCollectionScheduleRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_EncounterVariableGroups")]
		public ISingleResult<ProjectSetupSummaryEncounterVariableGroupsRow> ProjectsetupsummaryEncountervariablegroups([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummaryEncounterVariableGroupsRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_Intervals")]
		public ISingleResult<ProjectSetupSummaryIntervalsRow> ProjectsetupsummaryIntervals([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummaryIntervalsRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_ProjectInformation")]
		public ISingleResult<ProjectSetupSummaryProjectInformationRow> ProjectsetupsummaryProjectinformation([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummaryProjectInformationRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_ProjectSubjectVariableGroups")]
		public ISingleResult<ProjectSetupSummaryProjectSubjectVariableGroupsRow> ProjectsetupsummaryProjectsubjectvariablegroups([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummaryProjectSubjectVariableGroupsRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_Sites")]
		public ISingleResult<ProjectSetupSummarySitesRow> ProjectsetupsummarySites([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummarySitesRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_UniversalSubjectVariableGroups")]
		public ISingleResult<ProjectSetupSummaryUniversalSubjectVariableGroupsRow> ProjectsetupsummaryUniversalsubjectvariablegroups([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummaryUniversalSubjectVariableGroupsRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.ProjectSetupSummary_Users")]
		public ISingleResult<ProjectSetupSummaryUsersRow> ProjectsetupsummaryUsers([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<ProjectSetupSummaryUsersRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.SubjectMedicationAuditReport")]
		public ISingleResult<SubjectMedicationAuditReportRow> SubjectMedicationAuditReport([Parameter(DbType="datetime")] System.Nullable<System.DateTime> fromDate, [Parameter(DbType="datetime")] System.Nullable<System.DateTime> toDate, [Parameter(DbType="varchar(80)")] string referenceId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), fromDate, toDate, referenceId);
			return ((ISingleResult<SubjectMedicationAuditReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.SubjectsDueReport")]
		public ISingleResult<SubjectsDueReportRow> SubjectsDueReport([Parameter(DbType="int")] System.Nullable<int> userId, [Parameter(DbType="int")] System.Nullable<int> projectId, [Parameter(DbType="tinyint")] System.Nullable<byte> includeOnlyEnrolledSubjects)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), userId, projectId, includeOnlyEnrolledSubjects);
			return ((ISingleResult<SubjectsDueReportRow>)(result.ReturnValue));
		}

		[Function(Name="dbo.VariableDefinitionReport")]
		public ISingleResult<VariableDefinitionReportRow> VariableDefinitionReport([Parameter(DbType="int")] System.Nullable<int> projectId)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), projectId);
			return ((ISingleResult<VariableDefinitionReportRow>)(result.ReturnValue));
		}
	}
}
