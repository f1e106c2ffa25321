/*
 * Edits a file definition in a workspace. GetEntity returns a cached FileDefinition, creating one
 * for the WorkspaceId parameter when no id is given. OnSave saves the attribute control, writes
 * the definition through WorkspaceManager, releases the document stream and rebinds the
 * attributes.
 */
using System.Collections;
using CymeVik.Business.Documents;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Files_Update : UpdateEntityBasePage<FileDefinition>
{
  public override bool OnSave()
  {
    // Runs before the entity is read and handed to WorkspaceManager.
    Attributes.Save();

    var file = Entity;

    try
    {
      WorkspaceManager.UpdateFileDefinition(file);
    }
    finally
    {
      var dataEntryDoc = file.Document;
      if (dataEntryDoc.Stream != null)
      {
        dataEntryDoc.Stream.Close();
        dataEntryDoc.Stream = null;
      }
    }

    Attributes.ReDataBind();
    return true;
  }

  protected override IDictionary GetDataCacheParameters()
  {
    var parameters = ContextManager.Current.GetGlobalParameters();
    parameters.Add("fileDefinitionId", EntityId);
    return parameters;
  }

  protected override FileDefinition GetEntity()
  {
    var fileDefLoader = WorkspaceDataLoaders.File;

    // A new definition is created once and cached, so later postbacks without an id edit the same
    // instance.
    if (!EntityId.HasValue && !DataCache.Contains(fileDefLoader))
    {
      var fileDef = new FileDefinition(PageParameters.Get<int>("WorkspaceId"));
      DataCache.AddCachedObject(fileDefLoader, fileDef);
    }

    return DataCache.GetCachedObject<int, FileDefinition>(fileDefLoader, true);
  }

  protected FileDefinition Attributes_GetData()
  {
    return Entity;
  }
}
