/*
 * Holds the exchange rates returned by the rewards service. Each row pairs a base currency with a
 * reward currency and keeps the rate as text, which ExchangeRateCache parses after keeping only
 * rows whose reward currency is USD.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace CymeVik.Business.Rewards.Tango
{
	public class TangoExchangeRatesModel
	{
		public IEnumerable<ExchangeRate> ExchangeRates { get; set; }
	}

	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class ExchangeRate
	{
		public string BaseCurrency { get; set; }
		public string BaseFx { get; set; }
		public string RewardCurrency { get; set; }

		/// <summary>
		/// Shows all three fields on one line, with the rate as its raw text.
		/// </summary>
		public override string ToString()
		{
			return $"Base Currency: {BaseCurrency}, Reward Currency {RewardCurrency}, Exchange Rate: {BaseFx}";
		}
	}
}
