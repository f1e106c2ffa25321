/*
 * Wraps reporting stored procedures for LINQ to SQL. Each method is bound by its FunctionAttribute
 * to one dbo procedure, forwards its arguments by position through ExecuteMethodCall, and returns
 * the rows as an ISingleResult of a typed row class. The class exposes no tables, and unlike
 * PortalDataContext it derives directly from DataContext. Both constructors share one static
 * attribute mapping source that supplies the procedure and parameter mappings. Rows are read as
 * the caller enumerates them, so the context must still be open at that point, and each result can
 * be enumerated only once.
 */
namespace CymeVik.Business.Data.DataContexts
{
    using Business.Reports;
    using CymeVik.Data.Core;
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// Has no Table properties; its data comes only through the procedure wrappers declared below.
    /// </summary>
    public class ReportDataContext : global::System.Data.Linq.DataContext
    {

        /// <summary>
        /// This parameterless form takes its connection from SqlConnectionFactory.Instance, the
        /// same source PortalDataContext uses by default; the debugger steps over it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public ReportDataContext() :
            base(SqlConnectionFactory.Instance.Connection, _sharedMappingSource)
        {
        }

        /// <summary>
        /// Lets a caller supply the connection, for example to run several reports on one
        /// connection it manages; the mapping is unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public ReportDataContext(System.Data.SqlClient.SqlConnection connection) :
            base(connection, _sharedMappingSource)
        {
        }

        /// <summary>
        /// Four nullable filters: user, project, and a from/to date range. A null argument reaches
        /// dbo.AdverseEventReport as SQL NULL, and the procedure decides how a NULL filter is
        /// treated.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.AdverseEventReport")]
        public ISingleResult<AdverseEventReportRow> AdverseEventReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] System.Nullable<int> userId, 
                                                                       [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId, 
                                                                       [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "FromDate", DbType = "DateTime")] System.Nullable<System.DateTime> fromDate, 
                                                                       [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ToDate", DbType = "DateTime")] System.Nullable<System.DateTime> toDate)
        {
            // GetCurrentMethod gives ExecuteMethodCall this method's FunctionAttribute and
            // ParameterAttribute data. The arguments must follow the declared parameter order
            // because they are bound by position: userId, projectId, fromDate, toDate.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  userId, projectId, fromDate, toDate);
            // Here ReturnValue holds the result set, not an integer. Rows become
            // AdverseEventReportRow objects by matching result columns to that type's mapped
            // members. The procedure's own RETURN value is read from the ISingleResult's
            // ReturnValue property after the rows have been read.
            return ((ISingleResult<AdverseEventReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Uses the same user, project and date filters as AdverseEventReport, plus a ReferenceId
        /// string sent as VarChar(80).
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.AuditingReport")]
        public ISingleResult<AuditingReportRow> AuditingReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] System.Nullable<int> userId,
                                                                [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId, 
                                                                [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "FromDate", DbType = "DateTime")] System.Nullable<System.DateTime> fromDate, 
                                                                [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ToDate", DbType = "DateTime")] System.Nullable<System.DateTime> toDate, 
                                                                [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ReferenceId", DbType = "VarChar(80)")] string referenceId)
        {
            // Five arguments in declared order, with referenceId last to match the final
            // ParameterAttribute.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  userId, projectId, fromDate, toDate, referenceId);
            // The cast matches the declared return type. If the row type changes here, it must
            // also change in the signature, or the cast fails at run time.
            return ((ISingleResult<AuditingReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Takes only the project filter, bound to the ProjectId parameter.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.DataCollectionReport")]
        public ISingleResult<DataCollectionReportRow> DataCollectionReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            // The single argument still goes through the params array, so its position 0 maps to
            // ProjectId.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<DataCollectionReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// IncludeOnlyEnrolledSubjects is sent as a nullable Bit, so a caller can pass true, false
        /// or null, and null arrives as SQL NULL.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.DataCompletionReport")]
        public ISingleResult<DataCompletionReportRow> DataCompletionReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] System.Nullable<int> userId,
                                                                           [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId,
                                                                           [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "IncludeOnlyEnrolledSubjects", DbType = "Bit")] System.Nullable<bool> includeOnlyEnrolledSubjects)
        {
            // Three arguments in the order user, project, enrolled-only flag, matching the
            // ParameterAttributes above.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  userId, projectId, includeOnlyEnrolledSubjects);
            return ((ISingleResult<DataCompletionReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Filters by user and project only, with no dates or flags.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ElectronicSignatureReport")]
        public ISingleResult<ElectronicSignatureReportRow> ElectronicSignatureReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] System.Nullable<int> userId,
                                                                                     [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), userId, projectId);
            return ((ISingleResult<ElectronicSignatureReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Same four filters, in the same order, as AdverseEventReport. Both dates are nullable
        /// DateTime, so swapping fromDate and toDate at a call site still compiles.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.EnrollmentReport")]
        public ISingleResult<EnrollmentReportRow> EnrollmentReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] System.Nullable<int> userId,
                                                                   [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId,
                                                                   [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "FromDate", DbType = "DateTime")] System.Nullable<System.DateTime> fromDate,
                                                                   [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ToDate", DbType = "DateTime")] System.Nullable<System.DateTime> toDate)
        {
            // The arguments are bound by position, so this order must stay userId, projectId,
            // fromDate, toDate.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  userId, projectId, fromDate, toDate);
            return ((ISingleResult<EnrollmentReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Adds OutputIntervalGroupId to the user, project and enrolled-only filters that
        /// DataCompletionReport and SubjectsDueReport also take.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.FollowUpStatusReport")]
        public ISingleResult<FollowUpStatusReportRow> FollowUpStatusReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] System.Nullable<int> userId,
                                                                           [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId,
                                                                           [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "IncludeOnlyEnrolledSubjects", DbType = "Bit")] System.Nullable<bool> includeOnlyEnrolledSubjects,
                                                                           [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "OutputIntervalGroupId", DbType = "Int")] System.Nullable<int> outputIntervalGroupId)
        {
            // Four arguments, with outputIntervalGroupId last as the fourth declared parameter.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  userId, projectId, includeOnlyEnrolledSubjects, 
                                                                  outputIntervalGroupId);
            return ((ISingleResult<FollowUpStatusReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// The method name copies the procedure name
        /// dbo.FollowUpStatusReport_OutputIntervalGroupData, underscore included; it takes only
        /// ProjectId.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.FollowUpStatusReport_OutputIntervalGroupData")]
        public ISingleResult<FollowUpStatusReportOutputIntervalGroupDataRow> FollowUpStatusReport_OutputIntervalGroupData([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<FollowUpStatusReportOutputIntervalGroupDataRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// This is the first of eight ProjectSetupSummary_ procedures. Each is keyed only by
        /// ProjectId and returns its own row type, so a caller that wants several sections makes
        /// one call for each.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_DataCollectionSchedule")]
        public ISingleResult<ProjectSetupSummaryDataCollectionScheduleRow> ProjectSetupSummary_DataCollectionSchedule([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummaryDataCollectionScheduleRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Rows map onto ProjectSetupSummaryEncounterVariableGroupsRow by column name through that
        /// type's mapping.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_EncounterVariableGroups")]
        public ISingleResult<ProjectSetupSummaryEncounterVariableGroupsRow> ProjectSetupSummary_EncounterVariableGroups([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummaryEncounterVariableGroupsRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Project-keyed summary section returning ProjectSetupSummaryIntervalsRow rows.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_Intervals")]
        public ISingleResult<ProjectSetupSummaryIntervalsRow> ProjectSetupSummary_Intervals([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummaryIntervalsRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Project-keyed summary section returning ProjectSetupSummaryProjectInformationRow rows; a
        /// single ISingleResult is still enumerated like any other row set.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_ProjectInformation")]
        public ISingleResult<ProjectSetupSummaryProjectInformationRow> ProjectSetupSummary_ProjectInformation([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummaryProjectInformationRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Project-keyed summary section returning
        /// ProjectSetupSummaryProjectSubjectVariableGroupsRow rows.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_ProjectSubjectVariableGroups")]
        public ISingleResult<ProjectSetupSummaryProjectSubjectVariableGroupsRow> ProjectSetupSummary_ProjectSubjectVariableGroups([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummaryProjectSubjectVariableGroupsRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Project-keyed summary section returning ProjectSetupSummarySitesRow rows.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_Sites")]
        public ISingleResult<ProjectSetupSummarySitesRow> ProjectSetupSummary_Sites([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummarySitesRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Project-keyed summary section returning
        /// ProjectSetupSummaryUniversalSubjectVariableGroupsRow rows.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_UniversalSubjectVariableGroups")]
        public ISingleResult<ProjectSetupSummaryUniversalSubjectVariableGroupsRow> ProjectSetupSummary_UniversalSubjectVariableGroups([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummaryUniversalSubjectVariableGroupsRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Last of the ProjectSetupSummary_ wrappers; it returns ProjectSetupSummaryUsersRow rows
        /// for the given project.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.ProjectSetupSummary_Users")]
        public ISingleResult<ProjectSetupSummaryUsersRow> ProjectSetupSummary_Users([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<ProjectSetupSummaryUsersRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// The only wrapper here without a user or project filter. It takes a date range and a
        /// VarChar(80) ReferenceId, like the tail of AuditingReport.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.SubjectMedicationAuditReport")]
        public ISingleResult<SubjectMedicationAuditReportRow> SubjectMedicationAuditReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "FromDate", DbType = "DateTime")] System.Nullable<System.DateTime> fromDate,
                                                                                           [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ToDate", DbType = "DateTime")] System.Nullable<System.DateTime> toDate,
                                                                                           [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ReferenceId", DbType = "VarChar(80)")] string referenceId)
        {
            // Three arguments, bound in order to FromDate, ToDate and ReferenceId.
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  fromDate, toDate, referenceId);
            return ((ISingleResult<SubjectMedicationAuditReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Takes the same three filters, in the same order, as DataCompletionReport.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.SubjectsDueReport")]
        public ISingleResult<SubjectsDueReportRow> SubjectsDueReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "UserId", DbType = "Int")] System.Nullable<int> userId,
                                                                     [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId,
                                                                     [global::System.Data.Linq.Mapping.ParameterAttribute(Name = "IncludeOnlyEnrolledSubjects", DbType = "Bit")] System.Nullable<bool> includeOnlyEnrolledSubjects)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), 
                                                                  userId, projectId, includeOnlyEnrolledSubjects);
            return ((ISingleResult<SubjectsDueReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Takes only the project filter and returns VariableDefinitionReportRow rows.
        /// </summary>
        [global::System.Data.Linq.Mapping.FunctionAttribute(Name = "dbo.VariableDefinitionReport")]
        public ISingleResult<VariableDefinitionReportRow> VariableDefinitionReport([global::System.Data.Linq.Mapping.ParameterAttribute(Name = "ProjectId", DbType = "Int")] System.Nullable<int> projectId)
        {
            IExecuteResult executeResult = this.ExecuteMethodCall(this, (MethodInfo)(MethodBase.GetCurrentMethod()), projectId);
            return ((ISingleResult<VariableDefinitionReportRow>)(executeResult.ReturnValue));
        }

        /// <summary>
        /// Static, so every ReportDataContext shares one AttributeMappingSource and the mapping
        /// built from these attributes is not rebuilt for each context.
        /// </summary>
        private static readonly MappingSource _sharedMappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();
    }
}
