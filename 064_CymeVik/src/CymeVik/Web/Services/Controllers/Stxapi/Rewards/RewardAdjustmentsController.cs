/*
 * Records a manual reward adjustment for a subject in a project by converting the posted model and
 * adding it through the reward transaction service.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Rewards
{
    using System.Web.Http;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards;
    using CymeVik.Web.Services.Core;
    using CymeVik.Web.UI.Security;

    public class RewardAdjustmentsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.RewardsWrite)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/rewards/adjustments")]
        public void Post(int projectId, int subjectId, RewardAdjustmentModel model)
        {
            var rewardTransaction = model.ToBusinessObject(projectId, subjectId);

            // The caller's id is set after conversion, so the acting user comes from the principal
            // and not from the request body.
            rewardTransaction.UserId = CymeVikPrincipal.Current.UserId;

            ServiceLocator<IRewardTransactionServices>.Instance.Add(rewardTransaction);
        }
    }
}
