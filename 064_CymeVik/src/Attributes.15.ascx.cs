/*
 * Copies the edited table attributes (name, code, description, data view id and layout type) from
 * the form controls onto the entity being updated. It also exposes the cached data view list as
 * generic entities.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.StudyPages;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Core.Entities;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

/// <summary>
/// Summary description for Tables_Controls_Attributes
/// </summary>
public partial class Tables_Controls_Attributes : UpdateEntityUserControl<TableDefinition>
{

    protected IList<IEntity> DataViews
    {
        get
        {
            // Reads the cached display list and casts each item to IEntity, so a new list is built
            // on every access.
            return DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewList).Cast<IEntity>().ToList();
        }
    }

    public override void Save()
    {
        TableDefinition table = Entity;
        table.TableDefinitionName = Name.Text;
        table.Code = Code.Text;
        table.Description = Description.Text;
        // Requires a selected item whose value parses as an integer id; otherwise this line
        // throws.
        table.DataViewDefinitionId = int.Parse(DataViewDrop.SelectedItem.Value);
        table.TableLayoutType = LayoutDrop.GetSelectedValue<TableLayoutType>();
    }

}
