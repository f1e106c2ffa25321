/*
 * Returns the rate between the two route-supplied card values for a project, as given by the
 * reward service.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Rewards
{
    using System.Web.Http;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards;
    using CymeVik.Web.Services.Core;

    public class RewardCardExchangeRateController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Administrator, UserPermission.SubjectReward, UserPermission.Subject, UserPermission.RewardsRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/rewards/cards/exchange-rates/{from}/to/{to}")]
        public ExchangeRateModel Get(int projectId, string from, string to)
        {
            var exchangeRate = ServiceLocator<IRewardServices>.Instance.GetRewardCardExchangeRate(projectId, from, to);

            // When the service has no rate, the action returns null instead of a model with a zero
            // rate.
            return exchangeRate.HasValue
                ? new ExchangeRateModel { Rate = exchangeRate.Value }
                : null;
        }
    }
}
