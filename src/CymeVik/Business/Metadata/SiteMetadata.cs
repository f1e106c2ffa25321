/*
 * Describes each property of a site record as a readonly PropertyMetadata field with a name, a
 * flag, an optional number and a CLR type. SiteCode and SiteName pass true for the flag with 80 as
 * the number. Description and Address pass false, with 500 and 2000.
 */
using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region SiteBase metadata
	
	public class SiteMetadata : MetadataBase<SiteMetadata>
	{	
		public SiteMetadata()
		{
		}
		
		public readonly PropertyMetadata SiteId = new PropertyMetadata("SiteId", false, null, typeof(int)); 

		public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int)); 

		public readonly PropertyMetadata SiteCode = new PropertyMetadata("SiteCode", true, 80, typeof(string)); 

		public readonly PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string)); 

		public readonly PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string)); 

		public readonly PropertyMetadata Address = new PropertyMetadata("Address", false, 2000, typeof(string)); 

		public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid)); 

		public readonly PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int)); 

		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime)); 

		/// <summary>
		/// RowVersion is typed System.Data.Linq.Binary, written fully qualified because the file
		/// imports only System and the entities namespace. It is the only non-primitive, non-Guid
		/// entry here and passes null for the number.
		/// </summary>
		public readonly PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", false, null, typeof(System.Data.Linq.Binary));
	}
	
	#endregion
	
}
