/*
 * Reads and writes a subject's membership in a project through stored procedures, one SqlCommand
 * per method. Each method builds its parameters with SqlUtil and binds the command to a
 * SqlContext. It then either maps reader columns onto a ProjectSubject or copies output parameters
 * back onto the instance it was given. Most methods wrap an optional caller context in a new
 * SqlContext. GetStratificationFactorsWithoutValues and UpdateDataCompletionStatus use the
 * caller's context directly, so they need a non-null one. Save routes modified existing rows to
 * the private Update, while new rows go through AddSubjectToProject.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Subjects
{
	public static class ProjectSubjectDAO
	{
		/// <summary>
		/// Inserts the link row, then refreshes projectSubject from the procedure's outputs so the
		/// caller's instance carries the status and dates the database assigned rather than the
		/// ones it held before the call.
		/// </summary>
		public static void AddSubjectToProject(int userId, ProjectSubject projectSubject, SqlContext context = null)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectInsert");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectSubject.ProjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", projectSubject.SubjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SiteId", projectSubject.SiteId));
			command.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", projectSubject.EnrollmentStatusId));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80, projectSubject.ProjectSpecificId));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
			// The trailing true on this parameter and the three date parameters marks values the
			// procedure fills in; the dates are sent as null and only read back after
			// ExecuteNonQuery.
			command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", projectSubject.DataCompletionStatusId, true));
			command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ScreeningDate", default(DateTime?), true));
			command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EnrollmentDate", default(DateTime?), true));
			command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", default(DateTime?), true));

			using (var sqlContext = new SqlContext(context))
			{
				sqlContext.IntializeCommand(command);

				try
				{
					// Output parameters can only be read after the command has run, so the four
					// assignments below must stay after this call.
					command.ExecuteNonQuery();
					projectSubject.DataCompletionStatusId = SqlUtil.GetIntFromOutputParameter(command, "DataCompletionStatusId");
					projectSubject.ScreeningDate = SqlUtil.GetNullableDateTimeFromOutputParameter(command, "ScreeningDate");
					projectSubject.EnrollmentDate = SqlUtil.GetNullableDateTimeFromOutputParameter(command, "EnrollmentDate");
					projectSubject.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
				}
				catch (Exception ex)
				{
					// Failures go to the context's handler instead of propagating directly from
					// this method; the four output assignments above are skipped in that case.
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Loads one project subject and fills the derived undo flags; returns null when the
		/// procedure yields no row for the project and subject pair.
		/// </summary>
		public static ProjectSubject Get(int projectId, int subjectId, SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectNewSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

			using (var sqlContext = new SqlContext(context))
			{
				sqlContext.IntializeCommand(command);
				var projectSubject = new ProjectSubject();

				// These flags are only assigned inside the row branch; the else branch returns,
				// which is what lets the compiler accept their use in the calculator below.
				bool areSubjectsScreened;
				bool hasFollowUp;
				bool hasProjectData;
				bool hasScreening;

				using (SqlDataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						projectSubject.ProjectId = projectId;
						projectSubject.SubjectId = subjectId;
						projectSubject.AllowDoubleDataEntry = SqlUtil.ReadTinyIntAsBool(reader, "AllowDoubleDataEntry");
						projectSubject.DataCompletionStatusId = SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
						projectSubject.EnrollmentDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
						projectSubject.EnrollmentStatusId = SqlUtil.ReadIntValue(reader, "EnrollmentStatusId");
						projectSubject.ProjectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId", true);
						projectSubject.RandomizationId = SqlUtil.ReadStringValue(reader, "RandomizationId", true);
						projectSubject.ScreeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
						projectSubject.SiteId = SqlUtil.ReadIntValue(reader, "SiteId");
						projectSubject.TreatmentGroupId = SqlUtil.ReadNullableIntValue(reader, "TreatmentGroupId");
						projectSubject.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");
						// The aggregate status id is cast straight to the enum, so an id with no
						// matching member still yields an enum value holding that number.
						projectSubject.AggregateDataCompletionStatus = (Common.Core.Enums.DataCompletionStatus)SqlUtil.ReadIntValue(reader, "AggregateDataCompletionStatusId");
						projectSubject.CanUpgrade = SqlUtil.ReadBit(reader, "CanUpgrade");

						// These bits are not stored on the entity; they only feed the undo
						// calculation below.
						areSubjectsScreened = SqlUtil.ReadBit(reader, "AreSubjectsScreened");
						hasFollowUp = SqlUtil.ReadBit(reader, "HasFollowUpEncounter");
						hasProjectData = SqlUtil.ReadBit(reader, "HasProjectData");
						hasScreening = SqlUtil.ReadBit(reader, "HasScreeningEncounter");
					}
					else
					{
						return null;
					}
				}

				// Reached only when a row was read; combines the loaded enrollment status with the
				// four flags to decide which undo actions the subject offers.
				var calculator = new ProjectSubjectUndoActionCalculator(areSubjectsScreened
					, projectSubject.EnrollmentStatus
					, hasFollowUp
					, hasProjectData
					, hasScreening
					, projectId
					, subjectId);

				// CanUnenroll is the only one of the three calls that is given a context.
				projectSubject.CanUnenroll = calculator.CanUnenroll(context);
				projectSubject.CanUnscreen = calculator.CanUnscreen();
				projectSubject.HasData = calculator.HasData();

				return projectSubject;
			}
		}

		/// <summary>
		/// Returns one summary per variable group revision, each listing that group's incomplete
		/// variables; it takes no context argument and constructs its own SqlContext.
		/// </summary>
		public static IList<ProjectSubjectVariableGroupSummary> GetVariableGroupStatuses(int projectId, int subjectId)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupSummarySelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

			var returnValues = new List<ProjectSubjectVariableGroupSummary>();
			// Maps a summary to itself so a later row producing an equal key finds the instance
			// already returned and adds to it; matching therefore rests on
			// ProjectSubjectVariableGroupSummary's equality.
			var cache = new Dictionary<ProjectSubjectVariableGroupSummary, ProjectSubjectVariableGroupSummary>();

			using (var context = new SqlContext(false))
			{
				context.IntializeCommand(command);

				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						int variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
						int revision = SqlUtil.ReadIntValue(reader, "Revision");
						int displayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");
						var dataCompletionStatus = (Common.Core.Enums.DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
						bool isSigned = SqlUtil.ReadBit(reader, "IsSigned");

						int? variableId = SqlUtil.ReadNullableIntValue(reader, "VariableId");

						// Display order, status and signed flag come from the first row that
						// creates a group's summary; later equal rows only contribute their
						// VariableId.
						var key = new ProjectSubjectVariableGroupSummary(projectId, subjectId, variableGroupId, revision)
							{
								DisplayOrder = displayOrder,
								DataCompletionStatus = dataCompletionStatus,
								IsSigned = isSigned
							};


						ProjectSubjectVariableGroupSummary projectSubjectVariableGroup;

						// Example: rows with equal keys and VariableId 10, then 11, then null
						// yield one summary whose IncompleteVariables holds 10 and 11; the null
						// row adds nothing, so a group seen only with null ids is returned with an
						// empty list.
						if (cache.TryGetValue(key, out projectSubjectVariableGroup))
						{
							//Instance already exists, so just add the variable id
							if (variableId.HasValue)
							{
								projectSubjectVariableGroup.IncompleteVariables.Add(variableId.Value);
							}
						}
						else
						{
							//Add the item to the cache
							cache.Add(key, key);

							//Add the item to the list of return values
							returnValues.Add(key);

							//Add the variable as an incomplete/empty variable
							if (variableId.HasValue)
							{
								key.IncompleteVariables.Add(variableId.Value);
							}
						}
					}
				}
				// The list keeps the order in which each group first appeared in the reader, which
				// the dictionary alone would not guarantee.
				return returnValues;
			}
		}

		/// <summary>
		/// Returns one value per row in reader order, or an empty list when the procedure returns
		/// no rows.
		/// </summary>
		public static IList<SubjectStratificationFactorValue> GetStratificationFactorValues(int projectId, int subjectId, SqlContext context = null)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectStratificationFactorsSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			var returnValue = new List<SubjectStratificationFactorValue>();

			using (var sqlContext = new SqlContext(context))
			{
				sqlContext.IntializeCommand(command);
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						int variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
						int revision = SqlUtil.ReadIntValue(reader, "Revision");
						int variableId = SqlUtil.ReadIntValue(reader, "VariableId");
						string variableValue = SqlUtil.ReadStringValue(reader, "VariableValue", true);
						returnValue.Add(new SubjectStratificationFactorValue(variableGroupId, revision, variableId, variableValue));
					}
					return returnValue;
				}
			}
		}

		/// <summary>
		/// Neither wraps nor checks context, so the caller must pass a usable one; returns the
		/// first column of the first row as a string, or null when the procedure returns no rows.
		/// </summary>
		public static string GetStratificationFactorsWithoutValues(SqlContext context, int projectId, int subjectId)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectMissingStratificationFactorsSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			context.IntializeCommand(command);
			return (string)command.ExecuteScalar();
		}

		/// <summary>
		/// Does nothing for an unmodified entity and throws for a new one, so inserts must go
		/// through AddSubjectToProject; only existing, modified rows reach Update.
		/// </summary>
		public static void Save(int userId, ProjectSubject projectSubject, string changeReason, SqlContext context)
		{
			if (!projectSubject.IsModified)
				return;

			if (projectSubject.IsInsert)
			{
				throw new Exception("Inserting project subject is not currently supported by this method");
			}

			Update(userId, projectSubject, changeReason, context);
		}

		/// <summary>
		/// Writes only the enrollment status, change reason and user, then copies the enrollment
		/// date the procedure returns onto projectSubject; other fields of the instance are left as
		/// they were.
		/// </summary>
		public static void UpdateEnrollmentStatus(int userId, ProjectSubject projectSubject, string changeReason, SqlContext context = null)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectEnrollmentStatusUpdate");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectSubject.ProjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", projectSubject.SubjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", projectSubject.EnrollmentStatusId));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
			// Sent as null and marked as filled by the procedure; read back below only if
			// ExecuteNonQuery succeeds.
			command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EnrollmentDate", null, true));

			using (var sqlContext = new SqlContext(context))
			{
				sqlContext.IntializeCommand(command);

				try
				{
					command.ExecuteNonQuery();
					projectSubject.EnrollmentDate = SqlUtil.GetNullableDateTimeFromOutputParameter(command, "EnrollmentDate");
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Runs the completion-status procedure for the pair with the caller's context; nothing is
		/// read back, so a ProjectSubject already loaded keeps its old DataCompletionStatusId, and
		/// errors reach the caller without passing through HandleException.
		/// </summary>
		internal static void UpdateDataCompletionStatus(int projectId, int subjectId, SqlContext context)
		{
			var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectSetDataCompletionStatus");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			context.IntializeCommand(command);
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Sends every editable field plus the entity's LastUpdateDate as it was loaded; unlike
		/// AddSubjectToProject, nothing is copied back afterwards, so the instance's LastUpdateDate
		/// is not refreshed by this call.
		/// </summary>
		private static void Update(int userId, ProjectSubject entity, string changeReason, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectNewUpdate");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SiteId", entity.SiteId));
			command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", entity.DataCompletionStatusId));
			command.Parameters.Add(SqlUtil.CreateBitParam("AllowDoubleDataEntry", entity.AllowDoubleDataEntry));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80, entity.ProjectSpecificId));
			command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ScreeningDate", entity.ScreeningDate));
			command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EnrollmentDate", entity.EnrollmentDate));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate));

			using (var sqlContext = new SqlContext(context))
			{
				sqlContext.IntializeCommand(command);

				try
				{
					command.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Reads the stored status through the compiled LINQ query; FirstOrDefault makes a missing
		/// row come back as the enum's default, the value zero, rather than throwing.
		/// </summary>
		private static Common.Core.Enums.DataCompletionStatus GetDataCompletionStatus(int projectId, int subjectId, SqlContext context)
		{
			// The data context is disposed when the using block ends, so the query must finish
			// inside it; FirstOrDefault runs it immediately.
			using (SubjectDataContext db = SubjectDAO.GetDataContext(context))
			{
				return CompiledQueryExecutor.Execute(db
					, LinqQuery.GetDataCompletionStatusQuery
					, projectId
					, subjectId);
			}
		}

		/// <summary>
		/// Holds all of the LINQ queries that are executed in this class
		/// </summary>
		static class LinqQuery
		{
			/// <summary>
			/// Represents a LINQ query to get the data completion status for a project subject.
			/// </summary>
			internal static readonly System.Linq.Expressions.Expression<Func<SubjectDataContext, int, int, Common.Core.Enums.DataCompletionStatus>> GetDataCompletionStatusQuery =
				(db, projectId, subjectId) =>
				(
					from ps in db.ProjectSubject
					where
						ps.ProjectId == projectId &&
						ps.SubjectId == subjectId
					select ps.DataCompletionStatus
				).FirstOrDefault();
		}
	}
}
