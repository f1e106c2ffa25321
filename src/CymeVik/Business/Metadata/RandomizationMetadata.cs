/*
 * Lists the properties of a project's randomization settings as readonly PropertyMetadata fields,
 * each given a name, a flag, an optional number and a CLR type. Every int and bool entry passes
 * true for the flag except RandomizationSeed. Only the string entries carry a number.
 */
using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region RandomizationBase metadata
	
	public class RandomizationMetadata : MetadataBase<RandomizationMetadata>
	{	
		public RandomizationMetadata()
		{
		}
		
		public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int)); 

		public readonly PropertyMetadata BlindingMethodId = new PropertyMetadata("BlindingMethodId", true, null, typeof(int)); 

		public readonly PropertyMetadata RandomizationMethodId = new PropertyMetadata("RandomizationMethodId", true, null, typeof(int)); 

		public readonly PropertyMetadata RandomizationCount = new PropertyMetadata("RandomizationCount", true, null, typeof(int)); 

		public readonly PropertyMetadata RandomizationSequence = new PropertyMetadata("RandomizationSequence", true, null, typeof(int)); 

		public readonly PropertyMetadata IsSiteSpecific = new PropertyMetadata("IsSiteSpecific", true, null, typeof(bool)); 

		/// <summary>
		/// RandomizationSeed is the only int entry here that passes false for the flag, unlike
		/// RandomizationCount and RandomizationSequence above it.
		/// </summary>
		public readonly PropertyMetadata RandomizationSeed = new PropertyMetadata("RandomizationSeed", false, null, typeof(int)); 

		/// <summary>
		/// The three string entries all pass 256 as the number and false for the flag.
		/// </summary>
		public readonly PropertyMetadata RandomizationIdTemplate = new PropertyMetadata("RandomizationIdTemplate", false, 256, typeof(string)); 

		public readonly PropertyMetadata TemplatePrefixList = new PropertyMetadata("TemplatePrefixList", false, 256, typeof(string)); 

		public readonly PropertyMetadata BlockSizeList = new PropertyMetadata("BlockSizeList", false, 256, typeof(string)); 

		public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int)); 

		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
	}
	
	#endregion
	
}
