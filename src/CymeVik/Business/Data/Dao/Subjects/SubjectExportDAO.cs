/*
 * Loads exported subject variable values for a project, and optionally for one interval, through a
 * stored procedure on the caller's SqlContext. Each row goes into a dictionary keyed by subject,
 * variable and sequence number.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.ImportExport.SubjectData.Export;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Subjects
{
    public static class SubjectExportDAO
    {
        public static IDictionary<SubjectExportDataKey, string> Get(int projectId, int? intervalId, SqlContext sqlContext)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.SubjectDataExportSelect", sqlContext);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            // A null interval is passed as a nullable parameter, so the procedure decides what no
            // interval means.
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));
            var result = new Dictionary<SubjectExportDataKey, string>();

            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                    var variableId = SqlUtil.ReadIntValue(reader, "VariableId");
                    var sequenceNumber = SqlUtil.ReadIntValue(reader, "SequenceNumber");
                    var variableValue = SqlUtil.ReadStringValue(reader, "VariableValue", true);
                    var dataKey = new SubjectExportDataKey(subjectId, variableId, sequenceNumber);
                    // Dictionary.Add throws if two rows share the same subject, variable and
                    // sequence number.
                    result.Add(dataKey, variableValue);
                }
            }

            return result;
        }
    }
}
