/*
 * Shows the data set's output variables in a list view and applies per-row edits to the DataSet
 * entity: display order, include-missing-values, delete and copy. Event handlers change the entity
 * during postback, and OnPreRender then rebinds the list from Entity.DataSetOutputVariableList so
 * the page shows those changes. Helper methods decide for each variable whether the information
 * icon and the missing-values checkbox apply, and build the script that opens a dialog.
 * IncludeMissingValueChangedEventArgs carries a variable id and the new include flag.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

/// <summary>
/// The event data cannot change after construction, since both setters are private.
/// </summary>
public class IncludeMissingValueChangedEventArgs : EventArgs
{
    public bool IncludeMissingValues { get; private set; }

    public int OutputVariableId { get; private set; }

    public IncludeMissingValueChangedEventArgs(int outputVariableId, bool includeMissingValues)
    {
        OutputVariableId = outputVariableId;
        IncludeMissingValues = includeMissingValues;
    }
}

public partial class DataSets_Controls_VariableList : EntityUserControl<DataSet>
{
    #region Properties

    public int? FilterId { get; set; }

    public bool IncludeOnlyEnrolledSubjects { get; set; }

    public int? OutputIntervalGroupId { get; set; }

    #endregion

    #region Override Methods

    #region DataBinding

    public override void DataBind()
    {
        ListView.DataSource = Entity.DataSetOutputVariableList;

        base.DataBind();
    }

    #endregion

    #endregion

    #region Helper Methods

    protected bool IsForWorkspace
    {
        get
        {
            return Entity.WorkspaceId.HasValue;
        }
    }

    #endregion

    #region Event handling

    protected override void OnPreRender(EventArgs e)
    {
        if (IsPostBack)
        {
            // Control events run before PreRender, so rebinding here picks up the changes the
            // handlers made to the entity.
            ListView.DataSource = Entity.DataSetOutputVariableList;
            ListView.DataBind();
        }

        base.OnPreRender(e);
    }

    protected void DisplayOrderText_TextChanged(object sender, EventArgs e)
    {
        var textBox = (TextBox)sender;
        // The row's data key 0, found from the text box, is the output variable id.
        int id = ListView.GetDataKey<int>(textBox, 0);
        DataSet dataSet = Entity;
        DataSetOutputVariable var = dataSet.GetDataSetOutputVariable(id);
        // The text is parsed as a decimal, so values such as 2.5 are accepted.
        // ResetAllVariablesDisplayOrder is then called on the whole data set.
        var.DisplayOrderNew = textBox.Text.ChangeType<decimal>();
        dataSet.ResetAllVariablesDisplayOrder();
    }

    protected UrlCreator GetInfomationIconUrlCreator(DataSetOutputVariable variable)
    {
        // A variable without an information icon gets -1 as the id passed to the URL creator.
        int variableId = (ShowInfomationIcon(variable) ? variable.EntityId : -1);

        return PageLinks.Variables.Information.UrlCreator(variableId);
    }

    /// <summary>
    /// Returns the javascript function that will open the specified dialog with a dialog url
    /// </summary>
    /// <param name="dialogVariable">name of the variable that stored the modal dialog (both this class and the url need to use the same variables)</param>
    /// <param name="url">Local path for where to obtain the dialog</param>
    protected string GetOpenDialogScript(string dialogVariable, string url)
    {
        // Example: "dlg" and "/x.aspx" give dlg.openDialog('/x.aspx');return false; the trailing
        // return false stops the click's default action.
        return string.Format("{0}.openDialog('{1}');return false;", dialogVariable, url);
    }

    protected bool EnableMissingValuesCheckbox(DataSetOutputVariable outputVariable)
    {
        // True for IG_VALUES variables. Also true for DIRECT_ENTITY variables whose first input is
        // an event attribute of a type that can have missing values.
        return outputVariable.OutputVariableType == OutputVariableType.IG_VALUES
            || (outputVariable.OutputVariableType == OutputVariableType.DIRECT_ENTITY
                && outputVariable.FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.EVENT_ATTR
                && outputVariable.FirstDataSetInputVariable.VariableType.CanHaveMissingValues());
    }

    protected void IncludeMissingValuesCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        var checkBox = (CheckBox)sender;
        int variableId = ListView.GetDataKey<int>(checkBox, 0);

        Entity.SetIncludeMissingValuesOnVariable(variableId, checkBox.Checked);
    }

    protected bool IsCalculatedOrRecoded(DataSetOutputVariable variable)
    {
        return (variable.OutputVariableType == OutputVariableType.CALCULATED) ||
                (variable.OutputVariableType == OutputVariableType.RECODED) ||
                (variable.OutputVariableType == OutputVariableType.COMBINED);

    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteItem")
        {
            // Both commands rebind at once so the list matches the entity after the row is removed
            // or copied.
            int id = ListView.GetDataKey<int>(e.Item, 0);
            Entity.RemoveDataSetOutputVariable(id);
            ReDataBind();
        }
        else if (e.CommandName == "CopyItem")
        {
            int id = ListView.GetDataKey<int>(e.Item, 0);
            Entity.CopyVariable(id);
            ReDataBind();
        }
    }

    protected bool ShowInfomationIcon(DataSetOutputVariable variable)
    {
        // Only DIRECT_ENTITY and IG_VALUES variables can show the icon, and only when their first
        // input is an EVENT_ATTR or SE_ATTR entity.
        if (variable.OutputVariableType != OutputVariableType.DIRECT_ENTITY
            && variable.OutputVariableType != OutputVariableType.IG_VALUES)
        {
            return false;
        }

        DataSetExportableEntityType type = variable.FirstDataSetInputVariable.EntityType;
        return type == DataSetExportableEntityType.EVENT_ATTR || type == DataSetExportableEntityType.SE_ATTR;
    }

    #endregion
}
