/*
 * Lists the reward cards for a project, mapping each one from the reward service into a
 * RewardCardModel.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Rewards
{
    using System.Collections.Generic;
    using System.Web.Http;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards;
    using CymeVik.Web.Services.Core;
    using System.Linq;

    public class RewardCardsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Administrator, UserPermission.SubjectReward, UserPermission.Subject, UserPermission.RewardsRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/rewards/cards")]
        public IEnumerable<RewardCardModel> Get(int projectId)
        {
            // The route's customerId is not bound to a parameter, so only projectId selects the
            // cards. The Select stays lazy until the response is serialized.
            return ServiceLocator<IRewardServices>.Instance.GetRewardCards(projectId)
                .Select(c => new RewardCardModel(c));
        }
    }
}
