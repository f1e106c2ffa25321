/*
 * Exception for a failed subject report template run that keeps the template id and the executable
 * text given to it. The editable template source is not passed in: the Template property loads it
 * from SubjectReportTemplateManager by id on first read and caches it. GetExtendedMessage reads
 * both texts and writes each between banner lines, so building that message can hit the data
 * layer.
 */
using System;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;


namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// Represents errors that occur during template execution.
    /// </summary>
	public class SubjectReportTemplateException : CymeVikException
	{
		private readonly string _executableTemplate;

        public string ExecutableTemplate
        {
			get { return _executableTemplate; }
        }

		private readonly int _subjectReportTemplateId;

        public int SubjectReportTemplateId
        {
			get { return _subjectReportTemplateId; }
        }
		
		private string _template;

        public string Template
        {
        	get
        	{
        		// The fetched text is cached on first read, so later reads (including repeated
        		// GetExtendedMessage calls) do not query again. If TemplateForEditing comes back
        		// null, the field stays null and every read repeats the lookup.
        		if (_template == null)
        		{
        			SubjectReportTemplate t = 
						SubjectReportTemplateManager.SelectData(-1, -1, SubjectReportTemplateId);

        			_template = t.TemplateForEditing;
        		}
        		return _template;
        	}
        }

        #region Constructors

        public SubjectReportTemplateException(int subjectReportTemplateId, 
			string executableTemplate, string message, Exception ex, 
			ValidationMessage error)
			: base(message, ex, error)
        {
        	// Only the id and executable text are kept here; message, inner exception and
        	// validation error go to CymeVikException.
        	_subjectReportTemplateId = subjectReportTemplateId;
        	_executableTemplate = executableTemplate;
        }

		#endregion
		
		#region Methods

		public override string GetExtendedMessage()
		{
			StringBuilderExt sb = new StringBuilderExt();

			sb.AppendLine("Extended Message:");

            sb.AppendLine("#################################### Begin  Template ####################################");
			// Reading Template here can trigger the lazy lookup, so a lookup failure would surface
			// while the message is being built.
			sb.AppendLine(Template);
			sb.AppendLine("####################################  End  Template  ####################################");

            sb.AppendLine("############################### Begin Executable Template ###############################");
            sb.AppendLine(ExecutableTemplate);
            sb.AppendLine("###############################  End Executable Template  ###############################");

			return sb.ToString();
		}

        #endregion
    }
}
