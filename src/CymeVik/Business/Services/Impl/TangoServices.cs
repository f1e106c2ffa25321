/*
 * Wraps the Tango HTTP API used for rewards: credit cards, accounts and funding, catalogs,
 * exchange rates and orders. Each public method builds a URL from a configured base URL plus a
 * path suffix, picking the production or test base by the inProduction flag. It then adds a Basic
 * authorization header from the platform name and API key and calls the shared HttpClient. POST
 * calls convert HttpException through TangoServicesUtils.ConvertTangoException, while GET calls
 * let it propagate. Responses are returned as models, reduced to a single value, or mapped to
 * business objects.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CymeVik.Business.Config;
using CymeVik.Business.Rewards;
using CymeVik.Business.Rewards.Tango;
using CymeVik.Business.Services.Utils;
using CymeVik.Common.Http;
using CymeVik.Common.Http.Client;

namespace CymeVik.Business.Services.Impl
{
    public class TangoServices : ITangoServices
    {
        /// <summary>
        /// Used with the account id appended as a further path segment, giving
        /// {base}/accounts/{accountId}.
        /// </summary>
        private const string AccountsUrlSuffix = "accounts";

        /// <summary>
        /// Contains a {0} placeholder that CreateAccount fills with the group id after GetUrl has
        /// prepended the base URL.
        /// </summary>
        private const string AccountsPostUrlSuffix = "customers/{0}/accounts";

        private const string CatalogsUrlSuffix = "catalogs";

        private const string CreditCardsUrlSuffix = "creditCards";

        private const string ExchangeRatesUrlSuffix = "exchangerates";

        private const string FundingUrlSuffix = "creditCardDeposits";

        /// <summary>
        /// Combined with the group id and an accounts segment to list a group's accounts, giving
        /// {base}/customers/{groupId}/accounts.
        /// </summary>
        private const string GroupUrlSuffix = "customers";

        private const string OrdersUrlSuffix = "orders";

        /// <summary>
        /// Registers a card and returns only the Token field of the created card model, not the
        /// model itself.
        /// </summary>
        public async Task<string> AddCreditCard(string platform, string apiKey, TangoCreditCardPostModel model, bool inProduction = false)
        {
            var url = GetUrl(CreditCardsUrlSuffix, inProduction);
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            try
            {
                var newCardModel = await HttpClient.Post<TangoCreditCardPostModel, TangoCreditCardModel>(url, model, authorizationHeader).ConfigureAwait(false);
                return newCardModel.Token;
            }
            catch (HttpException ex)
            {
                // The converted exception is thrown in place of the HttpException, so callers
                // never see the raw HTTP error from this POST.
                throw TangoServicesUtils.ConvertTangoException(ex);
            }
        }

        public async Task<TangoAccountModel> CreateAccount(string platform, string apiKey, string groupId, string accountId, string name, bool inProduction = false)
        {
            var url = GetUrl(AccountsPostUrlSuffix, inProduction);
            // Formatting happens after GetUrl, so the result is
            // {base}/customers/{groupId}/accounts.
            url = string.Format(url, groupId);

            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            var newAccount = new TangoAccountPostModel()
            {
                AccountIdentifier = accountId,
                DisplayName = name
            };

            try
            {
                var account = await HttpClient.Post<TangoAccountPostModel, TangoAccountModel>(url, newAccount, authorizationHeader).ConfigureAwait(false);
                return account;
            }
            catch (HttpException ex)
            {
                throw TangoServicesUtils.ConvertTangoException(ex);
            }
        }

        /// <summary>
        /// Charges the given card token to add funds to the account under groupId. It returns the
        /// AmountCharged value from the response rather than the requested amount, and a null there
        /// comes back as null.
        /// </summary>
        public async Task<float?> FundAccount(string platform, string apiKey, string groupId, string accountId, string creditCardToken, double amount, bool inProduction = false)
        {
            var url = GetUrl(FundingUrlSuffix, inProduction);
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            var data = new TangoAccountFundingPostModel()
            {
                AccountIdentifier = accountId,
                Amount = amount,
                CreditCardToken = creditCardToken,
                CustomerIdentifier = groupId
            };

            try
            {
                var modelData = await HttpClient.Post<TangoAccountFundingPostModel, TangoAccountFundingResultModel>(url, data, authorizationHeader).ConfigureAwait(false);
                return modelData.AmountCharged;
            }
            catch (HttpException ex)
            {
                throw TangoServicesUtils.ConvertTangoException(ex);
            }
        }

        public async Task<System.Collections.Generic.IEnumerable<TangoCreditCardModel>> GetCreditCards(string platform, string apiKey, bool inProduction)
        {
            var url = GetUrl(CreditCardsUrlSuffix, inProduction);
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            // Unlike the POST methods, errors here are not converted, so an HttpException reaches
            // the caller unchanged.
            var cards = await HttpClient.Get<System.Collections.Generic.IEnumerable<TangoCreditCardModel>>(url, new[] { authorizationHeader }).ConfigureAwait(false);
            return cards;
        }

        /// <summary>
        /// The account response is read as raw JSON, and TangoServicesUtils extracts the balance
        /// from it, so no typed account model is involved.
        /// </summary>
        public async Task<float?> GetAccountBalance(string platform, string apiKey, string accountId, bool inProduction)
        {
            var url = $"{GetUrl(AccountsUrlSuffix, inProduction)}/{accountId}";
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            var accountContent = await HttpClient.Get<Newtonsoft.Json.Linq.JObject>(url, new[] { authorizationHeader }).ConfigureAwait(false);

            var balance = TangoServicesUtils.GetBalanceFromAccountContent(accountContent);
            return balance;
        }

        public async Task<TangoExchangeRatesModel> GetExchangeRates(string platform, string apiKey, bool inProduction)
        {
            var url = GetUrl(ExchangeRatesUrlSuffix, inProduction);
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            var rates = await HttpClient.Get<TangoExchangeRatesModel>(url, new[] { authorizationHeader }).ConfigureAwait(false);
            return rates;
        }

        /// <summary>
        /// This synchronous variant blocks on the GET with GetAwaiter().GetResult(), which rethrows
        /// a failure as the original exception rather than an AggregateException.
        /// </summary>
        public System.Collections.Generic.IEnumerable<TangoAccountModel> GetGroupAccountsNotAsync(string platform, string apiKey, string groupId, bool inProduction)
        {
            var url = $"{GetUrl(GroupUrlSuffix, inProduction)}/{groupId}/accounts";
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            var objects = HttpClient.Get<System.Collections.Generic.IEnumerable<TangoAccountModel>>(url, new[] { authorizationHeader }).GetAwaiter().GetResult();
            return objects;
        }

        /// <summary>
        /// Finds an order by its external reference in two requests. The first lists orders
        /// filtered by externalRefID and yields a reference order id, and the second fetches that
        /// order by id. A missing id returns null without the second request, and a null order also
        /// yields null. rewardTransactionId is only passed through to the business object.
        /// </summary>
        public async Task<RewardCardTransaction> GetOrder(string platform, string apiKey, int rewardTransactionId, Guid externalReferenceId, bool inProduction)
        {
            var ordersBaseUrl = GetUrl(OrdersUrlSuffix, inProduction);
            // The query uses the Guid that PlaceOrder sent as ExternalRefID.
            var url = $"{ordersBaseUrl}?externalRefID={externalReferenceId}";
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            var orderListContent = await HttpClient.Get<Newtonsoft.Json.Linq.JObject>(url, new[] { authorizationHeader }).ConfigureAwait(false);

            var referenceOrderId = TangoServicesUtils.GetReferenceOrderIdFromOrderListContent(orderListContent);
            if (string.IsNullOrEmpty(referenceOrderId))
            {
                return null;
            }

            var order = await HttpClient.Get<TangoOrderModel>($"{ordersBaseUrl}/{referenceOrderId}", new[] { authorizationHeader }).ConfigureAwait(false);
            return order?.ToBusinessObject(rewardTransactionId);
        }

        public async Task<System.Collections.Generic.IEnumerable<RewardCard>> GetRewardCards(string platform, string apiKey, bool inProduction)
        {
            var url = GetUrl(CatalogsUrlSuffix, inProduction);
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);

            var card = await HttpClient.Get<TangoCatalogModel>(url, new[] { authorizationHeader }).ConfigureAwait(false);
            // The whole catalog response is mapped into reward cards by a single ToBusinessObject
            // call.
            return card.ToBusinessObject();
        }

        public async Task<RewardCardTransaction> PlaceOrder(string platform, string apiKey, string groupId, string accountId, string cardId, double cardValue, int rewardTransactionId, Guid externalReferenceId, bool inProduction)
        {
            var url = GetUrl(OrdersUrlSuffix, inProduction);
            var authorizationHeader = HttpSecurityUtils.GetBasicAuthorizationHeader(platform, apiKey);
            // Sends cardId as Utid and cardValue as Amount, charged against accountId in group
            // groupId. The response is mapped with rewardTransactionId attached.
            var order = new TangoOrderPostModel()
            {
                Amount = cardValue,
                AccountIdentifier = accountId,
                CustomerIdentifier = groupId,
                Utid = cardId,
                ExternalRefID = externalReferenceId.ToString()
            };

            try
            {
                var definitions = await HttpClient.Post<TangoOrderPostModel, TangoOrderModel>(url, order, authorizationHeader).ConfigureAwait(false);
                return definitions.ToBusinessObject(rewardTransactionId);
            }
            catch (HttpException ex)
            {
                throw TangoServicesUtils.ConvertTangoException(ex);
            }
        }

        /// <summary>
        /// Selects TangoApiUrl or TangoTestApiUrl from the DB settings. If the settings object is
        /// null or the chosen URL is null or empty, a plain Exception naming the production flag is
        /// thrown before any request is sent. Otherwise the suffix is joined to the base with a
        /// single slash, as in {base}/orders.
        /// </summary>
        private static string GetUrl(string urlSuffix, bool inProduction)
        {
            var tangoEndpoint = inProduction ? ApplicationContext.CymeVikDbSettings?.TangoApiUrl : ApplicationContext.CymeVikDbSettings?.TangoTestApiUrl;

            if (string.IsNullOrEmpty(tangoEndpoint))
            {
                throw new Exception($"Tango Base URL for production = {inProduction}, not set in CymeVik DB configuration settings");
            }

            return $"{tangoEndpoint}/{urlSuffix}";
        }
    }
}
