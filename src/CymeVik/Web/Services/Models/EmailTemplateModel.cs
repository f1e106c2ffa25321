/*
 * Holds an email template for transfer to and from clients, and converts between it and the
 * business EmailTemplate. The reverse conversion chooses whether the template belongs to a portal
 * or a project. The caller supplies the stored id, so the model's own Id is never copied back.
 */
using System;
using CymeVik.Business.Batch;

namespace CymeVik.Web.Services.Models
{
    public class EmailTemplateModel
    {
        public int Id { get; set; }

        public EmailTemplateType Type { get; set; }

        public string Name { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }

        public string Body { get; set; }

        public DateTime? LastUpdateDate { get; set; }

        /// <summary>
        /// Allows an empty instance that is then filled through its property setters.
        /// </summary>
        public EmailTemplateModel()
        {
        }

        /// <summary>
        /// Copies every field of the business object, including its id and last update date.
        /// </summary>
        public EmailTemplateModel(EmailTemplate template)
        {
            this.Id = template.EmailTemplateId;
            this.Type = template.EmailTemplateType;
            this.Name = template.Name;
            this.From = template.From;
            this.Subject = template.Subject;
            this.Body = template.Body;
            this.LastUpdateDate = template.LastUpdateDate;
        }

        /// <summary>
        /// For example, ToBusinessObjectForPortal(5) gives PortalId 5, ProjectId null and
        /// EmailTemplateId 0, because the id parameter defaults to zero.
        /// </summary>
        public EmailTemplate ToBusinessObjectForPortal(int portalId, int emailTemplateId = 0)
        {
            return CreateBusinessObject(null, portalId, emailTemplateId);
        }

        /// <summary>
        /// This is the mirror of the portal method: ProjectId is set and PortalId is left null.
        /// </summary>
        public EmailTemplate ToBusinessObjectForProject(int projectId, int emailTemplateId = 0)
        {
            return CreateBusinessObject(projectId, null, emailTemplateId);
        }

        /// <summary>
        /// The two public callers set exactly one of projectId and portalId. EmailTemplateId comes
        /// from the parameter, not this.Id.
        /// </summary>
        private EmailTemplate CreateBusinessObject(int? projectId, int? portalId, int emailTemplateId)
        {
            return new EmailTemplate
            {
                Body = this.Body,
                EmailTemplateId = emailTemplateId,
                EmailTemplateType = this.Type,
                From = this.From,
                Name = this.Name,
                PortalId = portalId,
                ProjectId = projectId,
                Subject = this.Subject,
                LastUpdateDate = this.LastUpdateDate
            };
        }
    }
}
