/*
 * A thin static facade that forwards report lookups for a project to SubjectReportDAO, passing
 * every argument through unchanged and returning its list as is.
 */
using CymeVik.Common.Core.Entities;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.SubjectReports;

namespace CymeVik.Business.Managers
{
    public static class SubjectReportManager
    {
        #region Public Methods

        public static List<IDescriptiveEntity> GetUniversalReports(int projectId, bool excludeIfNotAllowedForSubject)
        {
            return SubjectReportDAO.GetUniversalsReports(projectId, excludeIfNotAllowedForSubject);
        }

        /// <summary>
        /// Works like the universal lookup, but narrowed to one interval by intervalId.
        /// </summary>
        public static List<IDescriptiveEntity> GetIntervalReports(int projectId, int intervalId, bool excludeIfNotAllowedForSubject)
        {
            return SubjectReportDAO.GetIntervalReports(projectId, intervalId, excludeIfNotAllowedForSubject);
        }

        #endregion
    }
}
