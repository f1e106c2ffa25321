/*
 * Lists the properties of a reward card transaction as readonly PropertyMetadata fields, each
 * given a name, a flag, an optional number and a CLR type. Every entry in this class passes true
 * for the flag. Only the string entries carry a number.
 */
using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region RewardCardTransactionBase metadata
	
	public class RewardCardTransactionMetadata : MetadataBase<RewardCardTransactionMetadata>
	{	
		public RewardCardTransactionMetadata()
		{
		}
		
		public readonly PropertyMetadata RewardTransactionId = new PropertyMetadata("RewardTransactionId", true, null, typeof(int)); 

		public readonly PropertyMetadata AccountId = new PropertyMetadata("AccountId", true, 80, typeof(string)); 

		/// <summary>
		/// Amount, CardValue and ExchangeRate are typed double, so they pass null for the number
		/// like the other non-string entries.
		/// </summary>
		public readonly PropertyMetadata Amount = new PropertyMetadata("Amount", true, null, typeof(double)); 

		public readonly PropertyMetadata CardId = new PropertyMetadata("CardId", true, 80, typeof(string)); 

		public readonly PropertyMetadata CardValue = new PropertyMetadata("CardValue", true, null, typeof(double)); 

		/// <summary>
		/// CurrencyCode passes 3, the smallest number here; AccountId, CardId and ExternalOrderId
		/// each pass 80.
		/// </summary>
		public readonly PropertyMetadata CurrencyCode = new PropertyMetadata("CurrencyCode", true, 3, typeof(string)); 

		public readonly PropertyMetadata ExchangeRate = new PropertyMetadata("ExchangeRate", true, null, typeof(double)); 

		public readonly PropertyMetadata ExternalOrderId = new PropertyMetadata("ExternalOrderId", true, 80, typeof(string)); 

		/// <summary>
		/// ExternalReferenceId is typed Guid, while ExternalOrderId above it is a string.
		/// </summary>
		public readonly PropertyMetadata ExternalReferenceId = new PropertyMetadata("ExternalReferenceId", true, null, typeof(Guid)); 

		public readonly PropertyMetadata PaymentDate = new PropertyMetadata("PaymentDate", true, null, typeof(DateTime));
	}
	
	#endregion
	
}
