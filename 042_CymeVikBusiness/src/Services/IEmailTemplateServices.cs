/*
 * Declares CRUD for email templates, listed per portal or per project. GetByType takes nullable
 * project and portal ids plus a template type, and only GetByType and Update accept an optional
 * SqlContext.
 */
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface IEmailTemplateServices
	{
		void Delete(int templateId);

		EmailTemplate Get(int templateId);

		EmailTemplate GetByType(int? projectId, int? portalId, EmailTemplateType templateType, SqlContext context = null);

		IList<EmailTemplate> GetPortalTemplates(int portalId);

		IList<EmailTemplate> GetProjectTemplates(int projectId);

		void Update(EmailTemplate template, SqlContext context = null);
	}
}
