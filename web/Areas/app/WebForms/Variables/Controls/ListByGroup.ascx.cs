/*
 * Lists every variable that a searcher (the Entity) finds, grouped by variable group, and supports
 * deleting them. DataBind sets the list source from FindAllVariables only when an entity is
 * present. IsNewVariableGroup and CanDelete each take one row entity for use while rows are bound.
 * A DeleteItem command raises Delete with the row's int key.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;

public class Variables_Controls_ListByGroup : EntityUserControl<ISearcher>
                                                    , IListUserControl
{
    private IVariableGroup _currentVariableGroup;
    protected IVariableListView ListView;
    public event ListUserControlCommandHandler Delete;

    public override void DataBind()
    {
        if(Entity != null)
            ((BaseDataBoundControl)ListView).DataSource = Entity.FindAllVariables();
        base.DataBind();
    }

    protected IVariableGroup CurrentVariableGroup
    {
        get { return _currentVariableGroup; }
    }

    /// <summary>
    /// Compares the row's ParentEntityId with the cached group, and on a change or the first row it
    /// loads and caches the new group. Rows must arrive ordered by parent: parents 5, 5, 7 give
    /// true, false, true, but 5, 7, 5 would report group 5 twice.
    /// </summary>
    protected bool IsNewVariableGroup(ISearcherEntity variable)
    {
        if(CurrentVariableGroup == null || _currentVariableGroup.VariableGroupId != variable.ParentEntityId)
        {
            _currentVariableGroup = Entity.FindVariableGroup(variable.ParentEntityId);
            return true;
        }
        return false;
    }

    public int GetEntityId(ListViewCommandEventArgs e)
    {
        // The cast requires ListView to be a ListViewDecorator<ISearcherEntity>.
        return ((ListViewDecorator<ISearcherEntity>)ListView).GetDataKey<int>(e.Item, 0);
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if(e.Item.ItemType != ListViewItemType.DataItem)
            return;

        int entityId = GetEntityId(e);
        if(e.CommandName == "DeleteItem")
            OnDeleteItem(entityId);
    }

    protected void OnDeleteItem(int entityId)
    {
        if(Delete != null)
            Delete(entityId, this, EventArgs.Empty);
    }

    /// <summary>
    /// A variable may be deleted only if it has no data and its LocalWhereUsed is null or empty;
    /// the entity must be a SearcherEntityImpl for the cast.
    /// </summary>
    protected bool CanDelete(ISearcherEntity entity)
    {
        var variable = (SearcherEntityImpl)entity;
        return !variable.HasData && (variable.LocalWhereUsed == null || variable.LocalWhereUsed.Count == 0);
    }
}
