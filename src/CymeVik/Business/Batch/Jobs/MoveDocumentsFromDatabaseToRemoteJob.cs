/*
 * Moves stored document content out of the database to remote storage, one document per
 * transaction, for customers flagged for both remote-document features. Process exits at once when
 * no remote path is configured. Otherwise it opens one connection, shared by every lookup and
 * transfer, and for each qualifying customer walks the documents not yet remote. Each run has a
 * fixed time budget: once the budget is exceeded, or the job is aborted, the job asks the
 * scheduler to restart it and returns. The first failed transfer ends the run and is returned as
 * the job's error.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Documents;
using CymeVik.Business.Documents;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Batch.Jobs
{
    public class MoveDocumentsFromDatabaseToRemoteJob : BatchJob
    {

        /// <summary>
        /// Serves both as the time budget for one run and as the delay passed to RestartJob when
        /// that budget runs out.
        /// </summary>
        private const int SecondsAllowedToRun = 15;

        public MoveDocumentsFromDatabaseToRemoteJob()
            : base(JobType.MoveDocumentsToRemoteJob)
        {}

        protected override ProcessingError Process()
        {
            if (string.IsNullOrEmpty(ApplicationContext.CymeVikDbSettings.RemoteDocumentPath))
                return null;

            var documentServices = ServiceLocator<IDocumentServices>.Instance;
            var totalStopwatch = System.Diagnostics.Stopwatch.StartNew();
            using (var directConnection = SqlConnectionFactory.Instance.Connection)
            {
                directConnection.Open();
                // Both lookups use the already-open connection. A customer is processed only if it
                // appears in both lists, which the Any check below enforces.
                var customerIdsWithRemoteDocTransfer = ServiceLocator<ICustomerServices>.Instance.HasAbVersion("RemoteDocTransfer", directConnection);
                var customerIdsWithOverride = ServiceLocator<ICustomerServices>.Instance.HasAbVersion("RemoteDocuments", directConnection);
                foreach (var customerId in customerIdsWithRemoteDocTransfer)
                {
                    if (!customerIdsWithOverride.Any(c => c == customerId))
                    {
                        continue;
                    }

                    foreach (var globalId in GetNonRemoteGlobalIds(customerId, documentServices, directConnection))
                    {
                        // Checked before each document, so a transfer that has started always
                        // finishes. ProcessRanTooLong is true only past the budget, for example at
                        // 15.2 seconds elapsed against a budget of 15.
                        if (Abort || ProcessRanTooLong(totalStopwatch, SecondsAllowedToRun))
                        {
                            // Returns null rather than an error, so hitting the time limit counts
                            // as a normal run. The next run queries the non-remote ids again and
                            // carries on from there.
                            CymeVikScheduler.Instance.RestartJob(JobType.MoveDocumentsToRemoteJob, TimeSpan.FromSeconds(SecondsAllowedToRun));
                            return null;
                        }

                        var processingError = TransferDocument(customerId, globalId, documentServices, directConnection);
                        if (null != processingError)
                        {
                            return processingError;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps the shared connection in a SqlContext only for the id query. The full id list is
        /// returned before any transfer starts.
        /// </summary>
        private static IList<Guid> GetNonRemoteGlobalIds(int customerId, IDocumentServices documentServices, SqlConnection connection)
        {
            using (var sqlContext = new SqlContext(connection))
            {
                return documentServices.GetNonRemoteGlobalIds(customerId, sqlContext);
            }
        }

        internal static bool ProcessRanTooLong(System.Diagnostics.Stopwatch stopwatch, int secondsAllowedToRun)
        {
            return stopwatch.Elapsed.TotalSeconds > secondsAllowedToRun;
        }

        internal static ProcessingError TransferDocument(int customerId, Guid globalId, IDocumentServices documentServices, SqlConnection connection)
        {
            // Each document gets its own transaction on the shared connection, so a failure rolls
            // back only that document's save.
            var transaction = connection.BeginTransaction();
            var sqlContext = new SqlContext(transaction, null);
            try
            {
                // The document is read twice: the first read supplies its keys and the second its
                // content stream. CopyKeys puts the keys onto the copy that carries the stream
                // before it is saved.
                var originalDocument = documentServices.GetDocument(globalId, sqlContext);
                var document = documentServices.GetDocumentWithStream(globalId, sqlContext);
                document.CopyKeys(originalDocument);
                DocumentDAO.SaveDocument(1, customerId, document, true, sqlContext);
                transaction.Commit();
            }
            catch (Exception e)
            {
                transaction.Rollback();
                Loggers.HighPriority.Error(e, "Exception trying transfer document {0}.", globalId);
                return new ProcessingError(e);
            }
            finally
            {
                // Runs on both the commit and the rollback path.
                sqlContext?.Dispose();
            }
            return null;
        }
    }
}
