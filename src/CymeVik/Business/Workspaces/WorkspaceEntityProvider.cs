/*
 * Resolves workspace entities by code for a single workspace. Each lookup result is kept in a
 * case-insensitive dictionary, so later requests for the same code skip the DAO.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Workspaces
{
    /// <summary>
    /// Provides access to workspace entities.
    /// </summary>
    public class WorkspaceEntityProvider {
        #region Import/Export Data

        /// <summary>
        /// Exposes the live cache itself, so callers see and can change its entries.
        /// </summary>
        public IDictionary<string, WorkspaceEntity> CodeToWorkspaceEntityCache {
            get { return _codeToWorkspaceEntityCache; }
        }

        private readonly int _workspaceId;
        private readonly IDictionary<string, WorkspaceEntity> _codeToWorkspaceEntityCache = new Dictionary<string, WorkspaceEntity>(StringComparer.OrdinalIgnoreCase);

        #endregion

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="workspaceId"></param>
        public WorkspaceEntityProvider(int workspaceId) {
            _workspaceId = workspaceId;
        }

        public WorkspaceEntity GetWorkspaceEntity(string code, SqlContext sqlContext = null) {
            WorkspaceEntity workspaceEntity;
            // Keys compare ignoring case, so "ab" and "AB" share one entry. Whatever the DAO
            // returns is cached, and sqlContext is used only on a miss.
            if (!_codeToWorkspaceEntityCache.TryGetValue(code, out workspaceEntity)) {
                workspaceEntity = WorkspaceDAO.GetWorkspaceEntityByCode(_workspaceId, code, sqlContext);
                _codeToWorkspaceEntityCache.Add(code, workspaceEntity);
            }
            return workspaceEntity;
        }
    }
}
