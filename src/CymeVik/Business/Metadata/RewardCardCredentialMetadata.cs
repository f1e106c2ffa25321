/*
 * Describes a reward card credential as four readonly PropertyMetadata fields. The two int entries
 * and Label pass true for the flag, and Value alone passes false. Label takes 80 as its number and
 * Value takes int.MaxValue.
 */
using CymeVik.Common.Core.Entities;
namespace CymeVik.Business.Metadata
{
	#region RewardCardCredentialBase metadata
	
	public class RewardCardCredentialMetadata : MetadataBase<RewardCardCredentialMetadata>
	{	
		public RewardCardCredentialMetadata()
		{
		}
		
		public readonly PropertyMetadata RewardTransactionId = new PropertyMetadata("RewardTransactionId", true, null, typeof(int)); 

		public readonly PropertyMetadata CredentialIndex = new PropertyMetadata("CredentialIndex", true, null, typeof(int)); 

		public readonly PropertyMetadata Label = new PropertyMetadata("Label", true, 80, typeof(string)); 

		public readonly PropertyMetadata Value = new PropertyMetadata("Value", false, 2147483647, typeof(string));
	}
	
	#endregion
	
}
