/*
 * Reads the change history of variable values for one subject in a project, optionally narrowed to
 * an encounter and a variable. Each row becomes a DataEntryVariableValueHistoryItem holding both
 * the new and the prior value. The caller's SqlContext wraps a new inner context, which
 * initializes the command before the reader runs.
 */
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace CymeVik.Business.Data.Dao.DataEntry
{
    public static class DataEntryVariableValueHistoryDAO
    {
        /// <summary>
        /// Passing null for encounterId or variableId sends a null parameter, and the procedure
        /// decides how to filter in that case; an empty result gives an empty list.
        /// </summary>
        internal static IList<DataEntryVariableValueHistoryItem> GetList(int projectId, int subjectId, int? encounterId,
            int? variableId, SqlContext context)
        {
            #region SqlCommand

            var command = SqlUtil.CreateSqlCommand("dbo.VariableValueHistorySelect", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableId", variableId));

            #endregion SqlCommand

            var list = new List<DataEntryVariableValueHistoryItem>();

            using (var innerContext = new SqlContext(context))
            {
                innerContext.InitializeCommand(command);

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // ProjectId and SubjectId are taken from the arguments, not from the row,
                        // so every item carries the values the caller asked for.
                        var item = new DataEntryVariableValueHistoryItem
                        { ProjectId = projectId, SubjectId = subjectId };

                        #region Reading Item

                        item.ActionDate = SqlUtil.ReadDateTimeValue(reader, "ActionDate");
                        // The ActionTaken text is turned into the Action value by
                        // ChangeActionUtils.Convert.
                        item.Action =
                            CymeVik.Common.Core.Utils.ChangeActionUtils.Convert(SqlUtil.ReadStringValue(reader, "ActionTaken", true));
                        item.EffectiveDateTime = SqlUtil.ReadNullableDateTimeValue(reader, "EffectiveDate");
                        item.IntervalId = SqlUtil.ReadNullableIntValue(reader, "IntervalId");
                        item.EncounterId = SqlUtil.ReadNullableIntValue(reader, "EncounterId");
                        item.UserId = SqlUtil.ReadIntValue(reader, "UserId");
                        item.Username = SqlUtil.ReadStringValue(reader, "Username", true);
                        item.VariableId = SqlUtil.ReadIntValue(reader, "VariableId");
                        item.ChangeReason = SqlUtil.ReadStringValue(reader, "ChangeReason", true);

                        // The single VariableTypeId of the row is used to parse both the new and
                        // the old value strings.
                        var variableType =
                            VariableType.GetByInt(SqlUtil.ReadIntValue(reader, "VariableTypeId"));
                        string newValue = SqlUtil.ReadStringValue(reader, "NewValue", true);
                        string oldValue = SqlUtil.ReadStringValue(reader, "OldValue", true);

                        item.SetValueFromString(newValue, variableType);
                        item.SetPriorValueFromString(oldValue, variableType);

                        #endregion Reading Item

                        list.Add(item);
                    }

                    // Returning inside the using blocks still closes the reader and disposes the
                    // inner context.
                    return list;
                }
            }
        }
    }
}
