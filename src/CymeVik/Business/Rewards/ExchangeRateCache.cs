/*
 * Looks up the exchange rate that converts a currency into USD, loading every USD rate for a
 * platform at most once and reusing it. Entries are keyed by platform alone, so the apiKey and
 * inProduction of the first call for a platform decide which rates are loaded until Reset clears
 * the cache or a failure removes that entry. A USD source returns 1 without touching the cache,
 * and a currency with no loaded rate returns null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Rewards.Tango;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

// ReSharper disable PossibleNullReferenceException

namespace CymeVik.Business.Rewards
{
	public static class ExchangeRateCache
	{
		public const string UsdCurrencyCode = "USD";

		/// <summary>
		/// Each value is a Lazy, so concurrent first calls for one platform share a single fetch:
		/// GetOrAdd may build extra Lazy objects, but only the stored one is ever evaluated.
		/// </summary>
		private static readonly ConcurrentDictionary<string, Lazy<IDictionary<string, double>>> Cache = new ConcurrentDictionary<string, Lazy<IDictionary<string, double>>>();

		public static double? GetExchangeRate(string platform, string apiKey, string fromCurrencyCode, string toCurrencyCode, bool inProduction)
		{
			// We only handle conversions that result in a USD value. All reward catalog items are provided in USD so that the currency codes match with other currencies.
			if (toCurrencyCode != UsdCurrencyCode)
				throw new Exception("The value for 'toCurrencyCode' must be USD");

			if (fromCurrencyCode == UsdCurrencyCode)
				return 1;

			try
			{
				// Reading Value runs the fetch on first use; for example, "EUR" returns the parsed
				// rate of the EUR row whose reward currency is USD.
				if (Cache.GetOrAdd(platform, _ => GetExchangeRates(platform, apiKey, inProduction)).Value.TryGetValue(fromCurrencyCode, out var value))
					return value;

				return null;
			}
			catch
			{
				// A Lazy that threw keeps rethrowing the same exception, so the entry is dropped
				// to let the next call fetch again.
				Cache.TryRemove(platform, out _);
				throw;
			}
		}

		public static void Reset()
		{
			Cache.Clear();
		}

		private static Lazy<IDictionary<string, double>> GetExchangeRates(string platform, string apiKey, bool inProduction)
		{
			return new Lazy<IDictionary<string, double>>(() => GetExchangeRatesDictionary(platform, apiKey, inProduction));
		}

		private static IDictionary<string, double> GetExchangeRatesDictionary(string platform, string apiKey, bool inProduction)
		{
			IDictionary<string, double> dictionary = new Dictionary<string, double>();

			// Blocks on the async service call, because the lazy factory must return a finished
			// dictionary.
			var exchangeRates = ServiceLocator<ITangoServices>.Instance.GetExchangeRates(platform, apiKey, inProduction).GetAwaiter().GetResult();

			foreach (var exchangeRate in exchangeRates.ExchangeRates.Where(er => er.RewardCurrency == UsdCurrencyCode))
			{
				// BaseFx is parsed with the current culture; rows that do not parse are left out,
				// so their lookup returns null, and a repeated BaseCurrency keeps the later row.
				if (double.TryParse(exchangeRate.BaseFx, out var value))
					dictionary[exchangeRate.BaseCurrency] = value;
			}

			return dictionary;
		}
	}
}
