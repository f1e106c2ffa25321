/*
 * Runs one database create or patch job at a time on a background thread and keeps a log of its
 * steps for callers to poll. A start method builds the processor under a lock, then StartProcessor
 * resets the error, the action list and the file logger, wires the three processor events, records
 * a Start entry and launches Run on a new thread. The event handlers append actions, store any
 * error and null the processor through Cleanup, and that null is what IsFinishedProcessing checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Batch
{
	public class BatchProcessManager
	{
        // Fields
		private readonly IList<SqlScriptProcessorAction> _actions = new List<SqlScriptProcessorAction>();
        private readonly Logger _logger = LogFactory.GetApplicationLogger(LogType.File);

        /// <summary>
        /// Acts as the busy flag: it is non-null from a start call until the Completed or Error
        /// handler runs Cleanup.
        /// </summary>
        private DatabaseProcessBase _dbProcessor;
        private static readonly BatchProcessManager _instance = new BatchProcessManager();
        private Thread _thread;


		#region Properties

		/// <summary>
		/// Singleton instance of the Batch Process Manager.
		/// </summary>
		public static BatchProcessManager Instance
		{
			get { return _instance; }
		}

		public IList<SqlScriptProcessorAction> Actions 
		{
            // Returns a copy taken under the lock, so callers can enumerate it while the worker
            // keeps adding entries.
            get { lock (this) { return new List<SqlScriptProcessorAction>(_actions); } }
		}

		/// <summary>
		/// The Error encountered while processing
		/// </summary>
		public Exception Error { get; private set; }

		public bool IsFinishedProcessing
		{
            get { lock (this) { return _dbProcessor == null; } }
		}

		#endregion

		public void ClearError()
		{
			Error = null;
		}

		/// <summary>
		/// Get the Log of processed scripts and actions.
		/// </summary>
		public string GetActionLog()
		{
			var builder = new StringBuilder();

			// Iterates the Actions snapshot rather than _actions, so the loop neither holds the
			// lock nor sees the list change mid-enumeration.
			foreach (SqlScriptProcessorAction action in Actions)
			{
				builder.AppendLine(FormatMessage(action));
			}

			// The stack trace goes after the action lines and only when the Error handler has
			// stored an exception.
			if (Error != null)
			{
				builder.AppendLine(ExceptionUtils.FormatStackTraceForDisplay(Error));
			}

			return builder.ToString();
		}

		public void StartDatabaseCreate(SqlLoginContext context)
		{
			string connString = ApplicationContext.CymeVikSettings.DbConnectionString;
			string ddlFullPath = UrlUtils.MapPath("~/_content/sql/ddl.sql");
			string procsFullPath = UrlUtils.MapPath("~/_content/sql/storedProcedures.sql");

			lock (this)
			{
				// A second start call of either kind while a job is running is ignored without any
				// signal to the caller.
				if (_dbProcessor == null)
				{
					_dbProcessor = new DatabaseCreator(connString, ddlFullPath, procsFullPath, context);
					StartProcessor("Create");
				}
			}
		}

		/// <summary>
		/// Start up the database patch process.
		/// This will run in a separate thread, poll the status 
		/// and get the result.
		/// </summary>
		public void StartDatabasePatch(SqlLoginContext context)
		{
			// Get the patch script <applicationRoot>/_content/sql/patch.sql
			string connString = ApplicationContext.CymeVikSettings.DbConnectionString;
			string patchFullPath = UrlUtils.MapPath("~/_content/sql/patch.sql");
			string procsFullPath = UrlUtils.MapPath("~/_content/sql/storedProcedures.sql");

			lock (this)
			{
				if (_dbProcessor == null)
				{
					_dbProcessor = new DatabasePatcher(connString, patchFullPath, procsFullPath, context);
					StartProcessor("Patch");
				}
			}
		}

		#region Private

		private void StartProcessor(string actionName)
		{
			// The reset runs before the thread starts, so entries and errors from a previous run
			// are dropped.
			ClearError();
			_actions.Clear();
			_logger.Clear();

			// Handlers go onto the new processor built for this run, so they do not pile up on one
			// object across runs.
			_dbProcessor.Completed += DbProcessor_Completed;
			_dbProcessor.Error += DbProcessor_Error;
			_dbProcessor.ItemProcessed += DbProcessor_ItemProcessed;

			// Add the start item
			AddSqlScriptProcessorAction(new SqlScriptProcessorAction(SqlAction.Start, SqlObjectType.None, actionName));

			// Start returns at once, and the caller learns the outcome by polling
			// IsFinishedProcessing, Actions and Error.
			_thread = new Thread(_dbProcessor.Run);
			_thread.Start();
		}

		private static string FormatMessage(SqlScriptProcessorAction action)
		{
			string message = "";

			// Action kinds without a case, such as None, leave the message as an empty string.
			switch (action.SqlAction)
			{
				case SqlAction.Start:
					message = string.Format("Started {0} {1}", action.ObjectType, action.Name);
					break;
				case SqlAction.Create:
					message = string.Format("Created {0} {1}", action.ObjectType, action.Name);
					break;
				case SqlAction.Executed:
					message = string.Format("Executed {0} {1}", action.ObjectType, action.Name);
					break;
				case SqlAction.Grant:
					message = string.Format("Granted {0} {1}", action.ObjectType, action.Name);
					break;
				case SqlAction.Skipped:
					message = string.Format("Skipped {0} {1}", action.ObjectType, action.Name);
					break;
			}

			return message;
		}

		private void AddSqlScriptProcessorAction(SqlScriptProcessorAction sqlScriptProcessorAction)
		{
			lock (this)
			{
				_actions.Add(sqlScriptProcessorAction);
			}

			// The file log write happens outside the lock, so only the list update is serialized.
			_logger.Log(sqlScriptProcessorAction.ToString());
		}

		private void Cleanup()
		{
			lock (this)
			{
				_dbProcessor = null;
				_thread = null;
			}
		}

		#endregion

		#region EventHandlers

		private void DbProcessor_Completed(object sender, SqlScriptProcessorEventArgs e)
		{
			// Both footer entries are added before Cleanup, so they are already in the list when
			// IsFinishedProcessing turns true.
			AddSqlScriptProcessorAction(new SqlScriptProcessorAction(SqlAction.None, SqlObjectType.None, "", "------------------------------------------------------------"));
			AddSqlScriptProcessorAction(new SqlScriptProcessorAction(SqlAction.None, SqlObjectType.None, "", "This log has been written to " + _logger.LogFileName));
			Cleanup();
		}

		private void DbProcessor_Error(object sender, SqlScriptProcessorEventArgs e)
		{
			// Error is stored before Cleanup, so a poller that sees the job finished can already
			// read it.
			Error = e.Error;
            _logger.Log(e.Error);
			Cleanup();
		}

		private void DbProcessor_ItemProcessed(object sender, SqlScriptProcessorEventArgs e)
		{
			lock (this)
			{
				// AddSqlScriptProcessorAction takes the same lock again, which does not block
				// because Monitor locks are reentrant for the owning thread.
				AddSqlScriptProcessorAction(e.Action);
			}
		}

		#endregion
	}
}
