/*
 * Describes each property of a session record as a readonly PropertyMetadata field with a name, a
 * flag, an optional number and a CLR type. UserId, CustomerId, StartTime, TimeoutMinutes and
 * Expiration pass true for the flag. SessionId, SubjectId, AuthorizedProjectId, IpAddress,
 * PortalId and LastUpdateDate pass false.
 */
using CymeVik.Common.Core.Entities;
using System;
namespace CymeVik.Business.Metadata
{

	#region SessionBase metadata
	
	public class SessionMetadata : MetadataBase<SessionMetadata>
	{	
		public SessionMetadata()
		{
		}
		
		public readonly PropertyMetadata SessionId = new PropertyMetadata("SessionId", false, null, typeof(int)); 

		public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int)); 

		public readonly PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int)); 

		public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int)); 

		public readonly PropertyMetadata AuthorizedProjectId = new PropertyMetadata("AuthorizedProjectId", false, null, typeof(int)); 

		/// <summary>
		/// IpAddress is the only string entry in this class, and so the only one with a number, 45.
		/// </summary>
		public readonly PropertyMetadata IpAddress = new PropertyMetadata("IpAddress", false, 45, typeof(string)); 

		public readonly PropertyMetadata PortalId = new PropertyMetadata("PortalId", false, null, typeof(int)); 

		/// <summary>
		/// StartTime, TimeoutMinutes and Expiration are declared as separate entries; nothing in
		/// this class derives Expiration from the other two.
		/// </summary>
		public readonly PropertyMetadata StartTime = new PropertyMetadata("StartTime", true, null, typeof(DateTime)); 

		public readonly PropertyMetadata TimeoutMinutes = new PropertyMetadata("TimeoutMinutes", true, null, typeof(int)); 

		public readonly PropertyMetadata Expiration = new PropertyMetadata("Expiration", true, null, typeof(DateTime)); 

		public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof(DateTime));
	}
	
	#endregion
	
}
