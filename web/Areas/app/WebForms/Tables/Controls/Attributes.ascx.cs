/*
 * Edits a table definition's name, code, description, data view and layout type. DataViews feeds
 * the data view dropdown from the cached list, and Save copies the control values into the entity
 * held by the base class.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

public class Tables_Controls_Attributes : UpdateEntityUserControl<TableDefinition>
{
    #region Properties

    protected IList<IEntity> DataViews
    {
        // Each cached display item is cast to IEntity so the list can bind to an EntityDrop.
        get { return DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewList).Cast<IEntity>().ToList(); } 
    }

    #endregion

    #region Public Methods

    public override void Save()
    {
        TableDefinition tableDefinition = Entity;
        tableDefinition.TableDefinitionName = Name.Text;
        tableDefinition.Code = Code.Text;
        tableDefinition.Description = Description.Text;
        // Expects a selected data view with an integer value; int.Parse throws otherwise.
        tableDefinition.DataViewDefinitionId = int.Parse(DataViewDrop.SelectedItem.Value);
        tableDefinition.TableLayoutType = LayoutDrop.GetSelectedValue<TableLayoutType>();
    }

    #endregion

    #region Controls

    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected TextBox Name;

    protected TextBox Code;

    protected TextArea Description;

    protected EntityDrop DataViewDrop;

    protected EnumDrop LayoutDrop;

    #endregion
}
