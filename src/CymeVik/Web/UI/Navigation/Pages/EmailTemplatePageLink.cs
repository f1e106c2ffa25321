/*
 * Builds MVC links to an email template page, either as finished strings through GetUrl or as
 * UrlCreator objects. Links are keyed by template type, by record id, or by project plus template
 * type.
 */
using CymeVik.Business.Batch;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Mvc;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class EmailTemplatePageLink : MvcPageLink
    {
        public EmailTemplatePageLink(string controller, string action) : base(controller, action)
        {
        }

        public EmailTemplatePageLink(string controller, string action, string idSuffix) : base(controller, action, idSuffix)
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

        public UrlCreator UrlCreator(int? projectId, EmailTemplateType templateType)
        {
            // The template type is cast to int here, whereas GetUrl passes the enum value
            // unchanged. projectId may be null and is passed on as given.
            return UrlCreator(MvcRequestParameter.ProjectId, projectId, MvcRequestParameter.TemplateType, (int)templateType);
        }

        public UrlCreator UrlCreator(int id)
        {
            return UrlCreator(MvcRequestParameter.Id, id);
        }
    }
}
