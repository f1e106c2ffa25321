/*
 * Lists every variable the bound searcher finds, grouped by parent variable group, and raises
 * Delete with the row's key when a delete command fires. IsNewVariableGroup is called row by row.
 * It remembers the last group in a field and reports a change when the parent id differs. Rows
 * must therefore arrive ordered by group, or a heading repeats.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.Projects;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;

public class Variables_Controls_ListByGroup : EntityUserControl<ISearcher>, IListUserControl
{
    public event ListUserControlCommandHandler Delete;

    private IVariableGroup _currentVariableGroup;

    protected IVariableListView ListView;

    public override void DataBind()
    {
        if (Entity != null)
        {
            ListView.DataSource = Entity.FindAllVariables();
        }

        base.DataBind();
    }

    protected IVariableGroup CurrentVariableGroup
    {
        get { return _currentVariableGroup; }
    }

    protected bool IsNewVariableGroup(ISearcherEntity variable)
    {
        // Example: parent ids 5, 5, 7 give true, false, true; the order 5, 7, 5 would report group
        // 5 as new twice.
        if (_currentVariableGroup == null || _currentVariableGroup.VariableGroupId != variable.ParentEntityId)
        {
            _currentVariableGroup = Entity.FindVariableGroup(variable.ParentEntityId);
            return true;
        }

        return false;
    }

    public int GetEntityId(ListViewCommandEventArgs e)
    {
        return ListView.GetDataKey<int>(e.Item, 0);
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.Item.ItemType != ListViewItemType.DataItem) { return; }

        int entityId = GetEntityId(e);

        if (e.CommandName == "DeleteItem")
        {
            OnDeleteItem(entityId);
        }
    }

    protected void OnDeleteItem(int entityId)
    {
        if (Delete != null)
        {
            Delete(entityId, this, EventArgs.Empty);
        }
    }

    protected bool CanDelete(ISearcherEntity entity)
    {
        SearcherEntityImpl variable = (SearcherEntityImpl) entity;

        // A variable can be deleted only when it has no data and no local usages; a null usage
        // list counts as none. The cast fails for any entity that is not a SearcherEntityImpl.
        return !variable.HasData && (variable.LocalWhereUsed == null || variable.LocalWhereUsed.Count == 0);
    }
}
