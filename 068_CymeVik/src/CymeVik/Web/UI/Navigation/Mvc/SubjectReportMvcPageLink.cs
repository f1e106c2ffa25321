/*
 * Links the report view for one subject with customer, project, template, subject and encounter
 * ids; only the encounter id may be null, and then its value is empty.
 */
using System;

namespace CymeVik.Web.UI.Navigation.Mvc
{
	public class SubjectReportMvcPageLink : MvcPageLink
	{
		public SubjectReportMvcPageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public string GetUrl(int customerId, int projectId, int reportTemplateId, int subjectId, Int32? encounterId)
		{
			return GetUrl(MvcRequestParameter.CustomerId, customerId, MvcRequestParameter.ProjectId, projectId,
				MvcRequestParameter.ReportTemplateId, reportTemplateId, MvcRequestParameter.SubjectId, subjectId, 
				MvcRequestParameter.EncounterId, encounterId);
		}
	}
}
