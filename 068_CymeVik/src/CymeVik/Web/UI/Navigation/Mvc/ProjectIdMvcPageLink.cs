/*
 * Links an MVC action with a single project id parameter, sent empty when null.
 */
using System;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class ProjectIdMvcPageLink : MvcPageLink
	{
		public ProjectIdMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public string GetUrl(Int32? projectId)
		{
			return GetUrl(MvcRequestParameter.ProjectId, projectId);
		}
	}
}
