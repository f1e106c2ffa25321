/*
 * Links email template actions by template type or by id, and yields url creators for them. The
 * suffix constructor keeps creator ids apart for links that share one controller and action.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Mvc;
using System;

namespace CymeVik.Web.UI.Navigation.Pages
{

	public class EmailTemplatePageLink : MvcPageLink
	{
		public EmailTemplatePageLink(string controller, string action)
			: base(controller, action)
		{
		}

		public EmailTemplatePageLink(string controller, string action, string idSuffix)
			: base(controller, action, idSuffix)
		{
		}

		public string GetUrl(EmailTemplateType templateType)
		{
			return GetUrl(MvcRequestParameter.TemplateType, templateType);
		}

		public string GetUrl(int id)
		{
			return GetUrl(MvcRequestParameter.Id, id);
		}

		public UrlCreator UrlCreator(Int32? projectId, EmailTemplateType templateType)
		{
			// The type is cast to int here, so the creator's query carries its number, while
			// GetUrl writes the enum's name.
			return UrlCreator(MvcRequestParameter.ProjectId, projectId, MvcRequestParameter.TemplateType, (int)templateType);
		}

		public UrlCreator UrlCreator(int id)
		{
			return UrlCreator(MvcRequestParameter.Id, id);
		}
	}
}
