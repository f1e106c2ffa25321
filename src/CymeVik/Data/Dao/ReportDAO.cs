/*
 * Runs report database commands and hands each result back as a view over the first table filled.
 * Every method follows the same sequence: get a connection from the factory, create the named
 * command, add its parameters, attach command and connection to an adapter, fill a new DataSet and
 * wrap Tables[0] in a DataView. Nothing is cached, so each call queries the database again and
 * returns a fresh, independent DataSet.
 */
namespace CymeVik
{
	namespace Data
	{
		namespace Dao
		{
			using System;
			using System.Collections;
			using System.Data;
			using System.Data.SqlClient;
			using System.Data.SqlTypes;

			using CymeVik.Core;
			using CymeVik.Data.Core;
			using CymeVik.Data.Xsd;


			/// <summary>
			/// Holds no state. Because the same pipeline is repeated in every method, a change to
			/// connection or fill handling has to be made in each of them.
			/// </summary>
			public static class ReportDAO
			{
				/// <summary>
				/// Passes the user, the project and both dates as given; how the date range is
				/// bounded is decided by the command, not here.
				/// </summary>
				public static IEnumerable GetAdverseEventReportRowList (int userId, int projectId,
					DateTime fromDate, DateTime toDate)
				{
					// The connection is not opened here. Fill opens a closed connection and closes
					// it again after reading, and leaves an already open connection open.
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.AdverseEventReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("UserId", userId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateDateTimeParam ("FromDate", fromDate, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateDateTimeParam ("ToDate", toDate, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					// The command needs a connection before Fill runs; without this line Fill
					// throws InvalidOperationException.
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					// Each result set returned by the command becomes a table in the DataSet, in
					// order, so the first result set is Tables[0].
					sqlDataAdapter.Fill (dataSet);

					// Only the first table is exposed. If the command returns no result set,
					// Tables[0] throws IndexOutOfRangeException. Enumerating the view yields
					// DataRowView items.
					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Takes the same user, project and dates as the adverse event report, plus a
				/// reference id sent as a varchar.
				/// </summary>
				public static IEnumerable GetAuditingReportRowList (int userId, int projectId,
					DateTime fromDate, DateTime toDate, string referenceId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.AuditingReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("UserId", userId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateDateTimeParam ("FromDate", fromDate, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateDateTimeParam ("ToDate", toDate, false));
					// The helper is given a declared length of 80 for the reference id.
					sqlCommand.Parameters.Add (SqlUtil.CreateVarcharParam ("ReferenceId", 80, referenceId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Takes no date range; the enrolled-only flag is handed to the tiny-int parameter
				/// helper as a bool.
				/// </summary>
				public static IEnumerable GetDataCompletionReportRowList (int userId, int projectId, 
					bool includeOnlyEnrolledSubjects)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.DataCompletionReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("UserId", userId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));
					// The bool is converted by the helper, so the value the command receives for
					// true or false is set there.
					sqlCommand.Parameters.Add (SqlUtil.CreateTinyIntParam ("IncludeOnlyEnrolledSubjects", includeOnlyEnrolledSubjects, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Builds the data completion parameters plus the id of an output interval group,
				/// which is always sent as an int with no null case.
				/// </summary>
				public static IEnumerable GetFollowUpStatusReportRowList (int userId, int projectId, 
					bool includeOnlyEnrolledSubjects, int outputIntervalGroupId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.FollowUpStatusReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("UserId", userId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateTinyIntParam ("IncludeOnlyEnrolledSubjects", includeOnlyEnrolledSubjects, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("OutputIntervalGroupId", outputIntervalGroupId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Returned as DataView rather than IEnumerable, so callers can sort or filter
				/// without a cast. Takes only the project id, with no user.
				/// </summary>
				public static DataView GetFollowUpStatusReport_OutputIntervalGroupDataRowList (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.FollowUpStatusReport_OutputIntervalGroupData");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Same parameter shape as the adverse event report: user, project and a from/to
				/// date pair.
				/// </summary>
				public static IEnumerable GetEnrollmentReportRowList (int userId, int projectId, 
					DateTime fromDate, DateTime toDate)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.EnrollmentReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("UserId", userId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateDateTimeParam ("FromDate", fromDate, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateDateTimeParam ("ToDate", toDate, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// One of several ProjectSetupSummary_ commands that each take only the project id
				/// and return one table.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_DataCollectionSchedule (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_DataCollectionSchedule");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Uses the project id alone, so the result does not depend on the calling user.
				/// </summary>
				public static IEnumerable GetDataCollectionReportRowList (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.DataCollectionReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Project-only setup summary read, filled and wrapped the same way as the others.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_EncounterVariableGroups (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_EncounterVariableGroups");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Project-only setup summary read; the project id is the single parameter.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_Intervals (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_Intervals");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Project-only setup summary read with the project id as its sole input.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_ProjectInformation (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_ProjectInformation");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Project-only setup summary read; only Tables[0] of its result reaches the
				/// caller.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_ProjectSubjectVariableGroups (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_ProjectSubjectVariableGroups");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Project-only setup summary read, returning a fresh view on each call.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_Sites (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_Sites");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Project-only setup summary read, built the same way as the other
				/// ProjectSetupSummary_ methods.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_UniversalSubjectVariableGroups (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_UniversalSubjectVariableGroups");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Project-only setup summary read; no user id is sent even though the name refers
				/// to users.
				/// </summary>
				public static IEnumerable GetProjectSetupSummary_Users (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ProjectSetupSummary_Users");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Takes only the project id and returns the first result set as a view.
				/// </summary>
				public static IEnumerable GetVariableDefinitionReport (int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.VariableDefinitionReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Same user, project and enrolled-only parameters as the data completion report,
				/// with no date range.
				/// </summary>
				public static IEnumerable GetSubjectsDueReport (int userId, int projectId, bool includeOnlyEnrolledSubjects)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.SubjectsDueReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("UserId", userId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateTinyIntParam ("IncludeOnlyEnrolledSubjects", includeOnlyEnrolledSubjects, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}

				/// <summary>
				/// Takes the user and project only, with no date range or filter flag.
				/// </summary>
				public static IEnumerable GetElectronicSignatureReportRowList (int userId, int projectId)
				{
					SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
					SqlCommand sqlCommand = SqlUtil.CreateSqlCommand ("dbo.ElectronicSignatureReport");
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("UserId", userId, false));
					sqlCommand.Parameters.Add (SqlUtil.CreateIntParam ("ProjectId", projectId, false));

					SqlDataAdapter sqlDataAdapter = new SqlDataAdapter ();
					sqlDataAdapter.SelectCommand = sqlCommand;
					sqlDataAdapter.SelectCommand.Connection = sqlConnection;
					DataSet dataSet = new DataSet ();
					sqlDataAdapter.Fill (dataSet);

					return new DataView (dataSet.Tables [0]);
				}
			}
		}
	}
}
