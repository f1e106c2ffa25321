using CymeVik.Data.Dao;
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
    }
}
