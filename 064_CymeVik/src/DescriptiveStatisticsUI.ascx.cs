/*
 * Keeps a list of checked output variable ids for a list view of export column definitions,
 * storing it in view state so it survives postbacks. On each postback, Page_Load merges the row
 * checkboxes into that list. DataBind then keeps a reference to the list before rebinding, so
 * ShouldSelectVariable can tell the recreated rows which boxes to check.
 */
using System;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Statistics;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Statistics;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;

public partial class DescriptiveStatistics_Controls_VariableSelector : ListUserControl<ExportColumnDefinition>
{
    #region Event Handlers

    #region Page Load

    /// <summary>
    /// On the first request no rows have been rendered yet, so there are no checkboxes to read; the
    /// list is synced only on postback.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            UpdateSelectedVariables();
        }
    }

    #endregion

    #endregion

    #region Private Methods

	private System.Collections.Generic.IList<int> _originalSelectedVariables;

    public bool ShouldSelectVariable(int outputVariableId)
    {
        if (!IsPostBack)
        {
            return false; // Elements were not created before the post back operation
        }

        // This relies on DataBind having run earlier in this postback, since that is the only
        // place _originalSelectedVariables is assigned.
        return _originalSelectedVariables.Contains(outputVariableId);
    }

    public override void DataBind()
    {
        if (IsPostBack)
        {
            // We must store the selected variables here because unchecking a checkbox will trigger
            // a data bind. 

            _originalSelectedVariables = SelectedOutputVariables;
        }

        base.DataBind();
    }

    #endregion


    #region IComboBox Members

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return this.ListView;
    }

    #endregion

    public System.Collections.Generic.IList<int> SelectedOutputVariables
    {
        get
        {
            // The list is created on first access, so the getter never returns null and callers
            // can add to it directly.
            if (ViewState["SelectedOutputVariables"] == null)
            {
                ViewState["SelectedOutputVariables"] = new System.Collections.Generic.List<int>();
            }

            return (System.Collections.Generic.IList<int>)ViewState["SelectedOutputVariables"];
        }
    }

    public void UpdateSelectedVariables()
    {
        var selectedOutputVariables = SelectedOutputVariables;

        // Checked ids not yet in the list are added and unchecked ids are removed, so no id is
        // added twice; ids of rows not currently shown are kept. Example: the list {3} with row 3
        // unchecked and row 5 checked becomes {5}.
        foreach (ListViewDataItem dataItem in ListView.Items)
        {
            var isSelectCheckBox = (CheckBox)dataItem.FindControl("IsSelected");
            // The row's first data key is taken as its output variable id.
            var currentOutputVariableId = ListView.GetDataKey<int>(dataItem, 0);

            if (isSelectCheckBox.Checked && !selectedOutputVariables.Contains(currentOutputVariableId))
            {
                selectedOutputVariables.Add(currentOutputVariableId);
            }
            else if (
                !isSelectCheckBox.Checked && selectedOutputVariables.Contains(currentOutputVariableId))
            {
                selectedOutputVariables.Remove(currentOutputVariableId);
            }
        }
    }
}
