using System;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Errors;
using NLog;

namespace CymeVik.Data.Core {
	/// <summary>
	/// Wraps a connection and optional transaction. A context commits and closes only what it
	/// opened itself; borrowed ones are left to their owner.
	/// </summary>
	public sealed class SqlContext : IDisposable {
		public const System.Data.IsolationLevel DefaultIsolationLevel = System.Data.IsolationLevel.ReadCommitted;

		public SqlConnection Connection { get; set; }

		public SqlTransaction Transaction { get; set; }

		private readonly bool _didOpenConnection;
		private readonly bool _didBeginTransaction;
		private readonly IsolationLevel? _isolationLevelUsed;
		private bool _wasCloseConnectionCalled;
		private bool _didCommitOrRollbackTransaction;
		/// <summary>
		/// Can only be set to true, and the value spreads to every parent, so a nested rollback
		/// blocks the outer commit.
		/// </summary>
		internal bool DidCommitOrRollbackTransaction {
			get { return _didCommitOrRollbackTransaction; }
			set {
				if (!value) {
					throw new Exception("Cannot set property DidCommitOrRollbackTransaction to false");
				}
				_didCommitOrRollbackTransaction = true;
				if (ParentSqlContext != null) {
					ParentSqlContext.DidCommitOrRollbackTransaction = true;
				}
			}
		}

		public SqlContext ParentSqlContext { get; set; }

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// This context did not open the connection, so Dispose never closes it.
		/// </summary>
		public SqlContext(SqlConnection connection) {
			Connection = connection;

			SetStackFrame();
		}

		public SqlContext(bool useTransaction = false, IsolationLevel? isolationLevel = null) {
			Connection = SqlConnectionFactory.Instance.Connection;
			Connection.Open();
			_didOpenConnection = true;

			if (useTransaction) {
				var isolationLevelValue = isolationLevel ?? DefaultIsolationLevel;
				Transaction = Connection.BeginTransaction(isolationLevelValue);
				_isolationLevelUsed = isolationLevelValue;
				_didBeginTransaction = true;
			}

			SetStackFrame();
		}

		/// <summary>
		/// A null transaction makes this context open its own connection and always begin a
		/// transaction.
		/// </summary>
		public SqlContext(SqlTransaction transaction, IsolationLevel? isolationLevel = null) {
			// If the use passed in a valid transaction, we don't need to Commit or Close connection because they did that themselves
			// later when they were finished
			if (transaction != null) {
				Transaction = transaction;
				Connection = transaction.Connection;
				return;
			}

			Connection = SqlConnectionFactory.Instance.Connection;
			Connection.Open();
			_didOpenConnection = true;

			// If not, we are going to handle the transaction ourselves so we need to Commit or Close the connection when we are finished
			var isolationLevelValue = isolationLevel ?? DefaultIsolationLevel;
			Transaction = Connection.BeginTransaction(isolationLevelValue);
			_isolationLevelUsed = isolationLevelValue;
			_didBeginTransaction = true;

			SetStackFrame();
		}

		// Connects to the database if of a SqlContext is not passed in. Still Disposes of context in that situation.
		public SqlContext(SqlContext context, bool useTransaction = false, IsolationLevel? isolationLevel = null) {
			ParentSqlContext = context;
			// Allows for Simpler one-line SqlContexts
			// using (new SqlContext(context, context == null))
			if (context != null) {

				// A child that asks for a transaction cannot reuse a parent that has none.
				ThrowIfContextHasInvalidNullTransaction(context, useTransaction);

				Connection = context.Connection;
				Transaction = context.Transaction;
				// The child shares the parent's connection and transaction and owns neither, so
				// disposing it commits and closes nothing.
				return;
			}

			Connection = SqlConnectionFactory.Instance.Connection;
			Connection.Open();
			_didOpenConnection = true;

			if (useTransaction) {
				var isolationLevelValue = isolationLevel ?? DefaultIsolationLevel;
				Transaction = Connection.BeginTransaction(isolationLevelValue);
				_isolationLevelUsed = isolationLevelValue;
				_didBeginTransaction = true;
			}

			SetStackFrame();
		}

		/// <summary>
		/// Commit must come before close; closing with a transaction still open throws.
		/// </summary>
		public void Dispose() {
			CommitIfThisStartedTheTransaction();
			CloseConnectionIfThisOpenedTheConnection();

			// Helps ensure that if you do get an odd Dispose, it won't affect things as much
			ParentSqlContext = null;
		}

		/// <summary>
		/// Opens a connection without a transaction.
		/// </summary>
		public static void Execute(Action<SqlContext> action) {
			// This way we get the "no transaction" part
			new SqlContext().ExecuteAndDispose(action);
		}

		public static void Execute(SqlContext context, Action<SqlContext> action) {
			new SqlContext(context).ExecuteAndDispose(action);
		}

		public static void ExecuteTransaction(Action<SqlContext> action) {
			new SqlContext(true).ExecuteAndDispose(action);
		}

		public static void ExecuteTransaction(SqlContext context, Action<SqlContext> action) {
			new SqlContext(context, true).ExecuteAndDispose(action);
		}

		/// <summary>
		/// Exceptions are rolled back and rethrown by HandleException; Dispose still runs
		/// afterwards and closes the connection.
		/// </summary>
		internal void ExecuteAndDispose(Action<SqlContext> action) {
			try {
				action(this);
			} catch (Exception exception) {
				HandleException(exception);
			} finally {
				Dispose();
			}
		}

		public void InitializeCommand(SqlCommand command) {
			command.Connection = Connection;
			command.Transaction = Transaction;
		}

		public void RollbackTransaction() {
			if (!DidCommitOrRollbackTransaction) {
				CommitOrRollbackInternalTransaction(true);
			}
		}

		/// <summary>
		/// Always ends with a throw unless a SqlUtil handler returns normally for SQL errors.
		/// Rollback runs first so the transaction is ended before logging.
		/// </summary>
		public void HandleException(Exception exception) {
			if (!DidCommitOrRollbackTransaction) {
				CommitOrRollbackInternalTransaction(true);
			}

			// Log it before rethrowing
			Logger.Fatal(exception, exception.Message);


			// A WebApiException is rethrown wrapped, so HTTP errors such as 404 or 409 from this
			// layer keep their status.
			var webApiException = exception as WebApiException;
			if (webApiException != null) {
				// Rethrowing non-500 exceptions for WebApi
				// This prevents an exception thrown in the DAO layer from appearing as a 500
				// Exceptions like 404, 409, 400 can now be thrown from DAO layer for WebApi
				throw new WebApiException(webApiException);
			}

			var conflictException = exception as ChangeConflictException;
			if (conflictException != null) {
				SqlUtil.HandleSqlException(conflictException);
			}

			var sqlException = exception as SqlException;
			if (sqlException != null) {
				SqlUtil.HandleSqlException(sqlException);
			}

			var sceException = exception as CymeVikException;
			if (sceException != null) {
				throw new CymeVikException(sceException.Message, sceException.Error, sceException.ValidationMessage, sceException);
			}

			var exceptionInExceptionMessage = "Non-SQL exception during processing: " + exception.Message;
			// Any other exception is wrapped so the original stays as the inner exception.
			throw new Exception(exceptionInExceptionMessage, exception);
		}

		internal void CommitIfThisStartedTheTransaction() {
			if (_didBeginTransaction && !DidCommitOrRollbackTransaction) {
				CommitOrRollbackInternalTransaction(false);
			}
		}

		internal void CloseConnectionIfThisOpenedTheConnection() {
			if (_didBeginTransaction && !DidCommitOrRollbackTransaction) {
				throw new Exception("Closing connection not allowed until the transaction is Committed or RolledBack");
			}

			if (_didOpenConnection && !_wasCloseConnectionCalled) {
				// A pooled connection keeps its isolation level, so a non-default one is reset
				// before returning it to the pool.
				if (_isolationLevelUsed.HasValue && _isolationLevelUsed.Value != DefaultIsolationLevel) {
					SqlUtil.SetIsolationLevel(Connection, DefaultIsolationLevel);
				}
				Connection.Close();
				_wasCloseConnectionCalled = true;
			}
		}

		private void CommitOrRollbackInternalTransaction(bool rollback) {
			try {
				if (rollback) {
					Transaction?.Rollback();
				}
				else {
					Transaction?.Commit();
				}
			} catch (InvalidOperationException ioe) {

				// This means the Transaction has already been Rolled Back or Committed
				if (ioe.TargetSite == null || ioe.TargetSite.Name != "ZombieCheck") {
					throw;
				}
			}

			// Also set when Transaction is null, which lets a context without a transaction close.
			DidCommitOrRollbackTransaction = true;
		}

		private static void ThrowIfContextHasInvalidNullTransaction(SqlContext context, bool useTransaction) {
			// If the parent context was opened with transaction = false, we cannot call it with transaction = true in a child context
			// If transaction = true, make sure this Context also has a Transaction
			if (useTransaction && context.Transaction == null) {
				throw new Exception("Cannot pass in a SqlContext with no Transaction if parameter useTransaction is true");
			}
		}

		private void SetStackFrame() {

		}
	}
}
