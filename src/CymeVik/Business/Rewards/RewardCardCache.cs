/*
 * Keeps one lazily loaded reward card list per platform in a process-wide ConcurrentDictionary and
 * fetches it through ITangoServices on first use. GetRewardCard searches that list, returning null
 * when no CardId matches, and Reset empties the whole cache.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.Rewards
{
    public static class RewardCardCache
    {
        public static IEnumerable<RewardCard> GetRewardCardList(
            string platform,
            string apiKey,
            bool inProduction)
        {
            try
            {
                // The key is the platform alone, so apiKey and inProduction only take effect on
                // the first load for that platform. Lazy ensures only the stored wrapper's fetch
                // runs, even if concurrent GetOrAdd calls build extra wrappers.
                return Cache.GetOrAdd(platform, _ => GetCards(platform, apiKey, inProduction)).Value;
            }
            catch
            {
                // Lazy keeps a thrown exception, so the entry is removed before rethrowing, which
                // lets the next call retry the fetch.
                Cache.TryRemove(platform, out _);

                throw;
            }
        }

        public static RewardCard GetRewardCard(
            string platform,
            string apiKey,
            string cardId,
            bool inProduction)
        {
            return GetRewardCardList(platform, apiKey, inProduction)
                .FirstOrDefault(c => c.CardId == cardId);
        }

        public static void Reset() => Cache.Clear();

        private static Lazy<IEnumerable<RewardCard>> GetCards(
            string platform,
            string apiKey,
            bool inProduction)
        {
            // GetResult blocks the calling thread until the asynchronous call finishes and
            // rethrows its exception directly, not wrapped in an AggregateException.
            return new Lazy<IEnumerable<RewardCard>>(
                () => ServiceLocator<ITangoServices>.Instance.GetRewardCards(platform, apiKey, inProduction).GetAwaiter().GetResult());
        }

        private static readonly ConcurrentDictionary<string, Lazy<IEnumerable<RewardCard>>> Cache =
            new ConcurrentDictionary<string, Lazy<IEnumerable<RewardCard>>>();
    }
}
