/*
 * Describes each property of a query record as one PropertyMetadata, built from the property name,
 * a boolean flag, an optional number and a CLR type. The fields are readonly instance fields, so
 * each QueryMetadata instance builds its own set when constructed, and none of them can be
 * reassigned afterwards. Only string-typed entries pass a number; every other entry passes null in
 * that position.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using System;
namespace CymeVik.Business.Metadata
{

	#region QueryBase metadata
	
	/// <summary>
	/// Unlike the other metadata classes alongside it, which pass their own class as the
	/// MetadataBase type argument, this one passes object.
	/// </summary>
	public class QueryMetadata : MetadataBase<object>
	{	
		public QueryMetadata()
		{
		}
		
		/// <summary>
		/// QueryId and EncounterId pass false for the flag, while the other int ids such as
		/// ProjectId and SubjectId pass true.
		/// </summary>
		public readonly PropertyMetadata QueryId = new PropertyMetadata("QueryId", false, null, typeof(int)); 

		public readonly PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int)); 

		public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int)); 

		public readonly PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof(int)); 

		public readonly PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, null, typeof(int)); 

		public readonly PropertyMetadata TypeId = new PropertyMetadata("TypeId", true, null, typeof(int)); 

		public readonly PropertyMetadata StatusId = new PropertyMetadata("StatusId", true, null, typeof(int)); 

		public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string)); 

		/// <summary>
		/// 2147483647 is int.MaxValue, the largest value an int can hold; Description and Comment
		/// pass 500 instead.
		/// </summary>
		public readonly PropertyMetadata VariableValue = new PropertyMetadata("VariableValue", false, 2147483647, typeof(string)); 

		public readonly PropertyMetadata PickListDisplayName = new PropertyMetadata("PickListDisplayName", false, 256, typeof(string)); 

		public readonly PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof(bool)); 

		public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid)); 

		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime)); 

		public readonly PropertyMetadata Comment = new PropertyMetadata("Comment", false, 500, typeof(string));

		public readonly PropertyMetadata EncounterDate = new PropertyMetadata("EncounterDate", false, null, typeof(DateTime));

		public readonly PropertyMetadata IntervalName = new PropertyMetadata("IntervalName", false, 80, typeof(string));

		public readonly PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, null, typeof(int));

		public readonly PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int));

		/// <summary>
		/// Status and Type use the enum types QueryStatus and QueryType, next to the int StatusId
		/// and TypeId entries declared earlier.
		/// </summary>
		public readonly PropertyMetadata Status = new PropertyMetadata("Status", true, null, typeof (QueryStatus));

		public readonly PropertyMetadata Type = new PropertyMetadata("Type", true, null, typeof (QueryType));

		public readonly PropertyMetadata VariableId = new PropertyMetadata("VariableId", true, null, typeof(int)); 
	}
	
	#endregion
	
}
