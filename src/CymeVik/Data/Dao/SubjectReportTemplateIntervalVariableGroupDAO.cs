using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// The intervals and variable groups the project's subject report templates cover.
    /// </summary>
    public static class SubjectReportTemplateIntervalVariableGroupDAO
    {
        public static void SelectDataForProject(SqlConnection connection, int projectId, SubjectReportTemplateDataSet dataSet)
        {
            DataTableCommands.Fill(connection, null, "dbo.SubjectReportTemplateIntervalVariableGroupListSelect", new[] { SqlUtil.CreateIntParam("ProjectId", projectId) },
                dataSet.SubjectReportTemplateIntervalVariableGroup);
        }
    }
}
