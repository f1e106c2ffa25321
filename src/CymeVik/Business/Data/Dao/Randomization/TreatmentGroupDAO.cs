/*
 * Loads treatment groups from the database through three stored procedures: the group assigned to
 * one subject in a project, one group by its id, and every group for a project. Each method builds
 * its command, wraps the caller's context in a new SqlContext, prepares the command through it,
 * and maps each reader row into a TreatmentGroup. It always disposes that wrapper in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Randomization;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Randomization
{
	/// <summary>
	/// Data Access Object for TreatmentGroup
	/// </summary>
	class TreatmentGroupDAO
	{
        /// <summary>
        /// Finds the treatment group for one subject within one project and returns null when no
        /// row comes back; if several rows come back, only the first is read.
        /// </summary>
        public static TreatmentGroup GetSubjectTreatmentGroup(Int32 projectId, Int32 subjectId, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectTreatmentGroupSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
			// A wrapper is built per call so that this method alone owns it and can dispose it in
			// finally, whether the read returns or throws.
			SqlContext sqlContext = new SqlContext(context);

			try
			{
				// The command is prepared through the context before ExecuteReader runs.
				sqlContext.InitializeCommand(command);

				using (SqlDataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						// Columns map to the constructor in this order: id, code, display name,
						// name, weight, last update date.
						TreatmentGroup treatmentGroup = new TreatmentGroup(
							SqlUtil.ReadIntValue(reader, "TreatmentGroupId"),
							SqlUtil.ReadStringValue(reader, "TreatmentCode", true),
							SqlUtil.ReadStringValue(reader, "DisplayName", true),
							SqlUtil.ReadStringValue(reader, "TreatmentName", true),
							SqlUtil.ReadIntValue(reader, "TreatmentWeight"),
							SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate"));

						return treatmentGroup;
					}
					else
						return null;
				}
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}

		/// <summary>
		/// Fetches one treatment group by its id, or null when no row matches.
		/// </summary>
		public static TreatmentGroup Get(Int32 treatmentGroupId, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentGroupId", treatmentGroupId, false));
			SqlContext sqlContext = new SqlContext(context);

			try
			{
				sqlContext.InitializeCommand(command);

				using (SqlDataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						TreatmentGroup treatmentGroup = new TreatmentGroup(
							SqlUtil.ReadIntValue(reader, "TreatmentGroupId"),
							SqlUtil.ReadStringValue(reader, "TreatmentCode", true),
							SqlUtil.ReadStringValue(reader, "DisplayName", true),
							SqlUtil.ReadStringValue(reader, "TreatmentName", true),
							SqlUtil.ReadIntValue(reader, "TreatmentWeight"),
							SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate"));

						return treatmentGroup;
					}
					else
						return null;
				}
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}

		/// <summary>
		/// Returns all rows for the project in reader order; with no rows, the result is an empty
		/// list, not null.
		/// </summary>
		public static IList<TreatmentGroup> GetList(Int32 projectId, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupListSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
			List<TreatmentGroup> treatmentGroupList = new List<TreatmentGroup>();
			SqlContext sqlContext = new SqlContext(context);

			try
			{
				sqlContext.InitializeCommand(command);

				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						TreatmentGroup treatmentGroup = new TreatmentGroup(
							SqlUtil.ReadIntValue(reader, "TreatmentGroupId"),
							SqlUtil.ReadStringValue(reader, "TreatmentCode", true),
							SqlUtil.ReadStringValue(reader, "DisplayName", true),
							SqlUtil.ReadStringValue(reader, "TreatmentName", true),
							SqlUtil.ReadIntValue(reader, "TreatmentWeight"),
							SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate"));

						treatmentGroupList.Add(treatmentGroup);
					}

					return treatmentGroupList;
				}
			}
			finally
			{
				if (sqlContext != null)
					sqlContext.Dispose();
			}
		}
	}
}
