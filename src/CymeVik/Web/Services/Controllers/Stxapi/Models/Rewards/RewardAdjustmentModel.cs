using System;
using CymeVik.Business.Rewards;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards
{
    /// <summary>
    /// A manual change to a subject's reward points, with the reason for it.
    /// </summary>
    public class RewardAdjustmentModel
    {
        public int Amount { get; set; }

        public string Reason { get; set; }

        public int? EncounterId { get; set; }

        /// <summary>
        /// Project and subject come from the route; the caller sets the user.
        /// </summary>
        public RewardTransaction ToBusinessObject(int projectId, int subjectId)
        {
            return new RewardTransaction
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                EncounterId = EncounterId,
                ActionDate = DateTime.Now,
                Amount = Amount,
                Reason = Reason,
                // Type and TypeId are separate properties, so both are set.
                Type = RewardTransactionType.Adjustment,
                TypeId = (int)RewardTransactionType.Adjustment
            };
        }
    }
}
