/*
 * Shows a data set's output variables in a list view where rows are flagged as invalid, variables
 * can be deleted or copied, missing values can be toggled and display order can be edited. Before
 * each binding, DataBind, and on postback OnPreRender, record which codes occur more than once, so
 * that IsValid and its error message check the list being bound. The command and checkbox handlers
 * find a row's variable through the list view's first data key and change the Entity directly.
 * Save copies each row's display-order text into its variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

public partial class DataSets_Controls_VariableList : UpdateEntityUserControl<DataSet>
{
    #region Control properties

    public int? FilterId { get; set; }
    public bool IncludeOnlyEnrolledSubjects { get; set; }
    public int? OutputIntervalGroupId { get; set; }

    #endregion

    /// <summary>
    /// Compares codes ignoring case. Nothing shown clears it, so within one request it keeps every
    /// code added by earlier passes.
    /// </summary>
    private readonly HashSet<string> _duplicateCodesList = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public override void DataBind()
    {
        var dataSetOutputVariables = Entity.DataSetOutputVariableList;

        PopulateDuplicateCodesList(dataSetOutputVariables);

        ListView.DataSource = dataSetOutputVariables;

        base.DataBind();
    }

    protected bool IsForWorkspace
    {
        get { return Entity.WorkspaceId.HasValue; }
    }

    protected int ProjectIdOnDataSet
    {
        get { return Entity.ProjectId; }
    }

    protected override void OnPreRender(EventArgs e)
    {
        if (IsPostBack)
        {
            var dataSetOutputVariables = Entity.DataSetOutputVariableList;
            // Event handlers run before PreRender, so rebinding here shows the Entity after any
            // delete, copy or checkbox change made in this postback.
            PopulateDuplicateCodesList(dataSetOutputVariables);
            ListView.DataSource = dataSetOutputVariables;
            ListView.DataBind();
        }
        base.OnPreRender(e);

    }

    protected bool IsValid(DataSetOutputVariable variable)
    {
        // Both conditions must hold for a variable to be valid.
        return variable.IsExportable && !_duplicateCodesList.Contains(variable.Code);
    }

    protected string GetErrorMessageIfNotValid(DataSetOutputVariable variable)
    {
        if (IsValid(variable))
        {
            return "";
        }
        // Exportability is checked first, so a variable that is both non-exportable and duplicated
        // gets only the not-exportable message.
        if (!variable.IsExportable)
        {
            return ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "VariableNotExportable");
        }
        if (_duplicateCodesList.Contains(variable.Code))
        {
            return ResourceContext.ResourceProvider.GetErrorMessage(ResourceType.ErrorMessage, "DataExportNameCollision");
        }
        return "";
    }

    protected UrlCreator GetInfomationIconUrlCreator(DataSetOutputVariable variable)
    {
        // When no icon is shown, -1 stands in for the entity id, so a URL is still built for every
        // row.
        var entityId = ShowInfomationIcon(variable) ? variable.EntityId : -1;
        return PageLinks.Variables.Information.UrlCreator(entityId, ProjectIdOnDataSet);
    }

    protected string GetOpenDialogScript(string dialogVariable, string url)
    {
        // For example, dialogVariable "dlg" and url "/v" give "dlg.openDialog('/v');return
        // false;". The trailing return false stops the clicked element's default browser action.
        return string.Format("{0}.openDialog('{1}');return false;", dialogVariable, url);
    }

    /// <summary>
    /// The missing-values option applies to numeric-calculation-based variables, and to normal variables whose
    /// first input is a variable of a type that can hold missing values.
    /// </summary>
    protected bool EnableMissingValuesCheckbox(DataSetOutputVariable outputVariable)
    {
        // Short-circuiting means FirstDataSetInputVariable is read only for Normal variables.
        return outputVariable.OutputVariableType == OutputVariableType.NumericCalculationBased
               || (outputVariable.OutputVariableType == OutputVariableType.Normal && outputVariable.FirstDataSetInputVariable.EntityType == DataSetExportableEntityType.Variable &&
                   outputVariable.FirstDataSetInputVariable.VariableType.CanHaveMissingValues());
    }

    protected void IncludeMissingValuesCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        var cb = (CheckBox)sender;

        var id = ListView.GetDataKey<int>(cb, 0);
        Entity.SetIncludeMissingValuesOnVariable(id, cb.Checked);
    }

    protected bool IsCalculatedOrRecoded(DataSetOutputVariable variable)
    {
        return variable.OutputVariableType == OutputVariableType.Calculated || variable.OutputVariableType == OutputVariableType.Recoded || variable.OutputVariableType == OutputVariableType.CalculatedVariableWithPickList;
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteItem")
        {
            // Command names other than DeleteItem and CopyItem are ignored.
            int variableId = ListView.GetDataKey<int>(e.Item, 0);
            Entity.RemoveDataSetOutputVariable(variableId);
            // Rebinding makes the removed row disappear in this same response.
            ReDataBind();
        }
        else if (e.CommandName == "CopyItem")
        {
            var variableId = ListView.GetDataKey<int>(e.Item, 0);
            Entity.CopyVariable(variableId);
            // Rebinding makes the new copy appear in this same response.
            ReDataBind();
        }
    }

    protected bool ShowInfomationIcon(DataSetOutputVariable variable)
    {
        // Only normal and numeric-calculation-based variables have a first input whose information page can be
        // linked.
        if (variable.OutputVariableType != OutputVariableType.Normal
            && variable.OutputVariableType != OutputVariableType.NumericCalculationBased)
        {
            return false;
        }

        var entityType = variable.FirstDataSetInputVariable.EntityType;

        return (entityType == DataSetExportableEntityType.Variable || entityType == DataSetExportableEntityType.SystemVariable);
    }

    private void PopulateDuplicateCodesList(IEnumerable<DataSetOutputVariable> variables)
    {
        // A code goes into the duplicates only from its second occurrence. For example, with AGE,
        // age and BMI, the entry age collides with AGE and is added. Because the lookup also
        // ignores case, IsValid then rejects both AGE and age.
        var hashSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var v in variables)
        {
            if (hashSet.Contains(v.Code))
            {
                _duplicateCodesList.Add(v.Code);
            }
            else
            {
                hashSet.Add(v.Code);
            }
        }
    }

    #region Overrides of UpdateEntityUserControl<DataSet>

    /// <summary>
    /// Saves control's state.
    /// </summary>
    public override void Save()
    {
        DataSet entity = this.Entity;
        foreach (ListViewDataItem listViewDataItem in this.ListView.Items)
        {
            int dataKey = this.ListView.GetDataKey<int>(listViewDataItem, 0);
            // Each row is matched to its variable by the row's first data key, not by its position
            // in the list.
            DataSetOutputVariable dataSetOutputVariable = entity.GetDataSetOutputVariable(dataKey);
            TextBox textBox = (TextBox)listViewDataItem.FindControl("DisplayOrderText");
            // The typed text is stored as DisplayOrderNew and is converted to a double by
            // TypeConvert.
            dataSetOutputVariable.DisplayOrderNew = new double?(TypeConvert.ChangeType<double>(textBox.Text));
        }
        // This runs only after every row's new order value is set, so the reset sees all of them
        // together.
        entity.ResetAllVariablesDisplayOrder();
    }

    #endregion
}
