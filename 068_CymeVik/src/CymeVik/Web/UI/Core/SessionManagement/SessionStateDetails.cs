/*
 * Holds the serializable state of one session: its id, access and logout times, and the
 * authorization context that supplies every user field.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data;

namespace CymeVik.Web.UI.Core.SessionManagement
{
	[Serializable]
	public sealed class SessionStateDetails : IComparable
	{
		public AuthorizationContext2 AuthorizationContext
		{
			get; set;
		}

		public string Email
		{
			// Without an authorization context the user fields fall back to an empty string or
			// null, and IsAuthenticated is false.
			get { return AuthorizationContext == null ? "" : AuthorizationContext.UserEmail; }
		}

		public bool IsAuthenticated
		{
			get { return !(AuthorizationContext == null); }
		}


		public DateTime LastAccessTime
		{
			get; set;
		}

		public DateTime LogoutTime
		{
			get; set;
		}

		public string SessionId
		{
			get; set;
		}

		public int? UserId
		{
			get { return AuthorizationContext == null ? (int?) null : AuthorizationContext.UserId; }
		}

		public string UserName
		{
			get { return AuthorizationContext == null ? "" : AuthorizationContext.LoginName; }
		}

		/// <summary>
		/// Orders by LastAccessTime alone, so sorting puts the least recently accessed session
		/// first; the argument must be a SessionStateDetails.
		/// </summary>
		public int CompareTo(object compareObject)
		{
			SessionStateDetails otherSessionDetails = (SessionStateDetails) compareObject;
			return LastAccessTime.CompareTo(otherSessionDetails.LastAccessTime);
		}
	}
}
