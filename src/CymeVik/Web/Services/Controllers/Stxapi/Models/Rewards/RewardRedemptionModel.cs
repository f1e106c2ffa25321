using System;
using CymeVik.Business.Rewards;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards
{
    /// <summary>
    /// A subject's request to spend reward points (Amount) on a reward card of a given value.
    /// </summary>
    public class RewardRedemptionModel
    {
        public string CardId { get; set; }

        public double CardValue { get; set; }

        public int Amount { get; set; }

        /// <summary>
        /// The amount is left to the purchase, which sets it from the expected points.
        /// </summary>
        public RewardTransaction ToRewardTransaction(int projectId, int subjectId)
        {
            return new RewardTransaction
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                ActionDate = DateTime.Now,
                Type = RewardTransactionType.RewardCardOrder,
                TypeId = (int)RewardTransactionType.RewardCardOrder
            };
        }
    }
}
