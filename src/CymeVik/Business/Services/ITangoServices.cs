using CymeVik.Business.Rewards;
using CymeVik.Business.Rewards.Tango;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Calls to the Tango reward API. platform and apiKey are sent with every call, and inProduction
  /// selects the environment.
  /// </summary>
  public interface ITangoServices
  {
    /// <summary>
    /// Returns a token for the credit card that was added.
    /// </summary>
    Task<string> AddCreditCard(string platform, string apiKey, TangoCreditCardPostModel model, bool inProduction = false);

    /// <summary>
    /// Creates an account within a group.
    /// </summary>
    Task<TangoAccountModel> CreateAccount(string platform, string apiKey, string groupId, string accountId, string name, bool inProduction = false);

    /// <summary>
    /// Funds an account from a stored card token. A null result means no amount was returned.
    /// </summary>
    Task<float?> FundAccount(string platform, string apiKey, string groupId, string accountId, string creditCardToken, double amount, bool inProduction = false);
    
    /// <summary>
    /// Nullable balance.
    /// </summary>
    Task<float?> GetAccountBalance(string platform, string apiKey, string accountId, bool inProduction);

    /// <summary>
    /// Returns the exchange rates.
    /// </summary>
    Task<TangoExchangeRatesModel> GetExchangeRates(string platform, string apiKey, bool inProduction);

    /// <summary>
    /// Synchronous, unlike the other calls.
    /// </summary>
    IEnumerable<TangoAccountModel> GetGroupAccountsNotAsync(string platform, string apiKey, string groupId, bool inProduction);
    
    /// <summary>
    /// Looks up an order by the external reference Guid it was placed with; the result carries the reward transaction id.
    /// </summary>
    Task<RewardCardTransaction> GetOrder(string platform, string apiKey, int rewardTransactionId, System.Guid externalReferenceId, bool inProduction);
    
    /// <summary>
    /// externalReferenceId is a Guid sent with the order. Reusing one Guid for the same transaction
    /// lets a repeated order be recognised.
    /// </summary>
    Task<RewardCardTransaction> PlaceOrder(string platform, string apiKey, string groupId, string accountId, string cardId, double cardValue, int rewardTransactionId, System.Guid externalReferenceId, bool inProduction);

    /// <summary>
    /// Accesses Tango API to retrieve the list of available reward cards
    /// </summary>
    Task<IEnumerable<RewardCard>> GetRewardCards(string platform, string apiKey, bool inProduction);
  }
}
