/*
 * Builds an order request from a RewardCardTransaction. The account and customer identifiers come
 * from the arguments, the amount and card id come from the transaction, and the external reference
 * is the transaction id as text.
 */
using System.Diagnostics.CodeAnalysis;

namespace CymeVik.Business.Rewards.Tango
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class TangoOrderPostModel
	{
		public TangoOrderPostModel()
		{
		}

		public TangoOrderPostModel(RewardCardTransaction transaction, string tangoGroupId, string tangoAccountId)
		{
			AccountIdentifier = tangoAccountId;
			Amount = transaction.Amount;
			CustomerIdentifier = tangoGroupId;
			// For example, RewardTransactionId 42 gives ExternalRefID "42".
			ExternalRefID = transaction.RewardTransactionId.ToString();
			Utid = transaction.CardId;
		}

		public string AccountIdentifier { get; set; }
		public double Amount { get; set; }
		public string CustomerIdentifier { get; set; }
		public string ExternalRefID { get; set; }
		/// <summary>
		/// The property is getter-only and starts as false, so every request carries SendEmail
		/// false and callers cannot change it.
		/// </summary>
		public bool SendEmail { get; } = false;
		public string Utid { get; set; }
	}
}
