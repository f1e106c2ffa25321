/*
 * Reads adverse event rows into a typed AdverseEvent table and writes them back, each call on its
 * own context. Reads go through DataTableCommands.Fill. Saving hands the entity's DataTable to
 * DataTableCommands.Update, which sends each added, changed or deleted row to the Insert, Update
 * or Delete procedure named after the table. Deleting by id calls the delete procedure directly.
 */
using System.Data.SqlClient;
using CymeVik.Business.SubjectsNS;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// A subject's adverse events in a project, through the AdverseEvent stored procedures.
    /// </summary>
    public static class AdverseEventDAO
    {
        public static AdverseEventDataSet.AdverseEventDataTable SelectData(int adverseEventId)
        {
            // The table belongs to a new data set, so Fill loads through that set and maps the
            // first result set onto this table.
            var table = new AdverseEventDataSet().AdverseEvent;
            using (var context = new SqlContext())
            {
                DataTableCommands.Fill(context.Connection, null, "dbo.AdverseEventSelect", new[] { SqlUtil.CreateIntParam("AdverseEventId", adverseEventId) }, table);
            }
            return table;
        }

        public static AdverseEventDataSet.AdverseEventDataTable SelectSubjectListData(int projectId, int subjectId)
        {
            var table = new AdverseEventDataSet().AdverseEvent;
            using (var context = new SqlContext())
            {
                DataTableCommands.Fill(context.Connection, null, "dbo.AdverseEventListSelect", new[]
                {
                    SqlUtil.CreateIntParam("ProjectId", projectId),
                    SqlUtil.CreateIntParam("SubjectId", subjectId)
                }, table);
            }
            return table;
        }

        public static void Update(AdverseEvent adverseEvent)
        {
            // Nothing is written when the entity's table has no pending changes, because Update
            // returns early.
            SqlContext.ExecuteTransaction(context => DataTableCommands.Update(context.Connection, context.Transaction, adverseEvent.DataTable));
        }

        public static void Delete(int adverseEventId)
        {
            SqlContext.ExecuteTransaction(context =>
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.AdverseEventDelete", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("AdverseEventId", adverseEventId));
                command.ExecuteNonQuery();
            });
        }
    }
}
