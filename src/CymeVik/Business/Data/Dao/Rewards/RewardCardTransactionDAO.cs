/*
 * Reads and writes reward card transaction rows. Reads run precompiled LINQ expressions from the
 * nested LinqQuery class through CompiledQueryExecutor on a data context with object tracking
 * switched off. The insert goes through a stored procedure command built from the entity's fields.
 * Each public method takes a SqlContext; for reads a non-null one lends its connection and
 * transaction to the data context so the query joins the caller's work, while null gets a fresh
 * data context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Rewards;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Rewards
{
    public static class RewardCardTransactionDAO
    {
        /// <summary>
        /// Yields the row with the matching RewardTransactionId, or null when there is none,
        /// because the query ends in FirstOrDefault.
        /// </summary>
        internal static RewardCardTransaction Get(int rewardTransactionId, SqlContext context)
        {
            using (SubjectDataContext db = GetDataContextForSelect(context))
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetQuery, rewardTransactionId);
            }
        }

        public static IList<RewardCardTransaction> GetList(int projectId, int subjectId, SqlContext context)
        {
            using (SubjectDataContext db = GetDataContextForSelect(context))
            {
                // ToList runs the query while the data context is still open; returning the lazy
                // sequence would leave it to run after the using block has disposed the context.
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetListQuery, projectId, subjectId).ToList();
            }
        }

       /// <summary>
       /// The command is built before any connection work, then initialized by a SqlContext created
       /// from the caller's one. An exception from the procedure goes to HandleException instead of
       /// escaping directly, so whether the caller sees it depends on that handler.
       /// </summary>
       public static void Insert(RewardCardTransaction entity, SqlContext context)
        {
            var command = CreateInsertCommand(entity);

            using (var linkedSqlContext = new SqlContext(context))
            {
                linkedSqlContext.InitializeCommand(command);

                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    linkedSqlContext.HandleException(ex);
                }
            }
        }

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // we currently have no child objects to eagerly load.
            if (childDepth > 0)
                childDepth = 0;

            var loadOptions = LoadOptionsCache.Get("RewardCardTransactionDAO", childDepth);

            if (loadOptions != null)
                return loadOptions;

            loadOptions = new DataLoadOptions();
            // The method returns the instance that Add hands back, not necessarily the one just
            // created.
            loadOptions = LoadOptionsCache.Add("RewardCardTransactionDAO", childDepth, loadOptions);

            return loadOptions;
        }

        private static SubjectDataContext GetDataContextForUpdate()
        {
            var context = new SubjectDataContext();
            context.DeferredLoadingEnabled = false;
            return context;
        }

        /// <summary>
        /// With a SqlContext, the data context reuses its connection and transaction so changes
        /// commit or roll back with the caller's work.
        /// </summary>
        private static SubjectDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
                return GetDataContextForUpdate();

            var context = new SubjectDataContext(sqlContext.Connection);
            context.Transaction = sqlContext.Transaction;
            context.DeferredLoadingEnabled = false;

            return context;
        }

        private static SubjectDataContext GetDataContextForSelect()
        {
            var context = new SubjectDataContext();
            // With tracking off, LINQ to SQL keeps no change-tracking copies of loaded rows and
            // this context cannot submit changes, so it suits reads only.
            context.ObjectTrackingEnabled = false;
            return context;
        }

        private static SubjectDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
                return GetDataContextForSelect();

            var context = new SubjectDataContext(sqlContext.Connection);
            context.Transaction = sqlContext.Transaction;
            context.ObjectTrackingEnabled = false;

            return context;
        }

        private static SqlCommand CreateInsertCommand(RewardCardTransaction entity)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.RewardCardTransactionInsert");

            // Parameter names, types and sizes (80-character varchars, a 3-character currency
            // code) must line up with the stored procedure's declared parameters.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RewardTransactionId", entity.RewardTransactionId));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("AccountId", 80, entity.AccountId));
            cmd.Parameters.Add(SqlUtil.CreateDecimalParam("Amount", entity.Amount));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("CardId", 80, entity.CardId));
            cmd.Parameters.Add(SqlUtil.CreateDecimalParam("CardValue", entity.CardValue));
            cmd.Parameters.Add(SqlUtil.CreateCharParam("CurrencyCode", 3, entity.CurrencyCode));
            cmd.Parameters.Add(SqlUtil.CreateDecimalParam("ExchangeRate", entity.ExchangeRate));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ExternalOrderId", 80, entity.ExternalOrderId));
            cmd.Parameters.Add(SqlUtil.CreateUniqueIdentifierParam("ExternalReferenceId", entity.ExternalReferenceId));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("PaymentDate", entity.PaymentDate));

            return cmd;
        }

        /// <summary>
        /// Queries expressed as lambda
        /// Please keep in a static class because it contains cached delegates
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<SubjectDataContext, int, RewardCardTransaction>> GetQuery =
            (db, rewardTransactionId) => db.RewardCardTransaction
                .FirstOrDefault(rct => rct.RewardTransactionId == rewardTransactionId);

            /// <summary>
            /// Card rows are found through an inner join to their parent reward transaction, whose
            /// ProjectId and SubjectId drive the filter; a card row without a matching parent is
            /// never returned.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, IQueryable<RewardCardTransaction>>> GetListQuery =
            (db, projectId, subjectId) => db.RewardTransaction
                .Join(db.RewardCardTransaction,
                    rt => rt.RewardTransactionId,
                    rct => rct.RewardTransactionId,
                    (rt, rct) => new { rt, rct })
                .Where(al => al.rt.ProjectId == projectId && al.rt.SubjectId == subjectId)
                .Select(al => al.rct);
        }
    }
}
