using System;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Business.Projects.ReportTemplates;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Projects.ReportTemplate
{
	/// <summary>
	/// Wrapper to generate Subject Template Error messages.
	/// </summary>
	public class SubjectReportTemplateException : CymeVikException
	{
		/// <summary>
		/// The template id and executable text are fixed when the exception is built. The editable
		/// template is loaded from the store only when it is first read.
		/// </summary>
		private int _subjectReportTemplateId;
		private string _executableTemplate;
		private string _template = null;
		
		/// <summary>
		/// Subject Report Template Id.
		/// </summary>
		public int SubjectReportTemplateId {get {return _subjectReportTemplateId;}}
		
		/// <summary>
		/// Current executable Subject Report Template.
		/// </summary>
		public string ExecutableTemplate {get {return _executableTemplate;}}
		
		/// <summary>
		/// Lazy intialize the subject report template.
		/// </summary>
		public string Template
		{
			get
			{
				if(_template == null)
				{
					// The -1 arguments are passed as they stand. Reading Template runs a data
					// access call, which can itself throw while an error is being reported.
					SubjectReportTemplate template = SubjectReportTemplateManager.SelectData(-1, -1, SubjectReportTemplateId);
					_template = template.TemplateForEditing;
				}
				return _template;
			}
		}

		/// <summary>
		/// This constructor keeps the template id and the executable template
		/// so they can be shown in the extended message for debugging.
		/// </summary>
		/// <param name="subjectReportTemplateId"></param>
		/// <param name="executableTemplate"></param>
		/// <param name="message"></param>
		/// <param name="ex"></param>
		public SubjectReportTemplateException(int subjectReportTemplateId, string executableTemplate,  string message,  Exception ex) : base(ExceptionErrorType.Unknown, message, ex)
		{
			_subjectReportTemplateId = subjectReportTemplateId;
			_executableTemplate = executableTemplate;
		}

		/// <summary>
		/// Builds the extended message from the stored template followed by the executable text,
		/// each between banner lines. Calling this triggers the lazy template load.
		/// </summary>
		public override string GetExtendedMessage()
		{
			StringBuilderExt msg = new StringBuilderExt();
			msg.AppendLine("Extended Message:");
			msg.AppendLine("#################################### Begin  Template ####################################");
			msg.AppendLine(Template);
			msg.AppendLine("####################################  End  Template  ####################################");

			msg.AppendLine("############################### Begin Executable Template ###############################");
			msg.AppendLine(ExecutableTemplate);
			msg.AppendLine("###############################  End Executable Template  ###############################");

			return msg.ToString();
		}
	}
}
