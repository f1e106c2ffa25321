/*
 * Edit page for a table definition within a workspace. GetEntity returns the cached table, or a
 * new one for the "WorkspaceId" page parameter when no ID is given. OnSave saves through
 * WorkspaceManager and rebinds the Attributes control, which reads the entity through
 * Attributes_GetData.
 */
using System.Collections;
using CymeVik.Business.Config;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class Tables_Update : UpdateEntityBasePage<TableDefinition>
   {
   protected override IDictionary GetDataCacheParameters()
      {
      IDictionary parameters = ContextManager.Current.GetGlobalParameters();
      // EntityId is null when a new table is being created.
      parameters.Add("tableDefinitionId", EntityId);
      return parameters;
      }

   public override bool OnSave()
      {
      WorkspaceManager.UpdateTableDefinition(Entity);
      // Rebinding makes the attributes control show the saved state.
      Attributes.ReDataBind();

      return true;
      }

   protected override TableDefinition GetEntity()
      {
      Function<int, TableDefinition> entityFunc = WorkspaceDataLoaders.Table;
      // With no ID and nothing cached yet, a new table is created and cached, so later postbacks
      // edit the same instance.
      if (!EntityId.HasValue && !DataCache.Contains(entityFunc))
         {
         var table = new TableDefinition(PageParameters.Get<int>("WorkspaceId"));
         DataCache.AddCachedObject(entityFunc, table);
         }
      TableDefinition cachedTable = DataCache.GetCachedObject(entityFunc, true);

      // Records the table's workspace in the session data cache parameters.
      SessionManager.DataCache.Parameters["workspaceId"] = cachedTable.WorkspaceId;
      return cachedTable;
      }
   
   protected TableDefinition Attributes_GetData()
      {
      return Entity;
      }
   }
