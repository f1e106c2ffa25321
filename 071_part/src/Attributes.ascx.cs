/*
 * Edits a table definition: DataViews supplies the cached data view list for selection, and Save
 * copies the form's text and dropdown values onto Entity without persisting it.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.ExtensionMethods;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Util;
using CymeVik.Web.UI.DataLoaders;

public partial class Tables_Controls_Attributes : UpdateEntityUserControl<TableDefinition>
{		
    protected IList<IEntity> DataViews
    {
        get
        {
            // Rebuilt from the cache on every read; Cast needs each cached item to implement
            // IEntity.
            List<IEntity> dInFormat =
                DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewList).
                    Cast
                    <IEntity>().ToList();
            return dInFormat;
        }
    }    

    public override void Save()
    {
        var tableDef = Entity;
        tableDef.TableDefinitionName = Name.Text;
        tableDef.Code = Code.Text;
        tableDef.Description = Description.Text;
        // Throws if no item is selected or its value isn't an integer.
        tableDef.DataViewDefinitionId = int.Parse(DataViewDrop.SelectedItem.Value);
        tableDef.TableLayoutType = LayoutDrop.GetSelectedValue<CymeVik.Common.Core.Workspaces.TableLayoutType>();
    }
}
