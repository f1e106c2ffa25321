/*
 * Loads the value revisions linked to one query. GetVariableValueRevisions runs the select
 * procedure and passes each row to GetFromReader, which sets the query id and metadata and then
 * parses the stored value string by its variable type.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Queries
{
    public static class QueryVariableValueRevisionDAO
    {
        /// <summary>
        /// sqlContext defaults to null and is passed as given into the new SqlContext, so callers
        /// may leave it out. If the query has no revisions, the result is an empty list.
        /// </summary>
        public static IList<QueryVariableValueRevision> GetVariableValueRevisions(
            int queryId, SqlContext sqlContext = null)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.QueryVariableRevisionSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", queryId, false));
            var list = new List<QueryVariableValueRevision>();

            using (var context = new SqlContext(sqlContext))
            {
                context.InitializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var revision = GetFromReader(queryId, reader);
                        list.Add(revision);
                    }
                    return list;
                }
            }
        }

        private static QueryVariableValueRevision GetFromReader(int queryId, SqlDataReader reader)
        {
            var revision = new QueryVariableValueRevision();
            // QueryId comes from the argument rather than from a column.
            revision.QueryId = queryId;
            // ActionDate, StatusId, QueryStatusDate and UserId are all read as nullable, so a
            // revision may lack any of them.
            revision.ActionDate = SqlUtil.ReadNullableDateTimeValue(reader, "ActionDate");
            revision.ChangeReason = SqlUtil.ReadStringValue(reader, "ChangeReason");
            // A null StatusId stays null. Any other integer is cast straight to QueryStatus, and a
            // C# enum cast does not check that the number is a defined member.
            revision.Status = (QueryStatus?) SqlUtil.ReadNullableIntValue(reader, "StatusId");
            revision.StatusDate = SqlUtil.ReadNullableDateTimeValue(reader, "QueryStatusDate");
            revision.UserId = SqlUtil.ReadNullableIntValue(reader, "UserId");
            revision.Username = SqlUtil.ReadStringValue(reader, "Username");
            // The type id must be read before the value so that SetValueFromString knows how to read
            // the string.
            VariableType variableType = VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));
            String value = SqlUtil.ReadStringValue(reader, "VariableValue");
            revision.SetValueFromString(value, variableType);
            return revision;
        }
    }
}
