/*
 * Loads the revision history of one data-entry variable's value and turns each row into a
 * VariableValueRevision. The stored value comes back as a string, and each row's VariableTypeId
 * decides how SetNewValueFromString converts it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

using CymeVik.Business.Core.Utils;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    public static class DataEntryVariableValueRevisionDAO
    {
        /// <summary>
        /// Internal and requires a SqlContext from the caller, which is passed into the new
        /// SqlContext. A null encounterId is sent through a nullable parameter, so subject-level
        /// values with no encounter can be asked for too.
        /// </summary>
        internal static IList<VariableValueRevision> GetList(int projectId, int subjectId, int? encounterId, int variableId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.VariableValueRevisionSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId, false));
            var list = new List<VariableValueRevision>();

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // VariableId is taken from the method argument, not from the row; every
                        // other property comes from the reader.
                        var revision =
                            new VariableValueRevision {VariableId = variableId,
                                                       ActionDate = SqlUtil.ReadDateTimeValue(reader, "ActionDate"),
                                                       ActionIndex = SqlUtil.ReadIntValue(reader, "ActionIndex"),
                                                       ActionTaken = SqlUtil.ReadStringValue(reader, "ActionTaken"),
                                                       UserId = SqlUtil.ReadIntValue(reader, "UserId"),
                                                       Username = SqlUtil.ReadStringValue(reader, "Username"),
                                                       NewPickListValue = SqlUtil.ReadStringValue(reader, "NewPickListValue")
                            };
                        // The type is looked up row by row rather than once per call, so rows
                        // whose VariableTypeId differs are each parsed with their own type. For
                        // example, the same NewValue string can convert differently under two
                        // different type ids.
                        var newValue = SqlUtil.ReadStringValue(reader, "NewValue");
                        var variableTypeId = SqlUtil.ReadIntValue(reader, "VariableTypeId");
                        var type = VariableType.GetByInt(variableTypeId);
                        revision.SetNewValueFromString(newValue, type);
                        list.Add(revision);
                    }
                    // When no rows match, the result is an empty list rather than null.
                    return list;
                }
            }
        }
    }
}
