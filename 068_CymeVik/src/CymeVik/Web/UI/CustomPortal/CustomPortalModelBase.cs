/*
 * Shared base for the portal view models, holding which portal and page a request is for and how
 * its URL was matched. The parameterless constructor leaves PortalId at 0 and PagePath null.
 */
using CymeVik.Business.Portals;

namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalModelBase
	{
		public int PortalId { get; set; }

		public PortalUrlType UrlMatchMethod { get; set; }

		private string _pagePath = null;

		public string PagePath 
		{
			get { return _pagePath; }
			set 
			{
				_pagePath = value; 
			}
		}

		public CustomPortalModelBase()
		{
			// empty
		}

		public CustomPortalModelBase(int portalId, string pagePath, PortalUrlType matchMethod)
		{
			PortalId = portalId;
			PagePath = pagePath;
			UrlMatchMethod = matchMethod;
		}
	}
}
