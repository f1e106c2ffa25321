/*
 * Declares reward operations: listing a project's reward cards and exchange rates, reading and
 * clearing Tango configurations, purchasing a card, and validating a customer's Tango project
 * properties.
 */
using CymeVik.Business.Rewards;
using CymeVik.Common.Core.Errors;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CymeVik.Business.Services
{
  public interface IRewardServices
  {
    void ClearTangoConfigurationCache();

    /// <summary>
    /// The rate is nullable, so callers must handle the case where none is returned.
    /// </summary>
    double? GetRewardCardExchangeRate(int projectId, string fromCurrencyCode, string toCurrencyCode);

    IEnumerable<RewardCard> GetRewardCards(int projectId);

    IList<TangoConfiguration> GetTangoConfigurations();

    /// <summary>
    /// This is the only asynchronous member of the interface.
    /// </summary>
    Task<RewardCardTransaction> PurchaseRewardCard(RewardTransaction rewardTransaction, string cardId, double cardValue, int expectedRewardPoints);

    CymeVikError ValidateTangoProjectProperties(int customerId, string groupId, string accountId, bool inProduction);
  }
}
