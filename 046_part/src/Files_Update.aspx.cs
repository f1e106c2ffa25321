/*
 * Loads and saves one file definition for an edit page. GetEntity gets it from the data cache,
 * first caching a new definition for the requested workspace when there is no entity id.
 * Attributes_GetData returns that same entity. OnSave calls Attributes.Save, updates the entity
 * through WorkspaceManager, closes its document stream and then rebinds Attributes.
 */
using System;
using System.Collections;

using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Data.Value;
using CymeVik.Web.UI;
using CymeVik.Web.UI.DataLoaders;

public partial class Files_Update : CymeVik.Web.UI.Core.UpdateEntityBasePage<FileDefinition>
{
    public override bool OnSave()
    {
        Attributes.Save();

        FileDefinition entity = base.Entity;

        try
        {
            WorkspaceManager.UpdateFileDefinition(entity);
        }
        finally
        {
            // Always safely close the stream - otherwise the file may be locked (because the stream will be disposed when the GC gets to it).
            BinaryDocumentInfo fileInfo = entity.BinaryDocumentInfo;
            if (fileInfo.Stream != null)
            {
                fileInfo.Stream.Close();
                // Nulling the reference lets the null check skip this stream on any later pass
                // instead of closing it again.
                fileInfo.Stream = null;
            }
        }

        // Reached only if the update did not throw, since a failure propagates once the finally
        // block has run.
        Attributes.ReDataBind();
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary globalParameters = CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
        // EntityId is nullable, so for a new definition the value added is null.
        globalParameters.Add("fileDefinitionId", base.EntityId);

        return globalParameters;
    }

    protected override FileDefinition GetEntity()
    {
        FunctionInvoker.Function<int, FileDefinition> getFileDefinitionLoader = WorkspaceDataLoaders.File;

        if (!base.EntityId.HasValue)
        {
            // This check makes repeated calls reuse the first new entity rather than build another
            // one.
            if (!DataCache.Contains(getFileDefinitionLoader))
            {
                // When creating a file definition, set the WorkspaceId from the queryString.
                int workspaceId = PageParameters.Get<int>("WorkspaceId");
                FileDefinition entity = new FileDefinition(workspaceId);

                DataCache.AddCachedObject(getFileDefinitionLoader, entity);
            }
        }

        // The new and the existing definition are both returned through this one cache lookup.
        return DataCache.GetCachedObject<int, FileDefinition>(getFileDefinitionLoader, true);
    }

    protected FileDefinition Attributes_GetData()
    {
        return base.Entity;
    }
}
