/*
 * Static shortcuts to the current request's session data. Each is read afresh on every access
 * through ContextManager.Current, its SessionManager and that manager's AuthorizationContext, and
 * nothing is stored here. Customer looks the customer up in CustomerCache by CustomerId.
 */
using CymeVik.Business.Customers;
using CymeVik.Business.Security;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using System;

namespace CymeVik.Web.UI.Core
{
	public static class Env
	{
		public static AuthorizationContext AuthorizationContext
		{
			get { return SessionManager.AuthorizationContext; }
		}

		public static CachedData.DataCache Cache
		{
			get { return SessionManager.DataCache; }
		}

		public static ContextManager Context
		{
			get { return ContextManager.Current; }
		}

		public static CustomerValue Customer
		{
			get { return CustomerCache.GetValue(CustomerId); }
		}

		public static Int32 CustomerId
		{
			get { return AuthorizationContext.CustomerId; }
		}

		public static Boolean IsWindowsAdmin
		{
			get
			{
				// Only this member tolerates a missing authorization context, answering false; the
				// others dereference it directly and so need one to exist.
				if (SessionManager.AuthorizationContext == null)
				{
					return false;
				}

				return SessionManager.AuthorizationContext.IsWindowsAdminContext;
			}
		}

		public static String UserName
		{
			get { return AuthorizationContext.Username; }
		}

		public static LoginResult LoginResult
		{
			get { return AuthorizationContext.LoginResult; }
		}

		public static ProjectValue Project
		{
			get { return Context.CurrentProject; }
		}

		public static Int32? ProjectId
		{
			get { return Context.CurrentProjectId; }
		}

		public static SessionManager SessionManager
		{
			get { return Context.SessionManager; }
		}

		public static Int32 UserId
		{
			get { return AuthorizationContext.UserId; }
		}

		public static Int32? UsersSubjectId
		{
			get { return AuthorizationContext.UsersSubjectId; }
		}
	}
}
