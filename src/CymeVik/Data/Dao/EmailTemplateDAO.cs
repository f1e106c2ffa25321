/*
 * Reads, saves and deletes email templates through stored procedures. Each result row is turned
 * into an EmailTemplate by CreateEmailTemplateFromReader. Writes go through Update, which picks
 * InsertEntity or UpdateEntity from the entity's IsInsert and IsModified flags, then copies
 * database-generated output values back onto the entity. The methods get their connection in three
 * different ways. Some take an optional SqlContext and wrap it in a new inner context.
 * GetEmailTemplate opens its own factory connection. GetEmailTemplateList uses a caller's
 * SqlConnection when one is given, and otherwise opens and closes one itself.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Batch;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao
{
    public static class EmailTemplateDAO
    {
        /// <summary>
        /// Removes one template by id. The affected-row count from ExecuteNonQuery is discarded, so
        /// deleting an id that does not exist raises nothing here.
        /// </summary>
        public static void Delete(int emailTemplateId)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.EmailTemplateDelete");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateId", emailTemplateId));

            // Instead of manually opening/closing the connection
            // manually (and possibly creating a transaction), pass
            // a lambda (anonymous delegate) to the SQL Context.
            // This will automatically open the connection and create
            // a transaction if ones aren't passed in.  When the lambda
            // finishes executing the connection and transaction are
            // closed automatically.
            SqlContext.Execute(
                context => {
                    context.InitializeCommand(cmd);
                    cmd.ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Finds the template of one type for a project/portal pair. Null ids are sent as nullable
        /// parameters, and the stored procedure decides which rows they match. Only the first
        /// returned row is used; with no rows the result is null.
        /// </summary>
        public static EmailTemplate GetEmailTemplateByType(int? projectId, int? portalId, EmailTemplateType emailTemplateType, SqlContext context = null)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.EmailTemplateByTypeSelect");

            // The enum is sent as its underlying int value, so the enum values must match the
            // EmailTemplateTypeId values stored in the database.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateTypeId", (int)emailTemplateType));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", portalId));

            // Create a new SQL context from the (possibly) passed in context.
            // Setting autoCommit to false means that if a context is not passed in
            // no transaction will be created.  (Read only methods don't need a transaction.)
            var innerContext = new SqlContext(context);

            // InitializeCommand must run before ExecuteReader so that the command is bound to the
            // inner context's connection. Disposing the inner context ends the scope created
            // above.
            using (innerContext)
            {
                innerContext.InitializeCommand(cmd);

                using (var reader = cmd.ExecuteReader())
                {
                    // The entity is fully built before the reader and the inner context are
                    // disposed, because the return happens inside both using blocks.
                    return reader.Read() ? CreateEmailTemplateFromReader(reader) : null;
                }
            }
        }

        /// <summary>
        /// Fetches by id on a connection from SqlConnectionFactory, with no SqlContext and no
        /// transaction. Returns null when no row matches.
        /// </summary>
        public static EmailTemplate GetEmailTemplate(int emailTemplateId)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.EmailTemplateSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateId", emailTemplateId));

            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;

            conn.Open();
            try
            {
                using (var reader = cmd.ExecuteReader())
                {
                    return reader.Read() ? CreateEmailTemplateFromReader(reader) : null;
                }
            }
            finally
            {
                // Closing in finally gives the connection back even when ExecuteReader or the row
                // mapping throws.
                conn.Close();
            }
        }

        /// <summary>
        /// Returns every matching template in reader order. When nothing matches, the result is an
        /// empty list rather than null.
        /// </summary>
        public static List<EmailTemplate> GetEmailTemplateList(int? projectId, int? portalId, SqlConnection connection = null)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.EmailTemplateListSelect");

            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", portalId));

            var emailTemplateList = new List<EmailTemplate>();

            // Records who owns the connection. A passed connection is neither opened nor closed
            // here, so it must already be open. A factory connection is opened here and closed in
            // the finally block.
            var didPassConnection = connection != null;
            connection = connection ?? SqlConnectionFactory.Instance.Connection;
            cmd.Connection = connection;

            if (didPassConnection == false) connection.Open();
            try
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        EmailTemplate entity = CreateEmailTemplateFromReader(reader);
                        emailTemplateList.Add(entity);
                    }
                    return emailTemplateList;
                }
            }
            finally
            {
                if (didPassConnection == false) connection.Close();
            }
        }

        /// <summary>
        /// IsInsert takes precedence: an entity that is both new and modified is inserted, not
        /// updated. Passing no context lets SqlContext supply its own connection.
        /// </summary>
        public static void Update(EmailTemplate entity, SqlContext context = null)
        {
            // Only insert or update if we know we are inserting or
            // at least one property has changed.
            if (entity.IsInsert == false && entity.IsModified == false) return;

            // Create a new SQL context from the (possibly) passed in context.
            var innerContext = new SqlContext(context);

            using (innerContext)
            {
                if (entity.IsInsert) InsertEntity(entity, innerContext);
                else if (entity.IsModified) UpdateEntity(entity, innerContext);
            }

            // Reached only if the using block finishes without an exception escaping. In that case
            // the entity's tracking state is cleared after a successful save.
            entity.Reset();
        }

        #region Private Methods

        /// <summary>
        /// Column names must match those returned by both select procedures. Reset is called here
        /// just as Update calls it after saving, so loaded and saved entities end in the same
        /// state.
        /// </summary>
        private static EmailTemplate CreateEmailTemplateFromReader(SqlDataReader reader)
        {
            EmailTemplate entity = new EmailTemplate(
                SqlUtil.ReadIntValue(reader, "EmailTemplateId"),
                SqlUtil.ReadStringValue(reader, "Name", true),
                SqlUtil.ReadNullableIntValue(reader, "ProjectId"),
                SqlUtil.ReadNullableIntValue(reader, "PortalId"),
                SqlUtil.ReadIntValue(reader, "EmailTemplateTypeId"),
                SqlUtil.ReadStringValue(reader, "SentFrom", true),
                SqlUtil.ReadStringValue(reader, "Subject", true),
                SqlUtil.ReadStringValue(reader, "Body", true),
                SqlUtil.ReadIntValue(reader, "LastUpdateUserId"),
                SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate")
                );
            entity.Reset();
            return entity;
        }

        /// <summary>
        /// EmailTemplateId and LastUpdateDate are passed with a trailing true and later read back
        /// as output parameters. LastUpdateDate is sent as null because the database supplies the
        /// value.
        /// </summary>
        private static void InsertEntity(EmailTemplate entity, SqlContext sqlContext)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.EmailTemplateInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateId", entity.EmailTemplateId, true));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, entity.Name));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", entity.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", entity.PortalId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateTypeId", entity.EmailTemplateTypeId));
            // The SentFrom parameter takes its value from the entity's From property.
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("SentFrom", 500, entity.From));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Subject", 1000, entity.Subject));
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Body", entity.Body));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", entity.LastUpdateUserId));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));

            // Initialize the command and add it to the transaction if one exists
            sqlContext.InitializeCommand(cmd);
            try
            {
                cmd.ExecuteNonQuery();

                // Retrieve the values for the "out" parameters and set the properties on the entity
                entity.EmailTemplateId = SqlUtil.GetIntFromOutputParameter(cmd, "EmailTemplateId");
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");
            }
            catch (Exception ex)
            {
                // Exceptions are handed to the context rather than rethrown here, so whether the
                // caller sees a failure depends on SqlContext.HandleException. The output values
                // are not copied onto the entity when ExecuteNonQuery fails.
                sqlContext.HandleException(ex);
            }
        }

        /// <summary>
        /// Updates an existing row by EmailTemplateId. The current LastUpdateDate is sent in and a
        /// new value is read back, so afterwards the entity carries the database's latest
        /// timestamp.
        /// </summary>
        private static void UpdateEntity(EmailTemplate entity, SqlContext sqlContext)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.EmailTemplateUpdate");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateId", entity.EmailTemplateId));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, entity.Name));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", entity.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", entity.PortalId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateTypeId", entity.EmailTemplateTypeId));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("SentFrom", 500, entity.From));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Subject", 1000, entity.Subject));
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Body", entity.Body));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", entity.LastUpdateUserId));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

            // Initialize the command and add it to the transaction if one exists
            sqlContext.InitializeCommand(cmd);
            try
            {
                cmd.ExecuteNonQuery();

                // Retrieve the values for the "out" parameters and set the properties on the entity
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");
            }
            catch (Exception ex)
            {
                sqlContext.HandleException(ex);
            }
        }

        #endregion
    }
}
