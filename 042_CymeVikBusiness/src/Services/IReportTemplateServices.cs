/*
 * Declares report template management: copy with a suffix, returning an int; execute for a
 * subject; get; list per project; reset; save; and validate a script into a list of CymeVikError.
 */
using System.Collections.Generic;
using CymeVik.Business.Reports;
using CymeVik.Business.Reports.Analysis;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Services
{
	public interface IReportTemplateServices
	{
		int Copy(int userId, int reportTemplateId, string suffixToAdd);

		/// <summary>
		/// encounterId is nullable, so a template can be executed for a subject without an
		/// encounter.
		/// </summary>
		CymeVikReport Execute(int projectId, int subjectId, int? encounterId, int reportTemplateId);

		ReportTemplate Get(int reportTemplateId);

		SubjectReportTemplateDataSet GetList(int projectId, bool includeIntervalIds = false);

		void ResetAllSubjectReportTemplates(int userId, int projectId);

		void Save(int userId, ReportTemplate reportTemplate);

		IList<CymeVikError> Validate(ReportTemplateScript script);
	}
}
