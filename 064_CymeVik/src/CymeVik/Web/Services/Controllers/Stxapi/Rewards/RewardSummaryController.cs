/*
 * Reports a subject's reward points, either across the project or for one encounter. Both actions
 * ask the reward transaction service for a value and wrap it in a RewardSummaryModel.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Rewards
{
    using System.Web.Http;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards;
    using CymeVik.Web.Services.Core;

    public class RewardSummaryController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SubjectReward, UserPermission.RewardsWrite, UserPermission.Subject, UserPermission.RewardsRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/rewards/summary")]
        public RewardSummaryModel Get(int projectId, int subjectId)
        {
            // Points here cover the subject within the whole project. The route's customerId is
            // not bound to a parameter.
            var points = ServiceLocator<IRewardTransactionServices>.Instance.GetRewardPoints(projectId, subjectId);
            
            return new RewardSummaryModel { Points = points };
        }

        [CymeVikAuthorize(UserPermission.SubjectReward, UserPermission.RewardsWrite, UserPermission.Subject, UserPermission.RewardsRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/rewards/summary")]
        public RewardSummaryModel Get(int projectId, int subjectId, int encounterId)
        {
            // The encounter route reaches this overload, which asks for the points of the given
            // encounter only.
            var points = ServiceLocator<IRewardTransactionServices>.Instance.GetEncounterRewardPoints(projectId, subjectId, encounterId);

            return new RewardSummaryModel { Points = points };
        }        
    }
}
