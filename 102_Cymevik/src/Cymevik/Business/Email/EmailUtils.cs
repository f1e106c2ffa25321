/*
 * Fills %Token% placeholders in email template strings with subject, project and request values,
 * including auto-login links built by the application's URL provider. The two object-based
 * ReplaceSubjectFields overloads both hand off to the string-based one. ReplaceTemplateFields
 * builds on that and also fills the project name, due-date, URL and auto-login tokens.
 */
using System;
using System.Net.Mail;
using CymeVik.Business.Batch;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Business;
using CymeVik.Core.Value.MyCasebook;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;

namespace CymeVik.Business.Email
{
	public static class EmailUtils
	{
		public static string ReplaceSubjectFields(string valueTemplate, NotificationRequest request, string projectNameForSubjects)
		{
			return ReplaceSubjectFields(valueTemplate, request.ReferenceId, request.UserLoginName, request.FirstName, request.LastName,
				projectNameForSubjects, request.IntervalName, request.Email);
		}

		public static string ReplaceSubjectFields(string valueTemplate, ProjectValue project, string userName, Subject subject, string intervalName, string email)
		{
			return ReplaceSubjectFields(valueTemplate, subject.ReferenceId, userName, subject.FirstName, subject.LastName,
				project.EffectiveNameForSubjectDataEntry, intervalName, email);
		}

		/// <summary>
		/// Replacements run in a fixed order with case-sensitive String.Replace, so a value that
		/// itself contains a later token is expanded too. For example, a first name of "%Username%"
		/// ends up as the user name. A null value removes its token, and a null template throws.
		/// </summary>
		public static string ReplaceSubjectFields(string template, string referenceId, string userName, string firstName, string lastName,
			string projectNameForSubjects, string intervalName, string email)
		{
			string output = template.Replace("%FirstName%", firstName);
			output = output.Replace("%LastName%", lastName);
			output = output.Replace("%ReferenceId%", referenceId);
			output = output.Replace("%IntervalName%", intervalName);
			output = output.Replace("%EmailAddress%", email);
			output = output.Replace("%Username%", userName);
			output = output.Replace("%ProjectNameForSubjects%", projectNameForSubjects);
			return output;
		}

		public static string ReplaceTemplateFields(string baseApplicationUrl, string template, ProjectEmailTemplate projectEmailTemplate, NotificationRequest request)
		{
			string projectNameForSubjects = projectEmailTemplate.ProjectNameForSubjects;
			// Falls back to ProjectName when no subject-facing name is set, so the token is filled
			// with the project's own name instead.
			if (StringUtils.IsEmpty(projectNameForSubjects))
			{
				projectNameForSubjects = projectEmailTemplate.ProjectName;
			}
			string output = EmailUtils.ReplaceSubjectFields(template, request, projectNameForSubjects);
			output = output.Replace("%ProjectNameForSubjects%", projectNameForSubjects);
			// ToShortDateString formats the date by the current thread culture.
			output = output.Replace("%ExpectedDueDate%", request.ExpectedDueDate.ToShortDateString());
			// %Url% does not match inside %AutoLoginUrl%, because there the character before "Url"
			// is not %.
			output = output.Replace("%Url%", baseApplicationUrl);
			output = ReplaceAutoLoginFields(baseApplicationUrl, output, projectEmailTemplate.ProjectId, request);
			return output;
		}

		private static string ReplaceAutoLoginFields(string baseApplicationUrl, string template, int projectId,
			NotificationRequest request)
		{
			string formUrl = ApplicationContext.UrlProvider.GetAutoLoginUrl(
				baseApplicationUrl, AutoLoginCommand.OpenSection, request.UserId, projectId, false);
			// Both links are built even when the template uses neither. %AutoLoginUrl% does not
			// match inside %AutoLoginUrlChangePassword%, because the character after "Url"
			// differs, so the two replacements cannot interfere.
			template = template.Replace("%AutoLoginUrl%", formUrl);

			// The second link passes true and an expiry five days after the moment the message is
			// built.
			formUrl = ApplicationContext.UrlProvider.GetAutoLoginUrl(
				baseApplicationUrl, AutoLoginCommand.OpenSection, request.UserId, projectId, true,
				DateTime.Now.AddDays(5));
			template = template.Replace("%AutoLoginUrlChangePassword%", formUrl);

			return template;
		}
	}
}
