/*
 * Carries one user session's identity and timing. It holds ids for the session, user, customer,
 * optional subject, authorized project and portal. It also holds start, timeout, expiration and
 * last update times and the client IP address. Get-only properties can be set only by the
 * constructor, and internal setters only from this assembly. AuthorizedProjectId, CustomerId and
 * SubjectId stay publicly writable. Customer is not stored; it is fetched from CustomerCache by
 * CustomerId on every read. ClassMetadata lists the described properties with a required flag,
 * length and CLR type.
 */
using System;
using CymeVik.Business.Core;
using CymeVik.Business.Customers;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Sessions
{
	public class Session
	{
		public int? AuthorizedProjectId { get; set; }

		public int CustomerId { get; set; }

		/// <summary>
		/// Looked up on each access, so changing CustomerId changes what Customer returns with no
		/// extra step.
		/// </summary>
		public CustomerValue Customer => CymeVik.Core.Caches.CustomerCache.GetValue(CustomerId);

		public DateTime ExpirationDate { get; internal set; }

		public string IpAddress { get; }

		public int? PortalId { get; }

		/// <summary>
		/// Not set by the constructor, so PortalName stays null until code in this assembly assigns
		/// it; Username behaves the same way.
		/// </summary>
		public string PortalName { get; internal set; }

		public int SessionId { get; internal set; }

		public DateTime StartTime { get; internal set; }

		public int? SubjectId { get; set; }

		public int TimeoutMinutes { get; }

		public int UserId { get; }

		public string Username { get; internal set; }

		public DateTime LastUpdateDate { get; internal set; }

		/// <summary>
		/// portalId is optional and defaults to null, so callers that omit it create a session with
		/// no portal.
		/// </summary>
		public Session(
			int sessionId,
			int userId,
			int customerId,
			int? subjectId,
			DateTime startTime,
			int timeoutMinutes,
			DateTime expirationDate,
			DateTime lastUpdateDate,
			string ipAddress,
			int? authorizedProjectId,
            int? portalId = null)
		{
			AuthorizedProjectId = authorizedProjectId;
			CustomerId = customerId;
			UserId = userId;
			SubjectId = subjectId;
			SessionId = sessionId;
			StartTime = startTime;
			TimeoutMinutes = timeoutMinutes;
			ExpirationDate = expirationDate;
			LastUpdateDate = lastUpdateDate;
			IpAddress = ipAddress;
			PortalId = portalId;
		}

		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public PropertyMetadata SessionId = new PropertyMetadata("SessionId", true, null, typeof (int));
			public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof (int));
			public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof (int));
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof (int));
			public PropertyMetadata StartTime = new PropertyMetadata("StartTime", true, null, typeof (DateTime));
			public PropertyMetadata TimeoutMinutes = new PropertyMetadata("TimeoutMinutes", true, null, typeof (int));
			/// <summary>
			/// The 45 bounds the length of the IpAddress string.
			/// </summary>
			public PropertyMetadata IpAddress = new PropertyMetadata("IpAddress", false, 45, typeof (string));

			public PropertyMetadata AuthorizedProjectId = new PropertyMetadata("PortalId", false, null,
				typeof (int));
			public PropertyMetadata PortalId = new PropertyMetadata("PortalId", false, null,
				typeof(int));
			public PropertyMetadata ExpirationDate = new PropertyMetadata("ExpirationDate", true, null,
				typeof (DateTime));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null,
				typeof (DateTime));

			private ClassMetadata()
			{
			}

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}
		}
	}
}
