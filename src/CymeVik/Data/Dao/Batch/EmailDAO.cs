/*
 * Reads and writes email records through stored procedures. Some methods run inside a SqlContext,
 * joining a caller's context when one is passed, while others open a factory connection directly
 * and close it in a finally block. Search and single-email reads use two result sets: email rows
 * first, then recipient rows carrying an EmailId that links each user to its email.
 * CreateEmailFromReader and CreateUserFromReader hold the shared row mapping.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace CymeVik.Data.Dao.Batch {
	public static class EmailDAO {
		/// <summary>
		/// Recipient ids travel as a table-valued parameter; after execution the generated EmailId
		/// and CreateDate are copied back onto the email, which is then marked Pending and reset.
		/// </summary>
		public static void AddPendingEmail(Email email, SqlContext sqlContext = null) {
			var userIdUserList = email.UserList.Select(u => u.UserId).ToList();

			var cmd = SqlUtil.CreateSqlCommand("dbo.PendingEmailInsert");

			cmd.Parameters.Add(SqlUtil.CreateDataTableParam("UserIdList", userIdUserList));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", email.SubjectId, false));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", email.ProjectId, false));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", email.IntervalId, false));
			// A null EmailTemplateId is sent as 0 here, while the other ids go as nullable
			// parameters.
			cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailTemplateId", email.EmailTemplateId.GetValueOrDefault(), false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PriorityId", (int)email.Priority, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("SendTo", 500, email.To, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("SentFrom", 500, email.From, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Subject", 1000, email.Subject, false));
			cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Body", email.Body, false));
			// EmailId and CreateDate are output parameters; the 0 and DateTime.Now are only
			// initial values, replaced by what the procedure returns.
			cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailId", 0, true));
			cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("CreateDate", DateTime.Now, true));

			// With a null sqlContext this opens its own connection with no transaction and closes
			// it on dispose; otherwise it shares the caller's connection and transaction and
			// leaves closing to the caller.
			using (var context = new SqlContext(sqlContext)) {
				context.InitializeCommand(cmd);
				try {
					cmd.ExecuteNonQuery();
					email.EmailId = SqlUtil.GetIntFromOutputParameter(cmd, "EmailId");
					email.CreateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "CreateDate");
					email.Status = EmailStatus.Pending;
					email.Reset();
				} catch (Exception e) {
					// HandleException rolls back any unfinished transaction first; with a caller's
					// context that is the shared transaction, and the done flag is set on the
					// parent too, so the parent will not commit it later.
					context.HandleException(e);
				}
			}
		}

		/// <summary>
		/// Returns null when the first result set is empty; otherwise the second result set
		/// supplies the recipients.
		/// </summary>
		public static Email GetEmail(int emailId) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.EmailSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailId", emailId, false));

			var connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;
			connection.Open();
			try {
				using (var reader = cmd.ExecuteReader()) {
					Email email = null;
					if (reader.Read()) {
						email = CreateEmailFromReader(reader);
					}

					if (email == null) {
						// The finally block still closes the connection on this early return; the
						// recipient result set is never read.
						return null;
					}

					reader.NextResult();

					while (reader.Read()) {
						DisplayUser user;
						// The EmailId returned with each recipient row is discarded here.
						CreateUserFromReader(reader, out user);
						email.UserList.Add(user);
					}

					return email;
				}
			} finally {
				connection.Close();
			}
		}

		/// <summary>
		/// The status sets at most one of three bit flags; for Sent, only SentEmailsOnly is 1 and
		/// the other two are 0.
		/// </summary>
		public static IList<Email> GetEmails(int? userId, string username, EmailStatus status, DateTime? earliestCreateDate, DateTime? latestCreateDate) {
			var emails = new List<Email>();
			var emailIdToEmailDict = new Dictionary<int, Email>();

			var cmd = SqlUtil.CreateSqlCommand("dbo.EmailSearchSelect");

			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("UserId", userId, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, username, false));
			cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EarliestCreateDate", earliestCreateDate, false));
			cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LatestCreateDate", latestCreateDate, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("PendingEmailsOnly", status == EmailStatus.Pending, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("EmailsWithErrorsOnly", status == EmailStatus.Error, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("SentEmailsOnly", status == EmailStatus.Sent, false));

			var connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;
			connection.Open();
			try {
				using (var reader = cmd.ExecuteReader()) {
					while (reader.Read()) {
						var email = CreateEmailFromReader(reader);
						emails.Add(email);
						// Dictionary.Add throws if the first result set repeats an EmailId.
						emailIdToEmailDict.Add(email.EmailId, email);
					}

					reader.NextResult();

					while (reader.Read()) {
						int emailId;
						DisplayUser user;
						emailId = CreateUserFromReader(reader, out user);

						// The indexer throws KeyNotFoundException if a recipient row names an
						// EmailId absent from the first result set.
						emailIdToEmailDict[emailId].UserList.Add(user);
					}
				}
			} finally {
				connection.Close();
			}

			return emails;
		}

		public static IList<Email> GetEmailsForSubject(int projectId, int subjectId) {
			var emails = new List<Email>();

			var cmd = SqlUtil.CreateSqlCommand("dbo.EmailSubjectSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));

			// This context has no transaction; exceptions are not routed through HandleException
			// and propagate as thrown, while dispose still closes the connection. Only one result
			// set is read, so recipients are not added.
			using (var context = new SqlContext()) {
				context.InitializeCommand(cmd);

				using (var reader = cmd.ExecuteReader()) {
					while (reader.Read()) {
						var email = CreateEmailFromReader(reader);
						emails.Add(email);
					}
				}
			}

			return emails;
		}

		/// <summary>
		/// Only the first row is used; with no rows the method returns null.
		/// </summary>
		public static ProcessingError GetEmailProcessingError(int emailId) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.EmailProcessingErrorSelect");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailId", emailId, false));

			using (var context = new SqlContext()) {
				context.InitializeCommand(cmd);

				using (var reader = cmd.ExecuteReader()) {
					if (reader.Read()) {
						string error = SqlUtil.ReadStringValue(reader, "Error");
						string stackTrace = SqlUtil.ReadStringValue(reader, "StackTrace");
						DateTime dateOccurred = SqlUtil.ReadDateTimeValue(reader, "DateOccurred");
						// Returning inside both using blocks disposes the reader and then the
						// context, which closes the connection.
						return new ProcessingError(error, stackTrace, dateOccurred);
					}
				}
			}

			return null;
		}

		public static IList<Email> GetPendingEmails(DateTime? noErrorSince) {
			var emails = new List<Email>();
			var cmd = SqlUtil.CreateSqlCommand("dbo.PendingEmailSelect");

			cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("NoErrorSince", noErrorSince, false));

			using (var context = new SqlContext()) {
				context.InitializeCommand(cmd);

				using (var reader = cmd.ExecuteReader()) {
					while (reader.Read()) {
						var email = CreateEmailFromReader(reader);
						emails.Add(email);
					}
				}
			}

			return emails;
		}

		public static void LogEmailSent(int emailId) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.EmailLogEmailSent");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailId", emailId, false));

			var connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;
			connection.Open();
			try {
				cmd.ExecuteNonQuery();
			} catch (SqlException exception) {
				// Only SqlException goes to SqlUtil.HandleSqlException; any other exception
				// propagates unchanged, and the connection is closed in either case.
				SqlUtil.HandleSqlException(exception);
			} finally {
				connection.Close();
			}
		}

		/// <summary>
		/// The deletePendingEmail flag is passed through to the procedure as a bit parameter.
		/// </summary>
		public static void LogEmailSendError(int emailId, string errorMessage, string stackTrace, bool deletePendingEmail) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.EmailProcessingErrorInsert");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailId", emailId, false));
			cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ErrorMessage", errorMessage, false));
			cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("StackTrace", stackTrace, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("DeletePendingEmail", deletePendingEmail, false));

			var connection = SqlConnectionFactory.Instance.Connection;
			cmd.Connection = connection;
			connection.Open();
			try {
				cmd.ExecuteNonQuery();
			} catch (SqlException exception) {
				SqlUtil.HandleSqlException(exception);
			} finally {
				connection.Close();
			}
		}

		private static Email CreateEmailFromReader(SqlDataReader reader) {
			// A null EmailTemplateTypeId becomes enum value 0 through GetValueOrDefault.
			var emailTemplateTypeIdNullableInt = SqlUtil.ReadNullableIntValue(reader, "EmailTemplateTypeId");

			var email = new Email(SqlUtil.ReadIntValue(reader, "EmailId"),
				SqlUtil.ReadNullableIntValue(reader, "ProjectId"),
				SqlUtil.ReadNullableIntValue(reader, "IntervalId"),
				SqlUtil.ReadNullableIntValue(reader, "SubjectId"),
				SqlUtil.ReadNullableIntValue(reader, "EmailTemplateId"),
				(EmailTemplateType)emailTemplateTypeIdNullableInt.GetValueOrDefault(),
				(EmailPriority)SqlUtil.ReadIntValue(reader, "PriorityId"),
				SqlUtil.ReadStringValue(reader, "SendTo"),
				SqlUtil.ReadStringValue(reader, "SentFrom"),
				SqlUtil.ReadStringValue(reader, "Subject"),
				SqlUtil.ReadStringValue(reader, "Body"),
				SqlUtil.ReadDateTimeValue(reader, "CreateDate"),
				SqlUtil.ReadNullableDateTimeValue(reader, "SentDate"),
				SqlUtil.ReadBit(reader, "IsPending"),
				SqlUtil.ReadBit(reader, "HasError"),
				SqlUtil.ReadStringValue(reader, "ErrorMessage"));

			return email;
		}

		/// <summary>
		/// Fills a placeholder DisplayUser from the current row and returns that row's EmailId so
		/// GetEmails can attach the user to the right email.
		/// </summary>
		private static int CreateUserFromReader(SqlDataReader reader, out DisplayUser user) {
			user = new DisplayUser(0, null, null, null, null, null);

			var emailId = SqlUtil.ReadIntValue(reader, "EmailId");
			user.UserId = SqlUtil.ReadIntValue(reader, "UserId");
			user.Username = SqlUtil.ReadStringValue(reader, "Username");
			user.FirstName = SqlUtil.ReadStringValue(reader, "FirstName", false);
			user.LastName = SqlUtil.ReadStringValue(reader, "LastName", false);
			user.EmailAddress = SqlUtil.ReadStringValue(reader, "EmailAddress");

			return emailId;
		}
	}
}
