/*
 * Serves cross-tab export data for a data set, caching results per session and role. GetData finds
 * or creates a CymeVikCache, stored in the session's DataCache under a key built from the role,
 * then returns that cache's entry for the data set id. DataSetManager is queried only on a miss.
 * Both steps lock on the session object, and the lookup is repeated inside the lock so concurrent
 * requests do not query twice. GetDataForTest runs the same query without the cache.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Cache;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.UI.Core.Workspaces
{
    public class WorkspaceReportDataAccessor
    {
        private const string CacheKey = "CymeVikCacheKey";
        /// <summary>
        /// Passed to each per-role CymeVikCache when it is first created.
        /// </summary>
        private const int CacheTimeoutSeconds = 12;
        private readonly DataCache _dataCache;
        /// <summary>
        /// Used only as the lock object for both cache steps.
        /// </summary>
        private readonly HttpSessionState _session;

        public WorkspaceReportDataAccessor()
        {
            // Both are captured at construction, so the accessor needs a current request with
            // session state.
            _session = HttpContext.Current.Session;
            _dataCache = ContextManager.Current.SessionManager.DataCache;
        }

        public DataSetCrossTabData GetData(int dataSetId, UserRole role)
        {
            var cache = GetCymeVikCacheInstance(role);
            return GetCrossTabData(cache, dataSetId, role);
        }

        public static DataSetCrossTabData GetDataForTest(int userId, int dataSetId, UserRole role, int projectId, IList<UserRoleAssignment> projectRoles)
        {
            // Same export options and calls as QueryData, but the user, project and role
            // assignments are arguments instead of being read from the current principal.
            var exportOptions = new DataSetExportOptions(false, true, true);
            var exportMetaData = DataSetManager.GetDataSetExportMetaDataForWorkspace(userId, dataSetId, exportOptions, role);
            return DataSetManager.GetExportCrossTabData(userId, exportMetaData, projectId, projectRoles, exportMetaData.DataSet.FilterId, role);
        }

        private DataSetCrossTabData GetCrossTabData(CymeVikCache cache, int dataSetId, UserRole role)
        {
            // first try to get from cache, before obtaining a lock
            var crossTabData = (DataSetCrossTabData) cache.GetData(dataSetId);

            if (crossTabData == null)
            {
                // if it doesn't exist, lock and check again, in case someone else just got in ahead of us
                lock (_session)
                {
                    // inside the lock, re-check the cache since someone else could have preempted us
                    crossTabData = (DataSetCrossTabData)cache.GetData(dataSetId);

                    if (crossTabData == null)
                    {
                        // if still not available, then query and cache the data
                        crossTabData = QueryData(dataSetId, role);
                        // Entries are keyed only by data set id within a role's cache, so the same
                        // data set is cached separately for each role.
                        cache.AddData(dataSetId, crossTabData);
                    }
                }
            }

            return crossTabData;
        }

        private CymeVikCache GetCymeVikCacheInstance(UserRole role)
        {
            // A role whose name is R gives the key CymeVikCacheKey_R.
            var roleCacheKey = CacheKey + "_" + role;
            lock (_session)
            {
                // The check and the add share one lock, so requests locking this session object
                // cannot each create a cache for the role.
                if (!_dataCache.Contains(roleCacheKey))
                {
                    _dataCache.AddCachedObject(roleCacheKey, new CymeVikCache(CacheTimeoutSeconds));
                }
                return (CymeVikCache) _dataCache.GetCachedObject(roleCacheKey);
            }
        }

        private static DataSetCrossTabData QueryData(int dataSetId, UserRole role)
        {
            // The project comes from the data set itself, and the current user's role assignments
            // are loaded for that customer and project.
            var projectId = DataSetManager.GetProjectIdFromDataSet(dataSetId);
            var user = CymeVikPrincipal.Current;
            var projectRoles = user.SecurityContext.GetRoleAssignments(user.Session.CustomerId, projectId).ToList();

            var exportOptions = new DataSetExportOptions(false, true, true);
            var exportMetaData = DataSetManager.GetDataSetExportMetaDataForWorkspace(user.UserId, dataSetId, exportOptions, role);
            return DataSetManager.GetExportCrossTabData(user.UserId, exportMetaData, projectId, projectRoles, exportMetaData.DataSet.FilterId, role);
        }
    }
}
