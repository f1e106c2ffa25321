/*
 * Maps an order response into a RewardCardTransaction with its credentials. ToBusinessObject
 * copies the account, card, amounts, currency and order ids, then turns each credential into a
 * RewardCardCredential numbered by its position in the list. The nested charge, denomination and
 * reward objects hold only data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace CymeVik.Business.Rewards.Tango
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class TangoOrderModel
	{
		public string AccountIdentifier { get; set; }
		public TangoAmountCharged AmountCharged { get; set; }
		public DateTime CreatedAt { get; set; }
		public TangoDenomination Denomination { get; set; }
		public string ExternalRefID { get; set; }
		public TangoReward Reward { get; set; }
		public string ReferenceOrderID { get; set; }
		public string Utid { get; set; }

		public RewardCardTransaction ToBusinessObject(int rewardTransactionId)
		{
			// AmountCharged, Denomination and Reward are dereferenced, so each must be non-null.
			// Amount takes Total and CardValue takes Value. A missing ExchangeRate becomes 1, and
			// an ExternalRefID that is not a GUID, such as "42", becomes Guid.Empty.
			var rewardCardTransaction = new RewardCardTransaction
			{
				AccountId = AccountIdentifier,
				Amount = AmountCharged.Total,
				CardId = Utid,
				CardValue = AmountCharged.Value,
				CurrencyCode = Denomination.CurrencyCode,
				ExchangeRate = AmountCharged.ExchangeRate ?? 1,
				ExternalOrderId = ReferenceOrderID,
				ExternalReferenceId = Guid.TryParse(ExternalRefID, out var refIdGuid) ? refIdGuid : Guid.Empty,
				PaymentDate = CreatedAt,
				RewardTransactionId = rewardTransactionId
			};

			var index = 0;

			// Materialised once here, so every enumeration of Credentials sees the same numbers.
			IEnumerable<RewardCardCredential> credentials = Reward.CredentialList.Select(credential =>
			{
				// index++ passes the current value and then advances it, so three credentials get
				// indices 0, 1 and 2 in list order.
				return credential.ToBusinessObject(rewardTransactionId, index++);
			}).ToList();

			rewardCardTransaction.Credentials = credentials;

			return rewardCardTransaction;
		}
	}

	public class TangoAmountCharged
	{
		public double? ExchangeRate { get; set; }
		/// <summary>
		/// Fee is read from the response but is not copied by ToBusinessObject.
		/// </summary>
		public double Fee { get; set; }
		public double Total { get; set; }
		public double Value { get; set; }
	}

	public class TangoDenomination
	{
		public string CurrencyCode { get; set; }
		public double Value { get; set; }
	}

	public class TangoReward
	{
		public IEnumerable<TangoCredential> CredentialList { get; set; }
	}

	public class TangoCredential
	{
		public string CredentialType { get; set; }
		public string Label { get; set; }
		public string Type { get; set; }
		public string Value { get; set; }

		/// <summary>
		/// Only Label and Value are copied, together with the transaction id and index;
		/// CredentialType and Type are dropped.
		/// </summary>
		public RewardCardCredential ToBusinessObject(int rewardTransactionId, int index)
		{
			return new RewardCardCredential
			{
				RewardTransactionId = rewardTransactionId,
				CredentialIndex = index,
				Label = Label,
				Value = Value
			};
		}
	}
}
