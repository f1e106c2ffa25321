/*
 * Lists variable groups with flags for this interval and applies checkbox changes directly to
 * Entity. GetListDataSource takes the cached group table and marks each row from the interval's
 * own row for that group. DataBind hands that list to ListView. The two checkbox handlers add or
 * delete groups or set the data-entry permission as events fire, so Save has nothing left to do.
 * CanUnselect decides whether a used group may be removed.
 */
#pragma warning disable 1591

/// <summary>
/// Intervals_Controls_VariableGroupSelector
/// </summary>
public class Intervals_Controls_VariableGroupSelector : global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.IntervalsNS.Interval> {

    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected global::App_Code.VariableGroupListView ListView;

    /// <summary>
    /// Profile property.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    public override void DataBind() {
        // The source must be set before base.DataBind so the list view binds the freshly flagged
        // rows.
        ListView.DataSource = GetListDataSource();
        base.DataBind();
    }

    public override void Save() {
    }

    protected void AllowSubjectsToEnter_OnCheckedChanged(object sender, global::System.EventArgs e) {
        global::System.Web.UI.WebControls.CheckBox checkBox = (global::System.Web.UI.WebControls.CheckBox)sender;
        // Events from disabled checkboxes are ignored, so a row the user cannot change never
        // alters Entity.
        if (!checkBox.Enabled) {
            return;
        }
        // The data key is resolved from the sender here, while
        // IncludeVariableGroup_OnCheckedChanged resolves it from the naming container.
        int variableGroupId = ListView.GetDataKey<int>(sender, 0);
        base.Entity.SetAllowSubjectsToEnterData(variableGroupId, checkBox.Checked);
    }

    protected global::System.Collections.Generic.List<global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow> GetListDataSource() {
        // The group table is fetched through DataCache with
        // GetLatestPublishedIntervalVariableGroups as its loader.
        global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupDataTable variableGroups = base.DataCache.GetCachedObject<int, int, global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupDataTable>(global::CymeVik.Web.UI.DataLoaders.VariableGroupsDataLoaders.GetLatestPublishedIntervalVariableGroups);
        global::CymeVik.Business.IntervalsNS.Interval interval = base.Entity;
        global::System.Collections.Generic.List<global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow> rows = new global::System.Collections.Generic.List<global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow>(variableGroups.Count);
        foreach (global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow row in variableGroups) {
            global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow intervalRow = interval.GetVariableGroupRow(row.VariableGroupId);
            // For a group the interval does not have, all three flags are false. For a group it
            // has, the permission and data flags are copied from the interval's row.
            row.IsUsed = intervalRow != null;
            row.AllowSubjectsToEnterData = intervalRow != null && intervalRow.AllowSubjectsToEnterData;
            row.HasData = intervalRow != null && intervalRow.HasData;
            rows.Add(row);
        }
        return rows;
    }

    protected void IncludeVariableGroup_OnCheckedChanged(object sender, global::System.EventArgs e) {
        global::System.Web.UI.WebControls.CheckBox checkBox = (global::System.Web.UI.WebControls.CheckBox)sender;
        if (!checkBox.Enabled) {
            return;
        }
        // The checkbox's naming container is the list item, which carries the data key for the
        // row.
        global::CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow> item = (global::CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow>)checkBox.NamingContainer;
        int variableGroupId = ListView.GetDataKey<int>(item, 0);
        // The two checks together act as an if/else: a checked box adds the group and an unchecked
        // box deletes it.
        if (checkBox.Checked) {
            base.Entity.AddVariableGroup(variableGroupId);
        }
        if (!checkBox.Checked) {
            base.Entity.DeleteVariableGroup(variableGroupId);
        }
    }

    protected bool CanUnselect(global::CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow variableGroupRow) {
        // An unused group can always be toggled. A used group with data can never be unselected.
        // Otherwise, unselecting depends on whether the group is referenced by the interval or
        // screening expression.
        if (!variableGroupRow.IsUsed) {
            return true;
        }
        if (variableGroupRow.HasData) {
            return false;
        }
        return !base.Entity.IsVariableGroupUsedInIntervalOrScreeningExpression(variableGroupRow.VariableGroupId);
    }
}

#pragma warning restore 1591
