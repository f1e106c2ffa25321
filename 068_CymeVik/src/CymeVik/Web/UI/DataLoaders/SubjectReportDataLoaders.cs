using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All subject report loaders for the presentation layer.
    /// </summary>
    public static class SubjectReportDataLoaders
    {
        #region SubjectReportList
        /// <summary>
        /// The subject report list function.
        /// </summary>
        public static Function<int, SubjectReportTemplateDataSet> SubjectReportList =
            new Function<int, SubjectReportTemplateDataSet>(SubjectReportTemplateManager.SelectListData);
        #endregion

        #region SubjectReportListForDataEntry

        /// <summary>
        /// The subject report list function for data entry.
        /// </summary>
        public static Function<int, SubjectReportTemplateDataSet> SubjectReportListForDataEntry =
            new Function<int, SubjectReportTemplateDataSet>(SubjectReportTemplateManager.SelectListDataForDataEntry);

        #endregion

        #region UniversalReports

        /// <summary>
        /// The universal reports function.
        /// </summary>
        public static Function<int, bool, IList<IDescriptiveEntity>> UniversalReports =
            new Function<int, bool, IList<IDescriptiveEntity>>(SubjectReportManager.GetUniversalReports);

        #endregion

        #region IntervalReports

        /// <summary>
        /// The interval reports function.
        /// </summary>
        public static Function<int, int, bool, IList<IDescriptiveEntity>> IntervalReports =
            new Function<int, int, bool, IList<IDescriptiveEntity>>(SubjectReportManager.GetIntervalReports);

        #endregion

        #region SubjectReport
        /// <summary>
        /// The subject report function.
        /// </summary>
        public static Function<int, int, int, SubjectReportTemplate> SubjectReport =
            new Function<int, int, int, SubjectReportTemplate>(SubjectReportTemplateManager.SelectData);
        #endregion
    }
}
