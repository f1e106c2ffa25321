/*
 * Describes each property of a subject record as a readonly PropertyMetadata field with a name, a
 * flag, an optional number and a CLR type. ReferenceId is the only string entry that passes true
 * for the flag. The name parts FirstName, LastName and MiddleInitial pass false.
 */
using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region SubjectBase metadata
	
	public class SubjectMetadata : MetadataBase<SubjectMetadata>
	{	
		public SubjectMetadata()
		{
		}
		
		public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int)); 

		public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int)); 

		public readonly PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 105, typeof(string)); 

		public readonly PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof(string)); 

		public readonly PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof(string)); 

		/// <summary>
		/// MiddleInitial passes 1 as the number, while FirstName and LastName pass 80 and
		/// ReferenceId passes 105.
		/// </summary>
		public readonly PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(string)); 

		public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid)); 

		public readonly PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(bool)); 

		public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int)); 

		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
	}
	
	#endregion
	
}
