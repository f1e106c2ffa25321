/*
 * Wraps a report query as a static Function with no parameters, calling the data access object
 * ReportDAO directly rather than a manager class.
 */
using CymeVik.Business.Data.Dao.Reports;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.FunctionInvoker;
using System.Collections.Generic;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class ReportDataLoaders
    {
        public static Function<List<DocumentSpaceUsageReportRow>> DocumentSpaceUsageList = new Function<List<DocumentSpaceUsageReportRow>>(
           ReportDAO.GetDocumentSpaceUsageData
        );
    }
}
