/*
 * Holds the result of a funding call; its amounts and fee percent are float, while the request's
 * Amount is double.
 */
using System.Diagnostics.CodeAnalysis;

namespace CymeVik.Business.Rewards.Tango
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class TangoAccountFundingResultModel
	{
		public string AccountNumber { get; set; }

		public float Amount { get; set; }

		public float AmountCharged { get; set; }

		public float FeePercent { get; set; }

		public string ReferenceDepositID { get; set; }

		public string Status { get; set; }
	}
}
