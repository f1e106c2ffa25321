using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Handles templates at standard, portal and project level.
    /// </summary>
    public interface IEmailTemplateServices
    {
        void Delete(int templateId);

        EmailTemplate Get(int templateId);

        /// <summary>
        /// The caller supplies logic to determine the hierarchy of which template to return.  That logic is:
        ///
        /// 1)  ProjectId is not <b>null</b>:  Return project template not found.
        /// 2)  ProjectId is not <b>null</b> and PortalId is not <b>null</b> then:  Return portal template.
        /// 3)  PortalId is not <b>null</b>:  Return portal template not found.
        /// 4)  Return standard template not found.
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="portalId"></param>
        /// <param name="templateType"></param>
        /// <returns></returns>
        EmailTemplate GetByType
            (int? projectId, int? portalId, EmailTemplateType templateType, SqlContext context = null);

        /// <summary>
        /// Returns only the templates set on this portal.
        /// </summary>
        IList<EmailTemplate> GetPortalTemplates(int portalId);

        /// <summary>
        /// Returns only the templates set on this project.
        /// </summary>
        IList<EmailTemplate> GetProjectTemplates(int projectId);

        /// <summary>
        /// context is optional, for saving within a caller's transaction.
        /// </summary>
        void Update(EmailTemplate template, SqlContext context = null);
    }
}
