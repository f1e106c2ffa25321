/*
 * Static pass-through from the reports layer to DoubleDataEntryReportDAO. Each method forwards its
 * arguments unchanged and returns the DAO result directly, with no checks, caching or error
 * handling of its own. Three of the four calls also pass the includeNullSecondaryEncounters flag;
 * GetSubjectCount takes only the user and the project.
 */
using System.Data;
using CymeVik.Data.Dao.Reports;

namespace CymeVik.Business.Reports
{
    public static class DoubleDataEntryReportManager
    {
        public static DataTable GetAllErrors(int userId, int projectId, bool includeNullSecondaryEncounters)
        {
            return DoubleDataEntryReportDAO.GetAllErrors(userId, projectId, includeNullSecondaryEncounters);
        }

        public static DoubleDataEntryErrorCount GetErrorCount(int userId, int projectId, bool includeNullSecondaryEncounters)
        {
            return DoubleDataEntryReportDAO.GetErrorCount(userId, projectId, includeNullSecondaryEncounters);
        }

        public static DoubleDataEntrySubjectCount GetSubjectCount(int userId, int projectId)
        {
            return DoubleDataEntryReportDAO.GetSubjectCount(userId, projectId);
        }

        public static int GetVariableCount(int userId, int projectId, bool includeNullSecondaryEncounters)
        {
            return DoubleDataEntryReportDAO.GetVariableCount(userId, projectId, includeNullSecondaryEncounters);
        }
    }
}
