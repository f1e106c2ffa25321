/*
 * Builds a MailMessage from a project template by running the same token substitution over its
 * body, sender, recipient and subject.
 */
using System.Net.Mail;

using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Batch;
using CymeVik.Common.Core;

namespace CymeVik.Business.Email
{
	public static class ProjectEmailTemplateProcessor
	{
		public static MailMessage CreateMailMessage(string baseApplicationUrl, ProjectEmailTemplate template, NotificationRequest request)
		{
			string body = EmailUtils.ReplaceTemplateFields(baseApplicationUrl,
				 template.EmailBody, template, request);
			string from = EmailUtils.ReplaceTemplateFields(baseApplicationUrl,
				 template.EmailFrom, template, request);
			string to = EmailUtils.ReplaceTemplateFields(baseApplicationUrl,
				 template.EmailTo, template, request);
			string subject = EmailUtils.ReplaceTemplateFields(baseApplicationUrl,
				 template.EmailSubject, template, request);
			// The constructor parses from and to as addresses and throws on a malformed one; in
			// the batch run that is counted as a failed send.
			MailMessage message = new MailMessage(from, to, subject, body);
			return message;
		}
	}
}
