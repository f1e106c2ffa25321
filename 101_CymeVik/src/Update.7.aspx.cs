/*
 * Edit page for a file definition. GetEntity creates a new definition for the WorkspaceId page
 * parameter or loads one, both through the data cache. OnSave copies the form into the entity,
 * persists it with WorkspaceManager, and then releases the uploaded file stream.
 */
using System;
using System.IO;
using System.Collections;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects.Authorization;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.App_Code.Utils;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public partial class Files_Update : UpdateEntityBasePage<FileDefinition>
{
    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("fileDefinitionId", EntityId);
        return parameters;
    }

    protected override FileDefinition GetEntity()
    {
        var key = WorkspaceDataLoaders.File;

        // A new definition is created only when there is no id and nothing is cached yet, so
        // postbacks keep editing the same unsaved object.
        if (!EntityId.HasValue && !DataCache.Contains(key))
        {
            var workspaceId = PageParameters.Get<int>("WorkspaceId");
            var entity = new FileDefinition(workspaceId);
            DataCache.AddCachedObject(key, entity);
        }
        return DataCache.GetCachedObject<int,FileDefinition>(key, true);
    }

    protected FileDefinition Attributes_GetData()
    {
        return Entity;
    }

    public override bool OnSave()
    {
        // Attributes.Save runs first so the entity carries the form values and the upload info
        // before it is persisted.
        Attributes.Save();

        var entity = Entity;

        try
        {
            WorkspaceManager.UpdateFileDefinition(entity);
        }
        finally
        {
            var documentInfo = entity.BinaryDocumentInfo;
            if (documentInfo.Stream != null)
            {
                documentInfo.Stream.Close();
                documentInfo.Stream = null;
            }
        }

        Attributes.ReDataBind();
        return true;
    }
}
