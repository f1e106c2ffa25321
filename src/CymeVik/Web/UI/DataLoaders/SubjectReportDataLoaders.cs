/*
 * Wraps SubjectReportTemplateManager and SubjectReportManager methods as static Function fields.
 * The type arguments of each field give its inputs in order, then its result. The template loaders
 * return either the whole SubjectReportTemplateDataSet or one SubjectReportTemplate, and the
 * universal and interval report loaders return lists of IDescriptiveEntity.
 */
using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Entities;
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

        /// <summary>
        /// Three ints select one template, while the list loaders around it take a single int.
        /// </summary>
        public static Function<int, int, int, SubjectReportTemplate> SubjectReport =
            new Function<int, int, int, SubjectReportTemplate>(SubjectReportTemplateManager.SelectData);

        /// <summary>
        /// This has the same input and result type as SubjectReportList but calls the data entry
        /// variant of the template listing.
        /// </summary>
        public static Function<int, SubjectReportTemplateDataSet> SubjectReportListForDataEntry =
            new Function<int, SubjectReportTemplateDataSet>(SubjectReportTemplateManager.SelectListDataForDataEntry);

        public static Function<int, bool, IList<IDescriptiveEntity>> UniversalReports =
            new Function<int, bool, IList<IDescriptiveEntity>>(SubjectReportManager.GetUniversalReports);

        /// <summary>
        /// Compared with UniversalReports, this takes one extra int before the bool.
        /// </summary>
        public static Function<int, int, bool, IList<IDescriptiveEntity>> IntervalReports =
            new Function<int, int, bool, IList<IDescriptiveEntity>>(SubjectReportManager.GetIntervalReports);
    }
}
