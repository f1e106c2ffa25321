using CymeVik.Business.Batch;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    /// <summary>
    /// Email queue entry.
    /// </summary>
    public class EmailModel
    {
        /// <summary>
        /// Gets or sets the Id associated with this instance.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The identifier of the project this email is associated with.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// The identifier of the interval this email if associated with.
        /// </summary>
        public int? IntervalId { get; set; }

        /// <summary>
        /// The identifier of the subject this email is associated with.
        /// </summary>
        public int? SubjectId { get; set; }

        /// <summary>
        /// The identifier of the email template this email was generated from.
        /// </summary>
        public int? EmailTemplateId { get; set; }

        /// <summary>
        /// The priority of this email.
        /// </summary>
        public EmailPriority Priority { get; set; }

        /// <summary>
        /// The email address the email is being sent to.
        /// </summary>
        public string To { get; set; }

        /// <summary>
        /// The email address the email is being sent from.  This can be set instead of using the "default sender"
        /// address, which is controlled by site settings.
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// The subject of the email.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// The content, or body, of the email message.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// The date the email was added to the queue.
        /// </summary>
        public CymeVikDateTime Created { get; set; }

        /// <summary>
        /// The date the email was sent.
        /// </summary>
        public CymeVikDateTime Sent { get; set; }

        /// <summary>
        /// Any error message, such as from the SMTP server, generated when attempting to send the email.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailModel" /> class.
        /// </summary>
        public EmailModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailModel" /> class with the specified  
        /// <paramref name="email">data</paramref>.
        /// </summary>
        /// <param name="email">The queued email.</param>
        public EmailModel(Email email)
        {
            Id = email.EmailId;
            ProjectId = email.ProjectId;
            IntervalId = email.IntervalId;
            SubjectId = email.SubjectId;
            EmailTemplateId = email.EmailTemplateId;
            Priority = email.Priority;
            To = email.To;
            From = email.From;
            Subject = email.Subject;
            Body = email.Body;
            // Created is always set because an email gets its create date when it is queued.
            Created = email.CreateDate;
            // SentDate is null until the email goes out; the explicit cast keeps Sent null instead
            // of converting a missing value. A sent date is converted to CymeVikDateTime.
            Sent = email.SentDate == null ? (CymeVikDateTime) null : email.SentDate.Value;
            ErrorMessage = email.ErrorMessage;
        }
    }
}
