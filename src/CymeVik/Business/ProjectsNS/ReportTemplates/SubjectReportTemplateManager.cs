/*
 * Wraps the data access and facade classes for subject report templates, and most methods pass
 * their arguments straight through. SelectSubjectData is the one with logic: it makes sure the
 * template has an executable form, loads the subject's dependent values for one encounter, runs
 * the numeric calculations on them and attaches the result to the template.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// Passes straight to the data layer.
    /// </summary>
    public static class SubjectReportTemplateManager
    {
        public static void Delete(int subjectReportTemplateId)
        {
            SubjectReportTemplateDAO.Delete(subjectReportTemplateId);
        }

        public static SubjectReportTemplateDataSet SelectListData(int projectId)
        {
            // Always passes false as the second argument.
            return SubjectReportTemplateDAO.SelectListData(projectId, false);
        }

        public static SubjectReportTemplateDataSet SelectListDataForDataEntry(int projectId)
        {
            return SubjectReportTemplateFacade.SelectListDataForDataEntry(projectId);
        }

        public static SubjectReportTemplate SelectData(int userId, int customerId, int subjectReportTemplateId)
        {
            return SubjectReportTemplateFacade.SelectData(userId, customerId, subjectReportTemplateId);
        }

        public static void UpdateData(SubjectReportTemplate reportTemplate)
        {
            SubjectReportTemplateFacade.UpdateData(reportTemplate);
        }

        /// <summary>
        /// A template with no executable form is saved first so it gets one; then the subject's
        /// values are loaded and its numeric calculations run.
        /// </summary>
        public static SubjectReportTemplate SelectSubjectData(int userId, int customerId, int encounterId, int projectId, int subjectId, int subjectReportTemplateId)
        {
            SubjectReportTemplate reportTemplate = SubjectReportTemplateFacade.SelectData(userId, customerId, subjectReportTemplateId);
            if (reportTemplate.IsExecutableTemplateNull)
                UpdateData(reportTemplate);
            SubjectReportData reportData = SubjectReportTemplateDAO.SelectSubjectReportTemplateDependentValues(projectId, subjectId, encounterId, subjectReportTemplateId);
            // RunCalculations changes the loaded values in place, report-level values first and
            // then each encounter's, so reportData already holds the computed results when it is
            // attached below.
            new NumericCalculationEvaluator(reportData.ReportVariables, reportData.Encounters, userId).RunCalculations();
            // Callers read the calculated values through the template's SubjectReportData rather
            // than from a separate return value.
            reportTemplate.SubjectReportData = reportData;
            return reportTemplate;
        }
    }
}
