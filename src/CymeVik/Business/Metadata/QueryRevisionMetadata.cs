/*
 * Describes each property of a query revision as a readonly PropertyMetadata field with a name, a
 * flag, an optional number and a CLR type. QueryId, TypeId, StatusId, Description and Comment also
 * appear in the query metadata. Here TypeId and StatusId pass false for the flag, where the query
 * metadata passes true.
 */
using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region QueryRevisionBase metadata
	
	public class QueryRevisionMetadata : MetadataBase<QueryRevisionMetadata>
	{	
		public QueryRevisionMetadata()
		{
		}
		
		public readonly PropertyMetadata QueryId = new PropertyMetadata("QueryId", true, null, typeof(int)); 

		public readonly PropertyMetadata ActionDate = new PropertyMetadata("ActionDate", true, null, typeof(DateTime)); 

		public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int)); 

		public readonly PropertyMetadata ActionTaken = new PropertyMetadata("ActionTaken", true, 1, typeof(string)); 

		public readonly PropertyMetadata TypeId = new PropertyMetadata("TypeId", false, null, typeof(int)); 

		public readonly PropertyMetadata StatusId = new PropertyMetadata("StatusId", false, null, typeof(int)); 

		public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string)); 

		public readonly PropertyMetadata Comment = new PropertyMetadata("Comment", false, 500, typeof(string));
	}
	
	#endregion
	
}
