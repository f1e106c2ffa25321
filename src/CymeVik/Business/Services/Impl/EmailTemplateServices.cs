/*
 * Service layer for email templates that passes reads, updates and deletes to EmailTemplateDAO.
 * Only Update validates first, through EmailTemplateValidator, and throws a WebApiException
 * carrying the whole error list when any error comes back. The optional SqlContext is passed
 * unchanged to the DAO by Update and GetByType.
 */
using CymeVik.Data.Dao;
using CymeVik.Business.Batch;
using System.Collections.Generic;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class EmailTemplateServices : IEmailTemplateServices
    {
        public void Update(EmailTemplate template, SqlContext context = null)
        {
            IList<CymeVikError> errors = EmailTemplateValidator.Validate(template);
            // Any validation error stops here, so the DAO update is not called for an invalid
            // template.
            if (errors.Count > 0)
            {
                throw new WebApiException(errors);
            }

            EmailTemplateDAO.Update(template, context);
        }

        public void Delete(int templateId)
        {
            EmailTemplateDAO.Delete(templateId);
        }

        public EmailTemplate Get(int templateId)
        {
            return EmailTemplateDAO.GetEmailTemplate(templateId);
        }

        public EmailTemplate GetByType(int? projectId, int? portalId, EmailTemplateType templateType, SqlContext context = null) { return EmailTemplateDAO.GetEmailTemplateByType(projectId, portalId, templateType, context); }

        /// <summary>
        /// Both list methods share one DAO query, each supplying its own id and passing null for
        /// the other.
        /// </summary>
        public IList<EmailTemplate> GetPortalTemplates(int portalId)
        { return EmailTemplateDAO.GetEmailTemplateList(default(int?), portalId); }
        public IList<EmailTemplate> GetProjectTemplates(int projectId)
        { return EmailTemplateDAO.GetEmailTemplateList(projectId, default(int?)); }

    }
}
