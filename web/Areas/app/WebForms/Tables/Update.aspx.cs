/*
 * Update page for a table definition. GetEntity either creates a new definition for the
 * WorkspaceId page parameter or loads one through the cache. OnSave stores the entity and rebinds
 * the attributes control.
 */
using System;
using System.Collections;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;


public class Tables_Update : UpdateEntityBasePage<TableDefinition>
{
    #region Properties

    protected Tables_Controls_Attributes Attributes;
    #endregion

    #region Private Methods

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // Adds the page's entity id so the cached Table loader receives it.
        parameters.Add("tableDefinitionId", EntityId);
        return parameters;
    }

    #endregion
    

    #region EventHandlers

    public override bool OnSave()
    {
        WorkspaceManager.UpdateTableDefinition(Entity);        
        Attributes.ReDataBind();
        return true;
    }
    #endregion

    protected override TableDefinition GetEntity()
    {
        Function<int, TableDefinition> func = WorkspaceDataLoaders.Table;
        // A new item is created only when there is no id and nothing is cached yet; later
        // postbacks reuse the cached object.
        if (!EntityId.HasValue && DataCache.Contains(func) == false)
        {            
            int workspaceId = PageParameters.Get<int>("WorkspaceId");
            TableDefinition item = new TableDefinition(workspaceId);
            DataCache.AddCachedObject(func, item);
        }
        TableDefinition tableDefinition = DataCache.GetCachedObject<int, TableDefinition>(func, true);
        // Puts the workspace id into the session cache parameters for workspace-scoped loaders.
        SessionManager.DataCache.Parameters["workspaceId"] = tableDefinition.WorkspaceId;
        return tableDefinition;
    }

    protected CymeVik.Business.Workspaces.TableDefinition Attributes_GetData()
    {
        return Entity;
    }
}
