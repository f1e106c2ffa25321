/*
 * Links an MVC action with customer, project and report template ids; a null template id becomes
 * an empty query value.
 */
using System;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class ReportTemplateIdMvcPageLink : MvcPageLink
	{
		public ReportTemplateIdMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public string GetUrl(int customerId, int projectId, Int32? reportTemplateId)
		{
			return GetUrl(MvcRequestParameter.CustomerId, customerId, 
				MvcRequestParameter.ProjectId, projectId,
				MvcRequestParameter.ReportTemplateId, reportTemplateId);
		}
	}
}
