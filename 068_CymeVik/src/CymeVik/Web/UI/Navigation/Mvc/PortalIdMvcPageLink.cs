/*
 * Links an MVC action by a portal id, or by a project id instead; a null portal id is sent as an
 * empty value.
 */
using System;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class PortalIdMvcPageLink : MvcPageLink
	{
		public PortalIdMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public string GetUrl(Int32? portalId)
		{
			return GetUrl(MvcRequestParameter.PortalId, portalId);
		}

		public string GetUrlWithProjectId(int projectId)
		{
			return GetUrl(MvcRequestParameter.ProjectId, projectId);
		}
	}
}
