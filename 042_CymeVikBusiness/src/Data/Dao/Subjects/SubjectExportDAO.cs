/*
 * Loads a project's subject export values into a dictionary keyed by subject, variable and
 * sequence number, one entry per stored procedure row.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.ImportExport.SubjectData.Export;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Subjects
{
	public static class SubjectExportDAO
	{
		// INT ProjectId, INT IntervalId
		public static IDictionary<SubjectExportDataKey, string> Get(int projectId, int? intervalId, SqlContext sqlContext)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectDataExportSelect", sqlContext);
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId));

			var returnValue = new Dictionary<SubjectExportDataKey, string>();

			using (SqlDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
					int variableId = SqlUtil.ReadIntValue(reader, "VariableId");
					int sequenceNumber = SqlUtil.ReadIntValue(reader, "SequenceNumber");
					string variableValue = SqlUtil.ReadStringValue(reader, "VariableValue", true);

					returnValue.Add(new SubjectExportDataKey(subjectId, variableId, sequenceNumber), variableValue);
				}
			}
			return returnValue;
		}
	}
}
