/*
 * Edit form for an email template. FromBusinessModel copies an EmailTemplate into the properties,
 * and the user edits them. Validate then checks Body, From and Subject against the template's
 * Type. GetBusinessModel then builds a new EmailTemplate from the edited values. IsInsert is
 * copied in but is not set on the template that is built.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using CymeVik.Business.Batch;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Core.Mvc.Extensions;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.App._mvc.Models.EmailTemplates
{
    public class UpdateModel
        : FormModelBase
    {
        public UpdateModel()
        {
        }

        [Required]
        [AllowHtml] // So we don't have to add a second ? to $userprofile$?last
        public string Body { get; set; }

        [Required]
        public string From { get; set; }

        public int EmailTemplateId { get; set; }

        public IList<object> IgnoredTypes { get { return _ignoredTypes; } }

        public bool IsInsert { get; set; }

        public global::System.DateTime? LastUpdateDate { get; set; }

        [Required]
        public string Name { get; set; }

        public int? ProjectId { get; set; }

        public int? PortalId { get; set; }

        [Required]
        public string Subject { get; set; }

        public EmailTemplateType Type { get; set; }

        protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // All three fields share one token list. Every entry left in it afterwards becomes one
            // EmailTemplateHasInvalidTag error, naming the token and the Type. For example, two
            // entries give two errors, and an empty list returns no errors.
            IList<string> tokens = new List<string>();
            EmailTemplateValidator.Validate(Body, Type, tokens);
            EmailTemplateValidator.Validate(From, Type, tokens);
            EmailTemplateValidator.Validate(Subject, Type, tokens);
            var errors = new List<ValidationResult>();
            foreach (var invalidToken in tokens)
            {
                errors.AddErrorMessage(ErrorCode.EmailTemplateHasInvalidTag, invalidToken, Type.ToString());
            }

            return errors;
        }

        public void FromBusinessModel(EmailTemplate template)
        {
            Body = template.Body;
            From = template.From;
            EmailTemplateId = template.EmailTemplateId;
            IsInsert = template.IsInsert;
            LastUpdateDate = template.LastUpdateDate;
            Name = template.Name;
            ProjectId = template.ProjectId;
            PortalId = template.PortalId;
            Subject = template.Subject;
            Type = template.EmailTemplateType;
        }

        /// <summary>
        /// Builds a fresh object rather than updating an existing one. IsInsert is not assigned
        /// here, so it keeps whatever value a new EmailTemplate starts with.
        /// </summary>
        public EmailTemplate GetBusinessModel()
        {
            return new EmailTemplate
            {
                Body = Body,
                EmailTemplateId = EmailTemplateId,
                EmailTemplateType = Type, 
                From = From,
                LastUpdateDate = LastUpdateDate,
                Name = Name,
                ProjectId = ProjectId,
                PortalId = PortalId,
                Subject = Subject,
            };
        }

        /// <summary>
        /// Created once per model instance. IgnoredTypes returns this same list, so callers can add
        /// to it but cannot replace it.
        /// </summary>
        private readonly IList<object> _ignoredTypes = new List<object>();
    }
}
