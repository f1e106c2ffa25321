using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Data.Dao.Rewards;
using CymeVik.Business.Rewards;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Services.Impl
{
    public class RewardTransactionServices : IRewardTransactionServices
    { 
        /// <summary>
        /// <inheritdoc cref="IBaseServices{T}.Add" path="//*[not(self::exception|self::returns)]"/>
        /// </summary> 
        /// 
        /// <param name="entity">A <see cref="RewardTransaction"/> representing the transaction to add.</param>
        /// 
        /// <exception cref="WebApiException">The project the reward transaction is to given was not using rewards.</exception>
        public void Add(RewardTransaction entity, SqlContext context = null)
        { 
            if (!ServiceLocator<ICacheServices>.Instance.GetProjectValue(entity.ProjectId).UseRewards)
                throw new WebApiException(ErrorDefinition.Reward.RewardsNotEnabledForProject.ToError(entity.ProjectId));
            
            RewardTransactionDAO.Insert(entity, context);
        }

        public IList<RewardTransaction> GetEncounterList(int projectId, int subjectId, int encounterId)
        {
            return RewardTransactionDAO.GetEncounterList(projectId, subjectId, encounterId, null);
        }

        public int GetEncounterRewardPoints(int projectId, int subjectId, int encounterId)
        {
            return RewardTransactionDAO.GetEncounterList(projectId, subjectId, encounterId, null).Sum(t => t.Amount);
        }

        public IList<RewardTransaction> GetList(int projectId, int subjectId)
        {
            using (var context = new SqlContext())
            {
                var rewardTransactions = RewardTransactionDAO.GetList(projectId, subjectId, context);
                var cardTransactions = RewardCardTransactionDAO.GetList(projectId, subjectId, context);
                var cardCredentials = RewardCardCredentialDAO.GetList(projectId, subjectId, context);
                var pendingCardTransactions = PendingRewardCardTransactionDAO.GetList(projectId, subjectId, context);
                var failedCardTransactions = PendingRewardCardTransactionDAO.GetFailedList(projectId, subjectId, context);
        
                AddChildrenToRewardTransactions(rewardTransactions, cardTransactions, cardCredentials, pendingCardTransactions, failedCardTransactions);
                return rewardTransactions;
            }
        }
        
        public IList<RewardTransaction> GetProjectList(int projectId, SqlContext context)
        {
            return RewardTransactionDAO.GetList(projectId, null, context);
        }
        
        /// <summary>
        /// Returns the reward point balance for the given subject.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <param name="context">The context to use to generate the reward point balance.</param>
        /// <returns>The reward point balance.</returns>
        public int GetRewardPoints(int projectId, int subjectId, SqlContext context)
        {
            return RewardTransactionDAO.GetRewardPoints(projectId, subjectId, context);
        }
        
        /// <param name="rewardTransactions">The current found list of reward transactions for a subject.</param>
        /// <param name="purchases">The found card transactions.</param>
        /// <param name="credentials">The credentials of the found purchases.</param>
        /// <param name="pending">The pending card transactions.</param>
        /// <param name="failed">The failed card transactions.</param>
        private static void AddChildrenToRewardTransactions(
            IList<RewardTransaction> rewardTransactions, 
            IEnumerable<RewardCardTransaction> purchases, 
            IList<RewardCardCredential> credentials, 
            IEnumerable<PendingRewardCardTransaction> pending, 
            IEnumerable<FailedRewardCardTransaction> failed)
        {
            foreach (RewardCardTransaction order in purchases)
            {
                order.Credentials = credentials.Where(c => c.RewardTransactionId == order.RewardTransactionId);
                rewardTransactions.First(t => t.RewardTransactionId == order.RewardTransactionId).CardTransaction = order;
            }

            foreach (PendingRewardCardTransaction pendingTransaction in pending)
            {
                rewardTransactions.First(t => t.RewardTransactionId == pendingTransaction.RewardTransactionId)
                        .PendingRewardCardTransaction = pendingTransaction;
            }

            foreach (FailedRewardCardTransaction failedTransaction in failed)
            {
                rewardTransactions.First(t => t.RewardTransactionId == failedTransaction.RewardTransactionId)
                        .FailedRewardCardTransaction = failedTransaction;
            }
        }
    }
}
