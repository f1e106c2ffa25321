/*
 * Reads randomization treatment groups through stored procedures and maps each result row to a
 * TreatmentGroup. Each method follows the same steps: build the procedure command, add integer
 * parameters, open a SqlContext, bind the command to it, then read rows into objects with an
 * identical six-column mapping. GetSubjectTreatmentGroup and Get return the first row or null,
 * while GetList collects every row.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Randomization;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Randomization
{
    /// <summary>
    /// Data access object pattern for 
    /// Accessing Randomization Treatment Groups in the
    /// CymeVik system.
    /// </summary>
    internal class TreatmentGroupDAO
    {
        /// <summary>
        /// Looks up the treatment group that dbo.SubjectTreatmentGroupSelect returns for one
        /// project and subject pair, using a SqlContext created here rather than one passed in by
        /// the caller.
        /// </summary>
        public static TreatmentGroup GetSubjectTreatmentGroup(int projectId, int subjectId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectTreatmentGroupSelect");

            // Parameters are added before the command is bound to the context, and their names
            // must match the procedure's parameter names.
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));

            using (var context = new SqlContext())
            {
                // The return statements sit inside both using blocks, so the reader and then the
                // context are disposed only after the TreatmentGroup has been built.
                context.IntializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is used, and any further rows are ignored; when no row
                    // comes back the method returns null, so callers must check for it.
                    if (reader.Read())
                    {
                        // Constructor arguments go in this order: id, code, display name, name,
                        // weight, last update date. The same mapping appears in Get and GetList,
                        // so a column change must be made in all three methods.
                        var treatment = new TreatmentGroup(
                            SqlUtil.ReadIntValue(reader, "TreatmentGroupId"),
                            SqlUtil.ReadStringValue(reader, "TreatmentCode"),
                            SqlUtil.ReadStringValue(reader, "DisplayName"),
                            SqlUtil.ReadStringValue(reader, "TreatmentName"),
                            SqlUtil.ReadIntValue(reader, "TreatmentWeight"),
                            SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate")
                        );
                        return treatment;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Get the treatment group by it's id.
        /// </summary>
        public static TreatmentGroup Get(int treatmentGroupId, SqlContext sqlContext)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentGroupId", treatmentGroupId, false));

            // Unlike the other two methods, Get passes the caller's SqlContext into the new
            // SqlContext.
            using (var context = new SqlContext(sqlContext))
            {
                context.IntializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var treatment = new TreatmentGroup(
                            SqlUtil.ReadIntValue(reader, "TreatmentGroupId"),
                            SqlUtil.ReadStringValue(reader, "TreatmentCode"),
                            SqlUtil.ReadStringValue(reader, "DisplayName"),
                            SqlUtil.ReadStringValue(reader, "TreatmentName"),
                            SqlUtil.ReadIntValue(reader, "TreatmentWeight"),
                            SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate")
                        );
                        return treatment;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Get a list of all treatment groups using the given project id
        /// </summary>
        public static List<TreatmentGroup> GetList(int projectId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.TreatmentGroupListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));

            // The list is created before any query runs, so a project with no treatment groups
            // yields an empty list, never null.
            var list = new List<TreatmentGroup>();
            using (var context = new SqlContext())
            {
                context.IntializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Each row adds one TreatmentGroup, in the order the reader returns the rows.
                    while (reader.Read())
                    {
                        var treatment = new TreatmentGroup(
                            SqlUtil.ReadIntValue(reader, "TreatmentGroupId"),
                            SqlUtil.ReadStringValue(reader, "TreatmentCode"),
                            SqlUtil.ReadStringValue(reader, "DisplayName"),
                            SqlUtil.ReadStringValue(reader, "TreatmentName"),
                            SqlUtil.ReadIntValue(reader, "TreatmentWeight"),
                            SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate")
                        );
                        list.Add(treatment);
                    }
                    return list;
                }
            }
        }
    }
}
