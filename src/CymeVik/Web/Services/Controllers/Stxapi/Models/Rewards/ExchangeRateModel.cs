namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Rewards
{
    /// <summary>
    /// The rate from one currency to another.
    /// </summary>
    public class ExchangeRateModel
    {
        public double Rate { get; set; }
    }
}
