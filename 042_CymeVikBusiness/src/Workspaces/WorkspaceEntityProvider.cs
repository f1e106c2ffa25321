/*
 * Caches workspace entities by code for one workspace, asking WorkspaceManager only on the first
 * request for a code; the cache compares codes ignoring case under the current culture and lives
 * as long as the provider.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Workspaces {
  public class WorkspaceEntityProvider {

    private readonly int _workspaceId;

    public IDictionary<string, WorkspaceEntity> CodeToWorkspaceEntityCache {
      get { return _codeToWorkspaceEntityCache; }
    }

    private readonly IDictionary<string, WorkspaceEntity> _codeToWorkspaceEntityCache = new Dictionary<string, WorkspaceEntity>(StringComparer.CurrentCultureIgnoreCase);
    
    public WorkspaceEntityProvider(int workspaceId) {
      _workspaceId = workspaceId;
    }

    public WorkspaceEntity GetWorkspaceEntity(string code) {
      WorkspaceEntity we;
      // A null code makes TryGetValue throw ArgumentNullException.
      if (!_codeToWorkspaceEntityCache.TryGetValue(code, out we)) {
        we = WorkspaceManager.GetWorkspaceEntity(_workspaceId, code);
        _codeToWorkspaceEntityCache.Add(code, we);
      }

      return we;
    }

  }
}
