/*
 * Retries reward card orders that are still queued as pending by placing them with the Tango
 * service again. Each run reads the pending queue and drops entries whose card transaction already
 * exists. Every other entry is ordered again, and a successful order is completed through
 * RewardServices. A failed order stays queued until its reward transaction is older than the
 * assume-failure window. After that, failure processing runs with the error text and a fixed
 * friendly reason.
 */
using System;
using CymeVik.Business.Data.Dao.Rewards;
using CymeVik.Business.Rewards;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Impl;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Batch.Jobs
{
    public class ReconcileRewardCardOrdersJob : BatchJob
    {
        /// <summary>
        /// Read from settings once, when the class is first used, so later edits to
        /// RewardCardAssumeFailureMinutes do not change this field. For example, with 60 minutes,
        /// an order whose ActionDate is 10:00 is given up on after 11:00.
        /// </summary>
        internal static TimeSpan RewardCardAssumeFailureTimespan = TimeSpan.FromMinutes(Config.ApplicationContext.CymeVikSettings.RewardCardAssumeFailureMinutes);

        /// <summary>
        /// Passed as the friendly reason for every assumed failure, whatever the actual error was.
        /// </summary>
        private const string Http503FriendlyReason = "Reward partner server unavailable";
        
        public ReconcileRewardCardOrdersJob(TimeSpan interval)
            : base(JobType.ReconcileRewardCardOrders, interval)
        {
        }

        protected override ProcessingError Process()
        {
            // One context spans the whole queue walk; the Tango calls themselves do not use it.
            using (var ctx = new SqlContext(false))
            {
                var pendingRewards = PendingRewardCardTransactionDAO.GetList(ctx);
                foreach (var pendingReward in pendingRewards)
                {
                    var rewardTransactionId = pendingReward.RewardTransactionId;
                    if (null != RewardCardTransactionDAO.Get(rewardTransactionId, ctx))
                    {
                        // Marked an order as complete. Delete from the queue
                        PendingRewardCardTransactionDAO.Delete(rewardTransactionId, ctx);
                        continue;
                    }

                    var rewardTransaction = RewardTransactionDAO.Get(rewardTransactionId, ctx);
                    // Returns null on success and an "Error: ..." text on any exception.
                    var errorMessage = ReconcileTangoOrder(rewardTransaction, pendingReward);

                    if (null != errorMessage)
                    {
                        // Only failed orders past the window are given up on. A failed order still
                        // inside the window is left in the queue and tried again on the next run.
                        if (rewardTransaction.ActionDate + RewardCardAssumeFailureTimespan < DateTime.Now)
                        {
                            // we're past the reward card assume failure threshold, so assume the order has failed.
                            Loggers.HighPriority.Info("ReconcileRewardCardOrdersJob: Failure processing for pending Tango order for RewardTransactionId {0}.",
                                rewardTransaction.RewardTransactionId);
                            PendingRewardCardTransactionDAO.PendingRewardCardPurchaseFailureProcessing(rewardTransactionId, errorMessage, Http503FriendlyReason, ctx);
                        }
                    }
                }
            }

            return null;
        }

        private static string ReconcileTangoOrder(RewardTransaction rewardTransaction, PendingRewardCardTransaction pendingCardTransaction)
        {
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(rewardTransaction.ProjectId);

            Loggers.HighPriority.Info("ReconcileRewardCardOrdersJob: Found pending reward card order for RewardTransactionId {0}. Trying to order with Tango.",
                                      rewardTransaction.RewardTransactionId);

            try
            {
                var result = PlaceTangoOrder(rewardTransaction, pendingCardTransaction, project);
                RewardServices.CompleteRewardCardPurchase(project, rewardTransaction, result);
                Loggers.HighPriority.Info(
                        "ReconcileRewardCardOrdersJob: Successfully reconciled order for RewardTransactionId {0}.",
                        rewardTransaction.RewardTransactionId);

                return null;
            }
            catch (Exception ex)
            {
                Loggers.HighPriority.Error(ex, "ReconcileRewardCardOrdersJob: Exception trying to place Tango Order for RewardTransactionId {0}.",
                                           rewardTransaction.RewardTransactionId);

                // The message is prefixed and returned instead of thrown, so one failing order
                // does not stop the rest of the queue.
                return "Error: " + ex.Message;
            }
        }

        private static RewardCardTransaction PlaceTangoOrder(RewardTransaction rewardTransaction,
            PendingRewardCardTransaction pendingCardTransaction, Business.ProjectsNS.IProject project)
        {
            // The queued entry's InProduction flag chooses the credentials, the account id and the
            // group id alike.
            var inProduction = pendingCardTransaction.InProduction;
            var (platformName, apiKey) = RewardServices.GetPlatformAndApiKeyForCustomer(project.CustomerId, inProduction);
            var accountId = RewardUtils.GetAccountId(project, inProduction);

            var groupId = RewardUtils.GetGroupId(project, inProduction);

            var amount = pendingCardTransaction.CardValue;
            var cardId = pendingCardTransaction.CardId;
            // The reward transaction id goes to Tango as the reference id, alongside the pending
            // entry's external reference id.
            var referenceTransactionId = rewardTransaction.RewardTransactionId;

            var externalRefId = pendingCardTransaction.ExternalReferenceId;

            // Blocks on the async call so the synchronous Process can use the result. Any
            // exception from the service surfaces here and is caught in ReconcileTangoOrder.
            return ServiceLocator<ITangoServices>.Instance
                .PlaceOrder(platformName, apiKey, groupId, accountId, cardId,
                            amount, referenceTransactionId, externalRefId, inProduction)
                            .GetAwaiter().GetResult();
        }
    }
}
