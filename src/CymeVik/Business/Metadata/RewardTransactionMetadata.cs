/*
 * Describes each property of a reward transaction as a readonly PropertyMetadata field with a
 * name, a flag, an optional number and a CLR type. RewardTransactionId, EncounterId,
 * VariableGroupId, OriginalAmount and Reason pass false for the flag; the rest pass true. Reason
 * is the only string entry, so it is the only one with a number, 120.
 */
using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region RewardTransactionBase metadata
	
	public class RewardTransactionMetadata : MetadataBase<RewardTransactionMetadata>
	{	
		public RewardTransactionMetadata()
		{
		}
		
		public readonly PropertyMetadata RewardTransactionId = new PropertyMetadata("RewardTransactionId", false, null, typeof(int)); 

		public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int)); 

		public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int)); 

		public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int)); 

		public readonly PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof(int)); 

		public readonly PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", false, null, typeof(int)); 

		public readonly PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime)); 

		/// <summary>
		/// Amount here is typed int, whereas the reward card transaction metadata types its Amount
		/// as double. OriginalAmount uses the same int type but passes false for the flag.
		/// </summary>
		public readonly PropertyMetadata Amount = new PropertyMetadata("Amount", true, null, typeof(int)); 

		public readonly PropertyMetadata OriginalAmount = new PropertyMetadata("OriginalAmount", false, null, typeof(int)); 

		public readonly PropertyMetadata TypeId = new PropertyMetadata("TypeId", true, null, typeof(int)); 

		public readonly PropertyMetadata Reason = new PropertyMetadata("Reason", false, 120, typeof(string));
	}
	
	#endregion
	
}
