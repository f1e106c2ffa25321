using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// Loads the subject report templates for one int as a whole data set.
    /// </summary>
    public static class SubjectReportDataLoaders
    {
        public static Function<int, SubjectReportTemplateDataSet> SubjectReportList = new Function<int, SubjectReportTemplateDataSet>(
            SubjectReportTemplateManager.SelectListData
        );

        public static Function<int, int, int, SubjectReportTemplate> SubjectReport =
            new Function<int, int, int, SubjectReportTemplate>(SubjectReportTemplateManager.SelectData);
    }
}
