/*
 * Loads per-group completion summaries for one project and subject from the
 * IntervalVariableGroupSummarySelect procedure and folds the returned rows into one summary object
 * per group. The procedure can return several rows for the same group, one per variable. Each row
 * is turned into an IntervalVariableGroupSummary, and rows that compare equal are merged into the
 * first one seen. The caller supplies and owns the SqlContext.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Core.EventStatus;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.Dao.Core;
using CymeVik.Business.Errors;
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects;
using CymeVik.Business.Subjects.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Intervals
{
   public static class IntervalVariableGroupDAO
	{
		/// <summary>
		/// Returns the summaries in the order each distinct group first appears in the reader; the
		/// list is empty when no rows come back.
		/// </summary>
		public static IList<IntervalVariableGroupSummary> SelectVariableGroupStatuses(int projectId, int subjectId, bool isEnrolled, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupSummarySelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
         command.Parameters.Add(SqlUtil.CreateBitParam("IsEnrolled", isEnrolled, false));

			List<IntervalVariableGroupSummary> result = new List<IntervalVariableGroupSummary>();
			// Maps a summary to its stored instance. Lookup relies on
			// IntervalVariableGroupSummary's own equality, so two rows collapse into one only when
			// that type says they are equal.
			Dictionary<IntervalVariableGroupSummary, IntervalVariableGroupSummary> lookup =
			   new Dictionary<IntervalVariableGroupSummary, IntervalVariableGroupSummary>();

			context.IntializeCommand(command);

			using (SqlDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
					int? encounterId = SqlUtil.ReadNullableIntValue(reader, "EncounterId");
					int variableGroupId = SqlUtil.ReadIntValue(reader, "VariableGroupId");
					int revision = SqlUtil.ReadIntValue(reader, "Revision");
					int displayOrder = SqlUtil.ReadIntValue(reader, "DisplayOrder");
					DataCompletionStatus status = (DataCompletionStatus)SqlUtil.ReadIntValue(reader, "DataCompletionStatusId");
					bool isSigned = SqlUtil.ReadBit(reader, "IsSigned");
					int? variableId = SqlUtil.ReadNullableIntValue(reader, "VariableId");

					IntervalVariableGroupSummary value;
					IntervalVariableGroupSummary existing;

					value = new IntervalVariableGroupSummary(intervalId, encounterId, variableGroupId, revision)
					{
						DisplayOrder = displayOrder,
						Status = status,
						IsSigned = isSigned
					};

					// For a repeated group, only the variable id is kept. DisplayOrder, Status and
					// IsSigned stay as read from the group's first row.
					if (lookup.TryGetValue(value, out existing))
					{
						if (variableId.HasValue)
							existing.IncompleteVariables.Add(variableId.Value);
					}

					else
					{
						lookup.Add(value, value);
						// Added to both collections once, so the list holds no duplicates.
						result.Add(value);

						if (variableId.HasValue)
							value.IncompleteVariables.Add(variableId.Value);
					}
				}
			}

			return result;
		}

	}
}
