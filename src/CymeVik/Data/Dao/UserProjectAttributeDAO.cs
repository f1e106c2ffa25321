/*
 * Loads per-project attribute rows, such as the SendNotifications flag, into UserSetupDataSet for
 * one user or for one subject, and saves added or changed rows through stored procedures. Both
 * selects append to dataSet.UserProjectAttribute, and UpdateData builds its commands on the
 * caller's SqlContext.
 */
using System.Data.SqlClient;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class UserProjectAttributeDAO
    {
        /// <summary>
        /// The command uses the caller's connection with no transaction; if that connection is
        /// closed, Fill opens it and closes it again before returning.
        /// </summary>
        public static void SelectData(SqlConnection connection, UserSetupDataSet dataSet, int userId)
        {
            SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.UserProjectAttributeListSelect");
            selectCommand.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = selectCommand;
            adapter.SelectCommand.Connection = connection;

            adapter.Fill(dataSet.UserProjectAttribute);
        }

        public static void SelectDataForSubject(SqlContext context, int subjectId, UserSetupDataSet dataSet)
        {
            SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.UserProjectAttributeForSubjectSelect");
            selectCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));

            // With a null context, the command takes a connection from SqlConnectionFactory and
            // has no transaction. Otherwise it joins the context's connection and transaction, so
            // it can read rows written earlier in the same save.
            if (context == null)
            {
                selectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			}
			else
			{
                selectCommand.Connection = context.Connection;
                selectCommand.Transaction = context.Transaction;
			}

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = selectCommand;
            adapter.Fill(dataSet.UserProjectAttribute);
        }

        /// <summary>
        /// Only insert and update commands are set, so the table must hold no deleted rows, because
        /// the adapter needs a DeleteCommand for them and throws. Added rows run the insert
        /// procedure and modified rows the update procedure.
        /// </summary>
        public static void UpdateData(SqlContext context, UserSetupDataSet updateDataSet)
        {
            SqlDataAdapter userProjectAttributeAdapter = new SqlDataAdapter();
            userProjectAttributeAdapter.InsertCommand = CreateInsertCommand(context);
            userProjectAttributeAdapter.UpdateCommand = CreateUpdateCommand(context);

            userProjectAttributeAdapter.Update(updateDataSet.UserProjectAttribute);
        }

        private static SqlCommand CreateInsertCommand(SqlContext context)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserProjectAttributeInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("SendNotifications", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            // LastUpdateDate is flagged true, which in UserRoleDAO makes it an output, so the date
            // saved by the procedure can come back into the row.
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            context.InitializeCommand(cmd);

            return cmd;
        }

        private static SqlCommand CreateUpdateCommand(SqlContext context)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.UserProjectAttributeUpdate");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("SendNotifications", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            context.InitializeCommand(cmd);

            return cmd;
        }
    }
}
