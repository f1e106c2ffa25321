/*
 * Project-specific email template for the notification batch. It adds the recipient, project id
 * and both project names to the base EmailTemplate, and exposes one shared table of per-property
 * metadata. EmailUtils reads the two names to fill %ProjectNameForSubjects%, using ProjectName
 * when the subject-facing name is empty.
 */
using System;

using CymeVik.Business.Batch;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Batch
{
	public sealed class ProjectEmailTemplate : EmailTemplate
	{
		/// <summary>
		/// Its one shared instance describes each stored property by name and CLR type, and
		/// Metadata returns it.
		/// </summary>
		public class ClassMetadata
		{
			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			private ClassMetadata()
			{
			}

			public PropertyMetadata ProjectEmailTemplateId = new PropertyMetadata("ProjectEmailTemplateId", true, null, typeof(System.Int32));
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(System.Int32));
			public PropertyMetadata ProjectEmailTemplateName = new PropertyMetadata("ProjectEmailTemplateName", true, 80, typeof(System.String));
			public PropertyMetadata EmailTo = new PropertyMetadata("EmailTo", true, 500, typeof(System.String));
			public PropertyMetadata EmailFrom = new PropertyMetadata("EmailFrom", true, 500, typeof(System.String));
			public PropertyMetadata EmailSubject = new PropertyMetadata("EmailSubject", true, 1000, typeof(System.String));
			public PropertyMetadata EmailBody = new PropertyMetadata("EmailBody", true, 0, typeof(System.String));
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(System.Int32));
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(System.DateTime));
		}

		private readonly int _projectId;
		private readonly string _projectNameForSubjects;
		private readonly string _projectName;

		/// <summary>
		/// Only sender, subject, body and project id go to the base constructor; the other base
		/// arguments are fixed zeros, nulls and DateTime.MinValue.
		/// </summary>
		public ProjectEmailTemplate(int projectId, string emailBody, string emailFrom,
			string emailTo, string emailSubject, string projectNameForSubjects, string projectName)
			: base(0, null, projectId, null, 0, emailFrom, emailSubject, emailBody, 0, DateTime.MinValue)
		{
			EmailTo = emailTo;
			_projectId = projectId;
			_projectNameForSubjects = projectNameForSubjects;
			_projectName = projectName;
		}

		/// <summary>
		/// Declared with new, so it hides the base Metadata only when accessed through a reference
		/// typed as ProjectEmailTemplate.
		/// </summary>
		public new ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		/// <summary>
		/// The recipient template; the base EmailTemplate has no To.
		/// </summary>
		public string EmailTo { get; }

		/// <summary>
		/// Kept in a field of its own, filled from the same argument that is passed to the base
		/// constructor.
		/// </summary>
		public int ProjectId
		{
			get { return _projectId; }
		}

		public string ProjectNameForSubjects
		{
			get { return _projectNameForSubjects; }
		}

		public string ProjectName
		{
			get { return _projectName; }
		}
	}
}
