/*
 * Static entry points for subject report templates, each routed to either
 * SubjectReportTemplateFacade or SubjectReportTemplateDAO. SelectSubjectData is the one composite
 * path. It loads the template and saves it first when its executable form is null. It then loads
 * the subject's dependent values and runs numeric calculations over them before attaching them to
 * the template.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Projects.ReportTemplates
{
	public sealed class SubjectReportTemplateManager
	{
		public static SubjectReportTemplateDataSet SelectListDataForDataEntry(int projectId)
		{
			return SubjectReportTemplateFacade.SelectListDataForDataEntry(projectId);
		}

		public static SubjectReportTemplateDataSet SelectListData(int projectId)
		{
			return SubjectReportTemplateDAO.SelectListData(projectId);
		}

		public static SubjectReportTemplate SelectData(int userId, int customerId, int subjectReportTemplateId)
		{
			return SubjectReportTemplateFacade.SelectData(userId, customerId, subjectReportTemplateId);
		}

		/// <summary>
		/// Loads and writes back every template of the project through the facade, with one select
		/// and one update per row. A project with no templates does nothing.
		/// </summary>
		public static void ResetAllSubjectReportTemplates(int userId, int customerId, int projectId)
		{
			SubjectReportTemplateDataSet templateDataSet = SubjectReportTemplateDAO.SelectListData(projectId);
			SubjectReportTemplate template;
			foreach (SubjectReportTemplateDataSet.SubjectReportTemplateRow row in templateDataSet.SubjectReportTemplate)
			{
				template = SubjectReportTemplateFacade.SelectData(userId, customerId, row.SubjectReportTemplateId);
				SubjectReportTemplateFacade.UpdateData(template);
			}
		}

		public static SubjectReportTemplate SelectSubjectData(int userId, int customerId, int encounterId, int projectId, int subjectId, int subjectReportTemplateId)
		{
			SubjectReportTemplate reportTemplate = SubjectReportTemplateFacade.SelectData(userId, customerId, subjectReportTemplateId);
			// A template whose executable form is null is passed through UpdateData before the
			// subject data is attached.
			if (reportTemplate.IsExecutableTemplateNull)
				UpdateData(reportTemplate);
			reportTemplate.SubjectReportData = SelectSubjectReportTemplateDependentValues(userId, subjectReportTemplateId, projectId, subjectId, encounterId);
            return reportTemplate;
		}

		/// <summary>
		/// The evaluator is built over reportData's variable values and encounters, and its result
		/// is not captured. Any calculated values therefore reach the caller only through those
		/// shared collections.
		/// </summary>
		private static SubjectReportData SelectSubjectReportTemplateDependentValues(int userId, int reportTemplateId, int projectId, int subjectId, int encounterId)
		{
			SubjectReportData reportData = SubjectReportTemplateDAO.SelectSubjectReportTemplateDependentValues(projectId, subjectId, encounterId, reportTemplateId);
			NumericCalculationEvaluator calculationEvaluator = new NumericCalculationEvaluator(reportData.VariableValues, reportData.Encounters, userId);
			calculationEvaluator.RunCalculations();
			return reportData;
		}

		public static void Delete(int subjectReportTemplateId)
		{
			SubjectReportTemplateDAO.Delete(subjectReportTemplateId);
		}

		public static void UpdateData(SubjectReportTemplate reportTemplate)
		{
			SubjectReportTemplateFacade.UpdateData(reportTemplate);
		}
		/// <summary>
		/// A private constructor stops outside code from creating instances of this static-only
		/// class.
		/// </summary>
		private SubjectReportTemplateManager()
		{
		}
	}
}
