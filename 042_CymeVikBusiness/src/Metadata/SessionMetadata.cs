/*
 * Declares the session fields read by MetadataUtils and ModelValidator; only IpAddress carries a
 * length, 45.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Metadata
{
	public class SessionMetadata: MetadataBase<object>
	{
		/// <summary>
		/// With the prefix Session this becomes Id, while UserId, CustomerId and PortalId keep
		/// their names.
		/// </summary>
		public readonly PropertyMetadata SessionId = new PropertyMetadata("SessionId", false, null, typeof(int));
		public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int));
		public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
		public readonly PropertyMetadata IpAddress = new PropertyMetadata("IpAddress", false, 45, typeof(string));
		public readonly PropertyMetadata PortalId = new PropertyMetadata("PortalId", false, null, typeof(int));
		public readonly PropertyMetadata Expiration = new PropertyMetadata("Expiration", true, null, typeof(System.DateTime));
	}
}
