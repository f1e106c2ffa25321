/*
 * Holds a light, one-way summary of an email template with only its id, type and name, taken from
 * the business EmailTemplate.
 */
using System;
using CymeVik.Business.Batch;

namespace CymeVik.Web.Services.Models
{
    public class EmailTemplateSummaryModel
    {
        public int Id { get; set; }

        public EmailTemplateType Type { get; set; }

        public string Name { get; set; }

        public EmailTemplateSummaryModel()
        { }

        /// <summary>
        /// Copies only the id, type and name; From, Subject and Body are left out.
        /// </summary>
        public EmailTemplateSummaryModel(EmailTemplate template)
        {
            this.Id = template.EmailTemplateId;
            this.Type = template.EmailTemplateType;
            this.Name = template.Name;
        }
    }
}
