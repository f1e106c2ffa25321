using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Cache;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.CachedData;
using System.Web;
using System.Web.SessionState;

namespace CymeVik.Web.UI.Core.Workspaces
{
    /// <summary>
    /// Hands out per-session cross-tab data for workspace reports, keeping one CymeVikCache per
    /// session so repeated requests for a data set skip the query.
    /// </summary>
    public class WorkspaceReportDataAccessor
    {
        private const string CacheKey = "CymeVikCacheKey";
        /// <summary>
        /// Passed to the CymeVikCache constructor; how it is applied depends on CymeVikCache.
        /// </summary>
        private const int CacheTimeoutSeconds = 12;
        private readonly DataCache _dataCache;
        private readonly HttpSessionState _session;

        public WorkspaceReportDataAccessor()
        {
            // Requires a current HTTP context with session state enabled, so this cannot be
            // constructed off a request thread.
            _session = HttpContext.Current.Session;
            _dataCache = ContextManager.Current.SessionManager.DataCache;
        }

        /// <summary>
        /// Builds data without the session cache or authorization context, with caller-supplied
        /// user, role and project.
        /// </summary>
        public static DataSetCrossTabData GetDataForTest(int userId, int dataSetId, UserRoleEnum role, ProjectValue projectRoles)
        {
            var dataSetExportOptions = new DataSetExportOptions(false, false, true);
            var dataSetExportMetaData = DataSetManager.GetDataSetExportMetaDataForWorkspace(userId, dataSetId, dataSetExportOptions, role);
            var data = DataSetManager.GetExportCrossTabData(userId, dataSetExportMetaData, projectRoles, dataSetExportMetaData.DataSet.FilterId, role);
            return data;

        }



        public DataSetCrossTabData GetData(int dataSetId, UserRoleEnum role)
        {
            var cache = GetCymeVikCacheInstance(role);

            var data = GetCrossTabData(cache, dataSetId, role);
            return data;
        }

        /// <summary>
        /// Double-checked lookup: the first read avoids the lock on a hit, and the second read
        /// inside the lock keeps two concurrent requests from the same session querying the same
        /// data set twice.
        /// </summary>
        private DataSetCrossTabData GetCrossTabData(CymeVikCache cache, int dataSetId, UserRoleEnum role)
        {
            var data = (DataSetCrossTabData)cache.GetData(dataSetId);
            if (data == null)
            {
                // Locks on the session object, so requests from different sessions never block
                // each other here.
                lock (_session)
                {
                    //Build a new one becase we can't find one for this user.
                    data = (DataSetCrossTabData)cache.GetData(dataSetId);
                    if (data == null)
                    {
                        data = QueryData(dataSetId, role);
                        cache.AddData(dataSetId, data);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Creates the per-session CymeVikCache on first use; the lock makes the check-then-add
        /// atomic so one session never ends up with two cache instances.
        /// </summary>
        private CymeVikCache GetCymeVikCacheInstance(UserRoleEnum role)
        {
            CymeVikCache cache;
            var roleCacheKey = CacheKey + "_" + role;
            lock (_session)
            {
                if (!_dataCache.Contains(roleCacheKey))
                {
                    _dataCache.AddCachedObject(roleCacheKey, new CymeVikCache(CacheTimeoutSeconds));
                }

                cache = (CymeVikCache)_dataCache.GetCachedObject(roleCacheKey);
            }

            return cache;
        }

        /// <summary>
        /// Uses the signed-in user's authorization context to resolve the project, so the result is
        /// scoped to that user's access.
        /// </summary>
        private static DataSetCrossTabData QueryData(int dataSetId, UserRoleEnum role)
        {
            var dataSetProjectId = DataSetManager.GetProjectIdFromDataSet(dataSetId);
            var authorizationContext = ContextManager.Current.SessionManager.AuthorizationContext;
            var project = authorizationContext.GetProject(dataSetProjectId);
            var dataSetExportOptions = new DataSetExportOptions(false, false, true);
            var dataSetExportMetaData = DataSetManager.GetDataSetExportMetaDataForWorkspace(authorizationContext.UserId, dataSetId, dataSetExportOptions, role);

            var data = DataSetManager.GetExportCrossTabData(authorizationContext.UserId, dataSetExportMetaData, project, dataSetExportMetaData.DataSet.FilterId, role);

            return data;
        }




    }
}
