/*
 * Lists the variables of a variable group (the Entity) and lets the user edit their display order,
 * copy or delete a variable, or add a new one. OnDataBinding gives the list view the group's
 * Variables. Save writes each row's typed order back to its Variable and then asks the group to
 * reset display order. Row commands become Copy or Delete events that carry the row's key, and the
 * NewItem event is raised for the host page to handle.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;
using VariableListView = CymeVik.Web.UI.App_Code.VariableListView;

public class Variables_Control_List : UpdateEntityUserControl<VariableGroup>
{
    protected CymeVik.Web.UI.Controls.Buttons.NewButton NewVariableButton;
    protected VariableListView ListView;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrder;
    protected CymeVik.Web.UI.Controls.Buttons.ImageButton CopyButton;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    public event ListUserControlCommandHandler Copy;
    public event ListUserControlCommandHandler Delete;
    public event EventHandler<ListViewCommandEventArgs> ItemCommand;
    public event EventHandler NewItem;

    /// <summary>
    /// True for the same three categories that get a find-usages link from GetPageLink.
    /// </summary>
    protected bool ShowFindUsages
    {
        get
        {
            return Entity.Category == VariableGroupCategory.Subject ||
                   Entity.Category == VariableGroupCategory.ProjectSubject ||
                   Entity.Category == VariableGroupCategory.Interval;
        }
    }

    /// <summary>
    /// ProjectId.Value is read only for Interval and ProjectSubject groups, so only those need a
    /// project; other categories get an empty string.
    /// </summary>
    protected string GetPageLink(Variable variable)
    {
        switch(Entity.Category)
        {
            case VariableGroupCategory.Subject:
                // Subject variables are linked by VariableId alone. Interval and ProjectSubject
                // variables are linked by the project and VariableIdentity.
                return PageLinks.FindUsages.Index.UniversalSubjectVariable(variable.VariableId
                        , variable.UsedByExpressionInVariableGroup, variable.UsedInLayout)
                    .Create();
            case VariableGroupCategory.Interval:
            case VariableGroupCategory.ProjectSubject:
                return PageLinks.FindUsages.Index.Variable(ProjectId.Value, variable.VariableIdentity
                        , variable.UsedByExpressionInVariableGroup, variable.UsedInLayout)
                    .Create();
            default:
                return "";
        }
    }

    protected override void OnDataBinding(EventArgs e)
    {
        base.OnDataBinding(e);
        // Setting DataSource before the child controls bind lets the list view bind to the group's
        // current Variables within the same DataBind call.
        ListView.DataSource = Entity.Variables;
    }

    public override void Save()
    {
        var variableGroup = Entity;
        foreach (ListViewDataItem listViewDataItem in ListView.Items)
        {
            // Rows whose key no longer matches a variable in the group are skipped.
            Identity variableId = ListView.GetDataKey<Identity>(listViewDataItem, 0);
            var displayOrder = (TextBox)listViewDataItem.FindControl("DisplayOrder");

            Variable variable = variableGroup.GetVariable(variableId);
            if (variable != null)
                variable.DisplayOrderNew = CymeVik.Common.Core.TypeConvert.ChangeType<double>(displayOrder.Text);
        }
        // Called once, after every row has set its DisplayOrderNew.
        variableGroup.ResetAllVariablesDisplayOrder();
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Only data rows have a data key, so other rows are ignored.
        if (e.Item.ItemType != ListViewItemType.DataItem)
            return;

        // Here the first key is read as int, while Save reads the same key as Identity.
        int variableId = ListView.GetDataKey<int>(e.Item, 0);
        if (e.CommandName == "CopyItem" && Copy != null)
            Copy(variableId, sender, e);
        else if (e.CommandName == "DeleteItem" && Delete != null)
            Delete(variableId, sender, e);

        // Raised after CopyItem or DeleteItem has raised its own event, and also for any other
        // command on a data row.
        if (ItemCommand != null)
            ItemCommand(sender, e);
    }

    protected void NewVariableButton_Click(object sender, EventArgs e)
    {
        if (NewItem != null)
            NewItem(this, new EventArgs());
    }
}
