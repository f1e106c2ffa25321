/*
 * Reads and writes custom entity set records, each keyed by project, subject, custom entity
 * definition and intersected encounter. Each method builds a SqlCommand for a stored procedure,
 * wraps the caller's context in a new SqlContext, attaches the command and executes it.
 * GetConcurrencyData and GetList map rows into objects and copy the key values they were called
 * with onto each result. Save chooses Insert or Delete from the entity's Locked flag and passes
 * its own context to them, so either call runs inside the one context Save opens.
 */
using System.Collections.Generic;
using CymeVik.Business.Encounters;
using System.Data.SqlClient;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry
{
	/// <summary>
	/// This is a data access object (DAO) for CustomEntitySet database operations.
	/// </summary>
    public static class CustomEntitySetDAO
    {
        /// <summary>
        /// Returns one concurrency record per row for the given encounter, or an empty list when no
        /// rows come back.
        /// </summary>
        public static IList<CustomEntitySetConcurrencyData> GetConcurrencyData(int projectId, int subjectId,
            int intersectedEncounterId, SqlContext context)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntitySetConcurrencyDataSelect");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntersectedEncounterId", intersectedEncounterId, false));

            // Execute Code
            var result = new List<CustomEntitySetConcurrencyData>();

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // IntersectedEncounterId is taken from the argument, not from the row. The
                        // remaining fields come from the named columns.
                        var concurrencyData = new CustomEntitySetConcurrencyData
                        {
                            IntersectedEncounterId = intersectedEncounterId
                        };
                        concurrencyData.CustomEntityId = SqlUtil.ReadIntValue(reader, "CustomEntityId");
                        concurrencyData.CustomEntityDefinitionId = SqlUtil.ReadIntValue(reader, "CustomEntityDefinitionId");
                        concurrencyData.Reconciled = SqlUtil.ReadBit(reader, "Reconciled");
                        concurrencyData.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");

                        result.Add(concurrencyData);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Returns all CustomEntitySets at specified IntersectedEncounterId.
        /// </summary>
        public static IList<CustomEntitySet> GetList(int projectId, int subjectId, int intersectedEncounterId, SqlContext context)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntitySetListSelect");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntersectedEncounterId", intersectedEncounterId, false));

            // Execute Code
            var result = new List<CustomEntitySet>();

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // ProjectId, SubjectId and IntersectedEncounterId are copied from the
                        // arguments. Each returned set therefore carries the keys it was queried
                        // with, and Delete and Insert later send those keys back as parameters.
                        var customEntitySet = new CustomEntitySet
                        {
                            ProjectId = projectId,
                            SubjectId = subjectId,
                            IntersectedEncounterId = intersectedEncounterId
                        };
                        customEntitySet.CustomEntitySetId = SqlUtil.ReadIntValue(reader, "CustomEntitySetId");
                        customEntitySet.CustomEntityDefinitionId = SqlUtil.ReadIntValue(reader, "CustomEntityDefinitionId");
                        customEntitySet.Locked = SqlUtil.ReadBit(reader, "Locked");

                        result.Add(customEntitySet);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Saves a CustomEntitySet (insert if locked, delete if not locked)
        /// </summary>
        public static void Save(int lastUpdateUserId, CustomEntitySet entity, SqlContext context)
        {
            using (var sqlContext = new SqlContext(context))
            {
                if (entity.Locked)
                {
                    Insert(entity, sqlContext);
                }
                else
                {
                    Delete(entity, sqlContext);
                }
            }
        }

        /// <summary>
        /// Deletes a CustomEntitySet.
        /// </summary>
        public static void Delete(CustomEntitySet entity, SqlContext context)
        {
            // The row is matched by project, subject, definition and encounter, not by
            // CustomEntitySetId. An entity read by GetList and a new one built with the same four
            // keys both work here. Unlike Close and Lock in CustomEntityDAO, this method catches
            // no exceptions, so execution errors pass straight out of it.
            var cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntitySetDelete");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityDefinitionId", entity.CustomEntityDefinitionId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntersectedEncounterId", entity.IntersectedEncounterId));

            // Execute Code
            using (SqlContext sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts a single CustomEntitySet record.
        /// </summary>
        public static void Insert(CustomEntitySet entity, SqlContext context)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.CustomEntitySetInsert");

            // Parameter Definition
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityDefinitionId", entity.CustomEntityDefinitionId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntersectedEncounterId", entity.IntersectedEncounterId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("Locked", entity.Locked));
            // CustomEntitySetId starts as a null output parameter, and the procedure sets its
            // value during execution.
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("CustomEntitySetId", null, true));

            // Execute Code
            using (SqlContext sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                cmd.ExecuteNonQuery();

                // An output parameter holds its value only after ExecuteNonQuery completes, so
                // this read must come after the call. It writes the returned id back onto the
                // caller's entity object.
                entity.CustomEntitySetId = SqlUtil.GetIntFromOutputParameter(cmd, "CustomEntitySetId");
            }
        }
    }
}
