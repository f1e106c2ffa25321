/*
 * Lists the variables of the bound variable group and lets the user edit their display order.
 * Copy, delete, new-item and general item commands are raised as events for the host page to
 * handle. Data binding gives the group's variables to the list view. Save reads each row's
 * display-order text back into the matching variable, then asks the group to reset the order.
 * Find-usages links depend on the group's category.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;

public class Variables_Control_List : UpdateEntityUserControl<VariableGroup>
{
    public event ListUserControlCommandHandler Copy;
    public event ListUserControlCommandHandler Delete;
    public new event EventHandler<ListViewCommandEventArgs> ItemCommand;
    public new event EventHandler NewItem;

    protected NewButton NewVariableButton;
    protected VariableListView ListView;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrder;
    protected CymeVik.Web.UI.Controls.Buttons.ImageButton CopyButton;
    protected DeleteButton DeleteButton;

    /// <summary>
    /// True for exactly the three categories that GetPageLink builds a link for; keep the two in
    /// step, or a shown link may come out empty.
    /// </summary>
    protected bool ShowFindUsages
    {
        get
        {
            VariableGroupCategory category = Entity.Category;

            return category == VariableGroupCategory.Subject 
                || category == VariableGroupCategory.RootVariable
                || category == VariableGroupCategory.UniversalSubjectVariable  ;
        }
    }

    protected string GetPageLink(Variable variable)
    {
        VariableGroupCategory category = Entity.Category;

        // Universal subject variables are linked by variable id alone, while subject and root
        // variables need the project id and the variable identity; any other category yields an
        // empty string.
        if (category == VariableGroupCategory.UniversalSubjectVariable )
        {
            return PageLinks.FindUsages.Index.UniversalSubjectVariable(variable.VariableId).Create();
        }

        if (category == VariableGroupCategory.Subject 
            || category == VariableGroupCategory.RootVariable)
        {
            return PageLinks.FindUsages.Index.Variable(ProjectId.Value, variable.VariableIdentity).Create();
        }
        return "";
    }

    protected override void OnDataBinding(EventArgs e)
    {
        base.OnDataBinding(e);

        ListView.DataSource = Entity.Variables;
    }

    public override void Save()
    {
        VariableGroup variableGroup = Entity;

        Identity variableId;
        TextBox displayOrderText;
        Variable variable;

        foreach (ListViewDataItem item in ListView.Items)
        {
            variableId = ListView.GetDataKey<Identity>(item, 0);
            displayOrderText = (TextBox) item.FindControl("DisplayOrder");

            // Rows whose key no longer matches a variable in the group are skipped.
            variable = variableGroup.GetVariable(variableId);
            if (variable != null)
            {
                variable.DisplayOrderNew = TypeConvert.ChangeType<double>(displayOrderText.Text);
            }
        }
        // Called once, after every row has set its DisplayOrderNew, so the group resets the order
        // from the complete set of new values.
        variableGroup.ResetAllVariablesDisplayOrder();
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Only data rows have an entry in the list's data keys, so header and other rows are
        // ignored.
        if (e.Item.ItemType != ListViewItemType.DataItem) { return; }

        int id = ListView.GetDataKey<int>(e.Item, 0);

        if (e.CommandName == "CopyItem" && Copy != null)
        {
            Copy(id, sender, e);
        }
        else if (e.CommandName == "DeleteItem" && Delete != null)
        {
            Delete(id, sender, e);
        }

        // Raised for every data-row command, copy and delete included, after the specific event
        // has fired.
        if (ItemCommand != null)
        {
            ItemCommand(sender, e);
        }
    }

    protected void NewVariableButton_Click(object sender, EventArgs e)
    {
        if (NewItem != null)
        {
            NewItem(this, new EventArgs());
        }
    }
}
