/*
 * A checkbox list of export columns that keeps the checked output variable ids in view state
 * across postbacks. On each postback Page_Load merges the rows' checkbox states into
 * SelectedOutputVariables. DataBind then takes a snapshot so that ShouldSelectVariable can
 * re-check the same rows after rebinding. On the first load nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using System.Linq;

public class DescriptiveStatistics_Controls_VariableSelector : ListUserControl<ExportColumnDefinition>
{
    /// <summary>
    /// Assigned only in DataBind on a postback, which is also the only case in which
    /// ShouldSelectVariable reads it.
    /// </summary>
    private IList<int> _originalSelectedVariables;

    protected ExportColumnDefinitionListView ListView;
    protected CheckBox IsSelected;

    public bool ShouldSelectVariable(int outputVariableId)
    {
        if (!IsPostBack)
        {
            return false;
        }

        return _originalSelectedVariables.Contains(outputVariableId);
    }

    public override void DataBind()
    {
        if (IsPostBack)
        {
            _originalSelectedVariables = SelectedOutputVariables;
        }
        base.DataBind();
    }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    public IList<int> SelectedOutputVariables
    {
        get
        {
            // An empty list is created and stored on first read, so the getter never returns null.
            if (ViewState["SelectedOutputVariables"] == null)
            {
                ViewState["SelectedOutputVariables"] = new List<int>();
            }
            return (IList<int>)ViewState["SelectedOutputVariables"];
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            UpdateSelectedVariables();
        }
    }

    public void UpdateSelectedVariables()
    {
        IList<int> variables = SelectedOutputVariables;

        // Only rows in the list's current items are compared. For example, stored {3, 5} with row
        // 5 unchecked and row 7 checked becomes {3, 7}; an id not shown, like 3, is kept.
        foreach (ListViewDataItem row in ListView.Items)
        {
            CheckBox checkBox = (CheckBox)row.FindControl("IsSelected");
            int outputVariableId = ListView.GetDataKey<int>(row, 0);

            // The Contains checks stop an id from being added twice.
            if (checkBox.Checked && !variables.Contains(outputVariableId))
            {
                variables.Add(outputVariableId);
            }
            else if (!checkBox.Checked && variables.Contains(outputVariableId))
            {
                variables.Remove(outputVariableId);
            }
        }
    }
}
