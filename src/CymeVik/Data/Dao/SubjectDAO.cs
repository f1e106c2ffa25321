/*
 * Reads and writes subject records through stored procedures. The two deletes run inside
 * SqlContext.ExecuteTransaction, and several lookups run on the caller's SqlContext.
 * GetSubjectIdFromReferenceId opens the shared factory connection itself. SelectData and
 * UpdateData move rows between the database and a SubjectDataSet through a data adapter, and
 * UpdateData adjusts the first Subject row before the adapter runs the commands built by the
 * private Create helpers.
 */
using System;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao {
    public static class SubjectDAO {

        /// <summary>
        /// The delete command is built before the transaction starts and is attached to the
        /// transaction's context only inside the callback. userId is sent as LastUpdateUserId.
        /// </summary>
        public static void Delete(int userId, int subjectId) {
            SqlCommand deleteCommand = CreateDeleteCommand(userId, subjectId);
            SqlContext.ExecuteTransaction(context => {
                context.InitializeCommand(deleteCommand);
                deleteCommand.ExecuteNonQuery();
            });
        }
        /// <summary>
        /// Follows the same transaction pattern as Delete, but calls the SubjectAndAuditDataDelete
        /// procedure and sends no user id.
        /// </summary>
        public static void DeleteAndRemoveAllData(int subjectId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectAndAuditDataDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

            SqlContext.ExecuteTransaction(context => {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }


        /// <summary>
        /// Returns true only when the procedure's scalar equals 1; any other int gives false. Both
        /// the customer id and the reference id are sent as filters.
        /// </summary>
        public static bool DoesReferenceIdExist(SqlContext context, int customerId, string referenceId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectDoesReferenceIdExistSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80, referenceId));
            context.InitializeCommand(command);
            return ((int)command.ExecuteScalar() == 1);
        }


        /// <summary>
        /// Opens the factory connection directly instead of taking a context, and the finally block
        /// closes it even when the procedure throws. The SubjectId output parameter starts as null,
        /// so null is returned when the procedure leaves it unset.
        /// </summary>
        public static int? GetSubjectIdFromReferenceId(int customerId, string referenceId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectSubjectIdFromReferenceId");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80, referenceId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", null, true));

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            try {
                connection.Open();
                command.ExecuteNonQuery();
                return SqlUtil.GetNullableIntFromOutputParameter(command, "SubjectId");
            } finally {
                connection.Close();
            }
        }


        public static bool IsSubjectInProjectWithMedicationsAndChangeReason(int subjectId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IsSubjectInProjectWithMedicationsAndChangeReasonSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsInProject", isOutput: true));
            SqlContext.Execute(context => {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
            // The output parameter is read only after SqlContext.Execute returns, because its
            // value exists only once the callback has run the procedure.
            return SqlUtil.GetBoolFromOutputParameter(command, "IsInProject");
        }


        /// <summary>
        /// With a null context, the command uses the factory connection and no transaction.
        /// Otherwise it joins the context's connection and transaction, so the read sees changes
        /// already made in that transaction. Only the Subject table of a new data set is filled.
        /// </summary>
        public static SubjectDataSet SelectData(SqlContext context, int subjectId, bool includeDeletedSubjects) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeDeletedSubjects", includeDeletedSubjects));

            if (context == null) {
                command.Connection = SqlConnectionFactory.Instance.Connection;
            } else {
                command.Connection = context.Connection;
                command.Transaction = context.Transaction;
            }

            SqlDataAdapter adapter = new SqlDataAdapter {
                SelectCommand = command,
            };
            SubjectDataSet dataSet = new SubjectDataSet();
            adapter.Fill(dataSet.Subject);
            return dataSet;
        }


        /// <summary>
        /// The death date comes back through a DateTime2 output parameter that starts as null, so a
        /// subject with no stored date gives null.
        /// </summary>
        public static DateTime? SelectDeathDate(SqlContext context, int customerId, int subjectId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectDeathDateSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateNullableDateTime2Param("DeathDate", null, true));
            context.InitializeCommand(command);
            command.ExecuteNonQuery();
            DateTime? deathDate = SqlUtil.GetNullableDateTimeFromOutputParameter(command, "DeathDate");
            return deathDate;
        }


        /// <summary>
        /// Works on Rows[0] of the Subject table, so the table must hold at least one row. Any
        /// other rows in the table are saved by the adapter without being adjusted here.
        /// </summary>
        public static void UpdateData(SqlContext context, SubjectDataSet updateDataSet, bool hasNameInformation) {
            var row = updateDataSet.Subject.Rows[0];
            row[updateDataSet.Subject.HasNameInformationColumn] = hasNameInformation;
            // When hasNameInformation is false, the name columns are cleared before saving. For
            // example, a row with FirstName "A" gets DBNull in FirstName, MiddleInitial and
            // LastName, so no name is stored for a subject flagged as having none.
            if (!hasNameInformation) {
                row[updateDataSet.Subject.FirstNameColumn] = DBNull.Value;
                row[updateDataSet.Subject.MiddleInitialColumn] = DBNull.Value;
                row[updateDataSet.Subject.LastNameColumn] = DBNull.Value;
            }

            // The adapter runs InsertCommand for rows in the Added state and UpdateCommand for
            // rows in the Modified state.
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.InsertCommand = CreateInsertCommand(context);
            adapter.UpdateCommand = CreateUpdateCommand(context);
            try {
                adapter.Update(updateDataSet.Subject);
            } catch (SqlException exception) {
                SqlUtil.HandleSqlException(exception);
            }
        }


        /// <summary>
        /// Builds the command without a connection; Delete attaches it to its transaction's
        /// context.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(int userId, int subjectId) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
            return command;
        }


        /// <summary>
        /// Input parameters are created without values here. SubjectId and LastUpdateDate are
        /// output parameters set by the procedure. The command is initialized on the caller's
        /// context, so inserts run through that context.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlContext context) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", isOutput: true));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 80));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 80));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MiddleInitial", 1));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", isOutput: true));
            command.Parameters.Add(SqlUtil.CreateBitParam("HasNameInformation"));

            context.InitializeCommand(command);
            return command;
        }


        /// <summary>
        /// Unlike the insert command, this one takes SubjectId as an input. It also adds one change
        /// reason parameter of up to 3000 characters for each editable field: reference id, first
        /// name, last name and middle initial.
        /// </summary>
        private static SqlCommand CreateUpdateCommand(SqlContext context) {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 80));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 80));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MiddleInitial", 1));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceIdChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstNameChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastNameChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MiddleInitialChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", isOutput: true));
            command.Parameters.Add(SqlUtil.CreateBitParam("HasNameInformation"));

            context.InitializeCommand(command);
            return command;
        }
    }
}
