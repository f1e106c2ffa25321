/*
 * Redeems subject rewards for a reward card. The posted model becomes a reward transaction, the
 * caller is stamped as its user, and the reward service's asynchronous purchase result is wrapped
 * in a RewardCardTransactionModel.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Rewards
{
    using System;
    using System.Threading.Tasks;
    using System.Web.Http;
    using CymeVik.Business.Rewards;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards;
    using CymeVik.Web.Services.Core;
    using CymeVik.Web.UI.Security;

    public class RewardRedemptionsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SubjectReward)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/rewards/redemptions")]
        public async Task<RewardCardTransactionModel> Post(int projectId, int subjectId, RewardRedemptionModel model)
        {
            var rewardTransaction = model.ToRewardTransaction(projectId, subjectId);

            rewardTransaction.UserId = CymeVikPrincipal.Current.UserId;

            // The card id, card value and amount go to PurchaseRewardCard as separate arguments,
            // alongside the transaction built from the same model.
            return new RewardCardTransactionModel(await ServiceLocator<IRewardServices>.Instance.PurchaseRewardCard(rewardTransaction, model.CardId, model.CardValue, model.Amount));
        }
    }
}
