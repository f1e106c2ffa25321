namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards
{
    /// <summary>
    /// A subject's reward point balance (or the points earned on one encounter).
    /// </summary>
    public class RewardSummaryModel
    {
        public int Points { get; set; }
    }
}
