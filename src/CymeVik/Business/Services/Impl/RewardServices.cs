/*
 * Sells reward cards to subjects through the provider behind ITangoServices and reports which
 * cards and exchange rates are available. Each public call loads the cached ProjectValue, uses the
 * project status to choose the production or test side, and gets the platform and API key from the
 * customer's TangoConfiguration. PurchaseRewardCard validates the request and, in one SqlContext,
 * reads the balance, inserts a negative RewardTransaction and a pending row, then places the
 * order. A second context then corrects the point debit to the charged amount, stores the card
 * transaction and its credentials, and deletes the pending row. The configuration list is a static
 * Lazy shared by all instances and replaced whenever it must be reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CymeVik.Business.Data.Dao.Rewards;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Rewards;
using CymeVik.Business.Rewards.Tango;
using CymeVik.Business.Services.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http.Client;
using CymeVik.Data.Core;
using ProjectManager = CymeVik.Business.ProjectsNS.ProjectManager;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

namespace CymeVik.Business.Services.Impl
{
    public class RewardServices : IRewardServices
    {
        /// <summary>
        /// The first read of Value runs the DAO query once for the whole process. A failed load
        /// stays cached as an exception in the default Lazy mode, so the reload methods install a
        /// new Lazy rather than changing this one.
        /// </summary>
        internal static Lazy<IList<TangoConfiguration>> TangoConfigurations = new Lazy<IList<TangoConfiguration>>(() => TangoConfigurationDAO.GetList(null));

        /// <summary>
        /// The configuration is looked up again on every call, and inProduction decides whether
        /// RewardUtils returns the production or the test platform and key.
        /// </summary>
        public static (string platform, string apiKey) GetPlatformAndApiKeyForCustomer(int customerId, bool inProduction)
        {
            TangoConfiguration tangoConfiguration = RewardUtils.GetTangoConfiguration(customerId);

            string platform = RewardUtils.GetPlatform(tangoConfiguration, inProduction);
            string apiKey = RewardUtils.GetApiKey(tangoConfiguration, inProduction);

            return (platform, apiKey);
        }

        /// <summary>
        /// Passing false, false skips the status and test-account checks. Redemption must still be
        /// enabled, RewardPointsPerDollar set and the group ids present. The nullable rate from
        /// ExchangeRateCache is returned unchanged.
        /// </summary>
        public double? GetRewardCardExchangeRate(int projectId, string fromCurrencyCode, string toCurrencyCode)
        {
            ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            ValidateProjectConfiguration(projectValue, false, false);
            bool inProduction = RewardUtils.IsInProduction(projectValue.Status);

            var (platform, apiKey) = GetPlatformAndApiKeyForCustomer(projectValue.CustomerId, inProduction);
            return ExchangeRateCache.GetExchangeRate(platform, apiKey, fromCurrencyCode, toCurrencyCode, inProduction);
        }

        /// <summary>
        /// Validation is the same as for exchange rates. The list comes from RewardCardCache, keyed
        /// by platform, API key and environment.
        /// </summary>
        public IEnumerable<RewardCard> GetRewardCards(int projectId)
        {
            ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            ValidateProjectConfiguration(projectValue, false, false);
            bool inProduction = RewardUtils.IsInProduction(projectValue.Status);

            var (platform, apiKey) = GetPlatformAndApiKeyForCustomer(projectValue.CustomerId, inProduction);
            return RewardCardCache.GetRewardCardList(platform, apiKey, inProduction);
        }

        /// <summary>
        /// If the load throws, a fresh Lazy is installed before the rethrow, so the next call
        /// queries again instead of rethrowing the cached failure.
        /// </summary>
        public IList<TangoConfiguration> GetTangoConfigurations()
        {
            try
            {
                return TangoConfigurations.Value;
            }
            catch
            {
                TangoConfigurations = new Lazy<IList<TangoConfiguration>>(() => TangoConfigurationDAO.GetList(null));
                throw;
            }
        }

        /// <summary>
        /// Replacing the Lazy discards the cached list, and the next GetTangoConfigurations call
        /// reloads it from the DAO.
        /// </summary>
        public void ClearTangoConfigurationCache()
        {
            TangoConfigurations = new Lazy<IList<TangoConfiguration>>(() => TangoConfigurationDAO.GetList(null));
        }

        /// <summary>
        /// For a card in a currency other than USD, the points come from an exchange rate. With
        /// cardValue 20 and a cached rate of 0.75 to USD, 15 dollars go to ConvertDollarsToPoints.
        /// The balance check uses that estimate, but the stored debit uses expectedRewardPoints.
        /// </summary>
        public async Task<RewardCardTransaction> PurchaseRewardCard(
            RewardTransaction rewardTransaction,
            string cardId,
            double cardValue,
            int expectedRewardPoints)
        {
            ProjectValue project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(rewardTransaction.ProjectId);
            bool inProduction = RewardUtils.IsInProduction(project.Status);
            // This has to run before validation. It sets TangoTestAccountId on the same cached
            // ProjectValue, which the requireTestAccount check reads on a project's first test
            // order.
            await CreateTangoTestAccountIfNeeded(project);

            var (platform, apiKey) = GetPlatformAndApiKeyForCustomer(project.CustomerId, inProduction);
            RewardCard rewardCard = GetRewardCard(project.CustomerId, cardId, inProduction);
            // This throws WebApiException if the project status is not Analysis, DataCollection or
            // Test, if configuration is missing, or if the value is outside the card's range.
            PurchaseRewardCardPreprocessingValidation(rewardCard, cardValue, expectedRewardPoints, project);

            // GetValueOrDefault cannot give 0 here, because validation has already rejected a
            // missing RewardPointsPerDollar.
            int estimatedRewardPoints =
                GetEstimatedRewardPoints(platform, apiKey, rewardCard.CurrencyCode, cardValue, project.RewardPointsPerDollar.GetValueOrDefault(), inProduction);
            ValidateExpectedRewardPoints(rewardCard.CurrencyCode, expectedRewardPoints, estimatedRewardPoints);

            // The debit is stored as a negative point count. CompleteRewardCardPurchase may later
            // replace it with points recomputed from the amount actually charged.
            rewardTransaction.Amount = -expectedRewardPoints;
            rewardTransaction.OriginalAmount = -expectedRewardPoints;

            RewardCardTransaction tangoOrder;
            // The context's transaction is passed on to PlaceTangoOrder, which may roll it back,
            // so the balance read, both inserts and the order attempt share one unit of work.
            using (var context = new SqlContext(true))
            {
                int subjectRewardPoints =
                    RewardTransactionDAO.GetRewardPoints(rewardTransaction.ProjectId, rewardTransaction.SubjectId, context);
                // Sufficiency is judged against the estimate, not the caller's expected points. In
                // USD those two already had to match.
                ValidateSubjectHasSufficientRewardPoints(estimatedRewardPoints, subjectRewardPoints);

                Guid externalReferenceId = Guid.Empty;
                
                try
                {
                    // The transaction insert must come first, because the pending insert reads
                    // rewardTransaction.RewardTransactionId. That insert returns the Guid given to
                    // PlaceOrder as the external reference.
                    RewardTransactionDAO.Insert(rewardTransaction, context);
                    externalReferenceId = PendingRewardCardTransactionDAO.Insert(
                        rewardTransaction.RewardTransactionId, cardId, cardValue, inProduction, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }

                // The order is placed before the context is disposed. A failure known to have
                // created no order can then undo the debit and the pending row, while other
                // failures rethrow with those rows left in the open transaction.
                tangoOrder = await PlaceTangoOrder(
                    rewardTransaction, cardId, cardValue, externalReferenceId, project, inProduction, context);
            }

            // This runs only after a successful order, in a new SqlContext of its own.
            CompleteRewardCardPurchase(project, rewardTransaction, tangoOrder);

            return tangoOrder;
        }

        /// <summary>
        /// Returns null when accountId is among the group's accounts and an error value otherwise.
        /// A 404 is reported against the group id, a 401 against the platform or key, and any other
        /// HttpException as unhandled.
        /// </summary>
        public CymeVikError ValidateTangoProjectProperties(int customerId, string groupId, string accountId, bool inProduction)
        {
            var (platform, apiKey) = GetPlatformAndApiKeyForCustomer(customerId, inProduction);
            try
            {
                IEnumerable<TangoAccountModel> tangoAccountModels =
                    ServiceLocator<ITangoServices>.Instance.GetGroupAccountsNotAsync(platform, apiKey, groupId, inProduction);

                // The null-conditional comparison with true makes a null account list count as no
                // match.
                return tangoAccountModels?.Any(a => a.AccountIdentifier == accountId) == true
                    ? null
                    : ErrorDefinition.General.InvalidParameterValue.ToError("Account Id", accountId);
            }
            catch (HttpException he)
            {
                if (HttpStatusCode.NotFound == he.StatusCode)
                {
                    return ErrorDefinition.General.InvalidParameterValue.ToError("Group Id", groupId);
                }
                if (HttpStatusCode.Unauthorized == he.StatusCode)
                {
                    return ErrorDefinition.General.InvalidParameterValue.ToError(
                        "Platform or API Key", platform);
                }
                return ErrorDefinition.General.UnhandledException.ToError(he);
            }
        }
        
        /// <summary>
        /// Points are recomputed from the amount the provider charged. If that differs from the
        /// stored debit, the RewardTransaction is updated before the card transaction and
        /// credentials are saved and the pending row is deleted, all in one context.
        /// </summary>
        internal static void CompleteRewardCardPurchase(ProjectValue project, RewardTransaction rewardTransaction, RewardCardTransaction cardTransaction)
        {
            int recalculatedRewardPoints = -1 *
                RewardUtils.ConvertDollarsToPoints(project.RewardPointsPerDollar.GetValueOrDefault(), cardTransaction.Amount);
            
            using (var context = new SqlContext(true))
            {
                try
                {
                    if (rewardTransaction.Amount != recalculatedRewardPoints)
                        RewardTransactionDAO.UpdateRewardPoints(rewardTransaction.RewardTransactionId, recalculatedRewardPoints, context);
                    
                    RewardCardTransactionDAO.Insert(cardTransaction, context);
                    RewardCardCredentialDAO.InsertList(cardTransaction.Credentials, context);
                    PendingRewardCardTransactionDAO.Delete(cardTransaction.RewardTransactionId, context);
                }
                catch (Exception e)
                {
                    context.HandleException(e);
                }
            }
        }

        /// <summary>
        /// The test-side platform and key are always used (inProduction false). An account is
        /// created in the test group, a credit card is registered on it, and the account is funded
        /// by that amount. The return value is the account identifier reported by the provider.
        /// </summary>
        internal async Task<string> CreateFundedTangoTestAccount(
            int customerId,
            string testGroupId,
            string accountIdToCreate,
            string accountName,
            double amount)
        {
            ITangoServices tangoServices = ServiceLocator<ITangoServices>.Instance;

            var (platform, apiKey) = GetPlatformAndApiKeyForCustomer(customerId, false);
            var account = await tangoServices.CreateAccount(platform, apiKey, testGroupId, accountIdToCreate, accountName);
            var tangoCreditCardPostModel = new TangoCreditCardPostModel
            {
                AccountIdentifier = account.AccountIdentifier,
                CustomerIdentifier = testGroupId,
                Label = $"{accountName}-credit-card"
            };
            string creditCardId = await tangoServices.AddCreditCard(platform, apiKey, tangoCreditCardPostModel);
            await tangoServices.FundAccount(platform, apiKey, testGroupId, account.AccountIdentifier, creditCardId, amount);

            return account.AccountIdentifier;
        }

        /// <summary>
        /// Creates the Tango test account, funds it with 1000 USD, and saves the test values.
        /// </summary>
        /// <param name="project">The project for which the test account is being set up.</param>
        /// <remarks>
        /// When testing, we need to be able to place orders. For that, we need to fund a Tango account with USD.
        /// This method will create a "test account" for the study (if one doesn't already exist), fund it, and
        /// use it when placing test orders.
        /// <para/>
        /// Note that since this method happens as part of the first test order, orders must be placed with
        /// <c>USD</c> as the currency code for the first order. If an order were to be attempted in some other
        /// currency first, it would fail (even if there was $1000 of USD in the account) due to a lack of exchange
        /// rate to convert the point value of the transaction to the desired currency.
        /// </remarks>
        private async Task CreateTangoTestAccountIfNeeded(ProjectValue projectValue)
        {
            // Production projects never get a test account. A project that already has a test
            // account id is left untouched, so the account is created at most once per cached
            // project.
            if (RewardUtils.IsInProduction(projectValue.Status) || !string.IsNullOrEmpty(projectValue.TangoTestAccountId))
                return;

            string uniqueId = GuidUtils.ShortGuid();

            // For customer 7 and project 12, the requested id is c7-p12- followed by the short
            // GUID. The account name also ends in that GUID.
            string accountIdToCreate = $"c{projectValue.CustomerId}-p{projectValue.ProjectId}-{uniqueId}";
            string accountName = $"{projectValue.ProjectName}-{uniqueId}";

            string testGroupId = RewardUtils.GetGroupId(projectValue, false);

            // The variable is overwritten with the identifier the provider returned, so the id
            // that gets saved is the provider's and not the requested one.
            accountIdToCreate = await CreateFundedTangoTestAccount(projectValue.CustomerId, testGroupId, accountIdToCreate, accountName, 1000);

            // The cached ProjectValue is updated in place for use later in this purchase. The
            // project record is then reloaded and saved through IProjectServices so the id
            // persists.
            projectValue.TangoTestAccountId = accountIdToCreate;

            var pm = ProjectManager.SelectData(1, projectValue.CustomerId, projectValue.ProjectId);
            pm.TangoTestAccountId = accountIdToCreate;
            ServiceLocator<IProjectServices>.Instance.Update(1, pm);
        }

        /// <summary>
        /// USD cards use a rate of 1 with no cache lookup. Any other currency without a rate to USD
        /// throws InvalidCurrencyCode, so a missing rate never falls through as zero.
        /// </summary>
        private static int GetEstimatedRewardPoints(
            string platform, string apiKey, string currencyCode, double cardValue, int rewardPointsPerDollar, bool inProduction)
        {
            double? currentToUsdRate = currencyCode == "USD"
                ? 1
                : ExchangeRateCache.GetExchangeRate(platform, apiKey, currencyCode, "USD", inProduction);

            if (!currentToUsdRate.HasValue)
                throw new WebApiException(ErrorDefinition.Reward.InvalidCurrencyCode.ToError(currencyCode));

            double cardValueInUsd = cardValue * currentToUsdRate.Value;

            return RewardUtils.ConvertDollarsToPoints(rewardPointsPerDollar, cardValueInUsd);
        }

        /// <exception cref="WebApiException">The card id was invalid.</exception>
        private static RewardCard GetRewardCard(int customerId, string cardId, bool inProduction)
        {
            // The card is looked up in the same environment-specific cache that GetRewardCards
            // reads, and an unknown cardId becomes an InvalidRewardCard error.
            var (platform, apiKey) = GetPlatformAndApiKeyForCustomer(customerId, inProduction);
            RewardCard rewardCard = RewardCardCache.GetRewardCard(platform, apiKey, cardId, inProduction);

            if (rewardCard == null)
                throw new WebApiException(ErrorDefinition.Reward.InvalidRewardCard.ToError(cardId));
            
            return rewardCard;
        }

        /// <summary>
        /// Places a Tango order and returns the <see cref="RewardCardTransaction"/> representing it.
        /// </summary>
        /// <exception cref="CymeVikException">An error occurred while attempting the order.</exception>
        private static async Task<RewardCardTransaction> PlaceTangoOrder(
            RewardTransaction rewardTransaction,
            string cardId,
            double cardValue,
            Guid externalReferenceId,
            ProjectValue project,
            bool inProduction,
            SqlContext sqlContext)
        {
            // Only CymeVikException is caught here. The transaction is rolled back only when the
            // wrapped HttpException status means no order could have been created, and the
            // exception is rethrown in every case.
            try
            {
                var (platform, apiKey) = GetPlatformAndApiKeyForCustomer(project.CustomerId, inProduction);
                string accountId = RewardUtils.GetAccountId(project);
                string groupId = RewardUtils.GetGroupId(project);

                var tangoOrder = await ServiceLocator<ITangoServices>.Instance.PlaceOrder(
                    platform, apiKey, groupId, accountId, cardId, cardValue, rewardTransaction.RewardTransactionId, externalReferenceId, inProduction);
                return tangoOrder;
            }
            catch (CymeVikException e)
            {
                if (e.InnerException is HttpException he && TangoServicesUtils.TangoOrderDefinitelyNotCreated(he.StatusCode))
                    sqlContext.RollbackTransaction();

                throw;
            }
        }

        /// <summary>
        /// Validation that can be done before doing any provider-specific validation.
        /// </summary>
        /// <exception cref="WebApiException">An error occurred.</exception>
        private static void PurchaseRewardCardPreprocessingValidation(
            RewardCard rewardCard,
            double cardValue,
            int expectedRewardPoints,
            ProjectValue project)
        {
            // Both flags are true here, so an active status and, outside production, a test
            // account id are also required.
            ValidateProjectConfiguration(project, true, true);
            ValidateInputParameters(rewardCard, cardValue, expectedRewardPoints);
        }
        
        /// <summary>
        /// Checks that the expected reward points match the reward point value of the
        /// card, according to the currency to USD rate and reward point value stored in the library.
        /// </summary>
        /// <exception cref="WebApiException">There were reward point discrepancies.</exception>
        private static void ValidateExpectedRewardPoints(string currencyCode, int expectedRewardPoints, int estimatedRewardPoints)
        {
            // We cannot check reward point consistency for every card because the exchange rate changes over time.
            if (currencyCode == "USD" && expectedRewardPoints != estimatedRewardPoints)
                throw new WebApiException(ErrorDefinition.Reward.IncorrectExpectedRewardPoints.ToError(
                    currencyCode, estimatedRewardPoints));
        }
        
        /// <exception cref="WebApiException">The subject does not have enough reward points.</exception>
        private static void ValidateSubjectHasSufficientRewardPoints(int requiredRewardPoints, int availableRewardPoints)
        {
            // Math.Abs allows the required count to be given as either sign. With 500 required and
            // 400 available it throws, while 400 against 400 passes.
            if (Math.Abs(requiredRewardPoints) > availableRewardPoints)
                throw new WebApiException(ErrorDefinition.Reward.InsufficientRewardPoints.ToError(
                    availableRewardPoints, requiredRewardPoints));
        }

        /// <exception cref="WebApiException">The project was improperly configured.</exception>
        private static void ValidateProjectConfiguration(ProjectValue project, bool requireActiveProject, bool requireTestAccount)
        {
            // Every configuration problem is collected so that one WebApiException reports them
            // all, instead of stopping at the first one.
            var errors = new List<CymeVikError>();

            // Redemption needs both the rewards flag and the redemption flag.
            if (!project.UseRewards || !project.AllowRewardRedemption)
            {
                errors.Add(ErrorDefinition.Reward.RewardRedemptionNotEnabledForProject.ToError(project.ProjectId));
            }
            
            if (requireActiveProject &&
                    project.Status != ProjectStatus.Analysis &&
                    project.Status != ProjectStatus.DataCollection &&
                    project.Status != ProjectStatus.Test)
            {
                errors.Add(ErrorDefinition.Reward.InvalidProjectStatus.ToError(project.Status.ToString()));
            }

            if (!project.RewardPointsPerDollar.HasValue)
                errors.Add(ErrorDefinition.Reward.MissingProjectConfigurationValue.ToError("RewardPointsPerDollar"));

            // Production projects are checked for the production account and group ids, and all
            // others for the test group id and, when asked, the test account id.
            if (RewardUtils.IsInProduction(project.Status))
            {
                if (project.TangoAccountId == null)
                    errors.Add(ErrorDefinition.Reward.MissingProjectConfigurationValue.ToError("TangoAccountId"));

                if (project.TangoGroupId == null)
                    errors.Add(ErrorDefinition.Reward.MissingProjectConfigurationValue.ToError("TangoGroupId"));
            }
            else
            {
                if (requireTestAccount && project.TangoTestAccountId == null)
                    errors.Add(ErrorDefinition.Reward.MissingProjectConfigurationValue.ToError("TangoTestAccountId"));

                if (project.TangoTestGroupId == null)
                    errors.Add(ErrorDefinition.Reward.MissingProjectConfigurationValue.ToError("TangoTestGroupId"));
            }
            
            if (errors.Count > 0)
                throw new WebApiException(errors);
        }
        
        /// <exception cref="WebApiException">An error occurred.</exception>
        private static void ValidateInputParameters(RewardCard rewardCard, double cardValue, int expectedRewardPoints)
        {
            // Range limits come from the card. A value equal to MinValue or MaxValue is accepted.
            if (cardValue > rewardCard.MaxValue)
                throw new WebApiException(ErrorDefinition.Reward.CardValueGreaterThanMax.ToError(
                    cardValue, rewardCard.MaxValue));

            if (cardValue < rewardCard.MinValue)
                throw new WebApiException(ErrorDefinition.Reward.CardValueLessThanMin.ToError(
                    cardValue, rewardCard.MinValue));

            // The caller sends points as a positive count, which PurchaseRewardCard later negates
            // to record the debit.
            if (expectedRewardPoints <= 0)
                throw new WebApiException(ErrorDefinition.Reward.InvalidExpectedRewardPoints.ToError(expectedRewardPoints));
        }
    }
}
