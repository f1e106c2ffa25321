/*
 * Keeps a checkbox list of export columns whose checked ids survive postbacks in ViewState. On
 * each postback, Page_Load merges the checkbox states into SelectedOutputVariables. DataBind
 * records that list before rebinding, and ShouldSelectVariable answers from the record so that
 * rebound rows can be checked again.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.DataSets.Export;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Pages.Admin.UI.Menu;

public partial class DescriptiveStatistics_Controls_VariableSelector : ListUserControl<ExportColumnDefinition>
{
    private IList<int> _originalSelectedVariables;

    public bool ShouldSelectVariable(int outputVariableId)
    {
        // Nothing is preselected on first load; on a postback DataBind must run first, because
        // until then the recorded list is null.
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
            if (ViewState["SelectedOutputVariables"] == null)
            {
                // Created on first read so that callers always get a list, which is empty before
                // any selection.
                ViewState["SelectedOutputVariables"] = new List<int>();
            }
            return (IList<int>)ViewState["SelectedOutputVariables"];
        }
    }
    
    /// <summary>
    /// Loads the page.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            UpdateSelectedVariables();
        }
    }

    public void UpdateSelectedVariables()
    {
        var selectedOutputVariables = SelectedOutputVariables;

        // Only rows currently in the list view are updated, so ids of variables not shown stay as
        // they were, and the Contains checks keep each id in the list once.
        foreach (var item in ListView.Items)
        {
            var checkBox = (System.Web.UI.WebControls.CheckBox)item.FindControl("IsSelected");
            var valueKey = ListView.GetDataKey<int>(item, 0);

            if (checkBox.Checked)
            {
                if (!selectedOutputVariables.Contains(valueKey))selectedOutputVariables.Add(valueKey);
            }
            else if (!checkBox.Checked)
            {
                if (selectedOutputVariables.Contains(valueKey)) selectedOutputVariables.Remove(valueKey);
            }
        }
    }
}
