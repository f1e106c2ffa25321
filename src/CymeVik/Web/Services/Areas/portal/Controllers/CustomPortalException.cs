/*
 * Exception that records which portal, and optionally which page, a portal request failed on, so
 * that error handling can choose that portal's error page. Page stays null with the two-argument
 * constructor.
 */
using CymeVik.Business.Portals;
using System;

namespace CymeVik.Web.Services.Areas.portal.Controllers
{
	public class CustomPortalException : Exception
	{
		public Portal Portal
		{
			get;
			private set;
		}
		public PortalPage Page
		{
			get;
			private set;
		}

		public CustomPortalException(string message, Portal portal)
			: base(message)
		{
			this.Portal = portal;
		}
		public CustomPortalException(string message, Portal portal, PortalPage page)
			: base(message)
		{
			this.Portal = portal;
			this.Page = page;
		}

		public CustomPortalException(string message, Exception exception, Portal portal, PortalPage page)
			: base(message, exception)
		{
			this.Portal = portal;
			this.Page = page;
		}
	}
}
