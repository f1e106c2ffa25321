/*
 * Lists variable group rows and lets the user delete, refresh and search them. OnInit hooks the
 * Delete event of the base list control to a handler. That handler deletes every revision of the
 * chosen group, then clears the cache and rebinds so the list reloads. Refresh does the same clear
 * and rebind without deleting, and Submit filters the rows by search text.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Caches;
using CymeVik.Business.ImportExport;
using CymeVik.Business.Managers;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class VariableGroups_Controls_List : ListUserControl<VariableGroupLinkDataSet.VariableGroupRow>
{
    #region Variables

    public string EntityType { get; set; }
    public VariableGroupCategory VariableGroupCategory { get; set; }

    #endregion

    #region Methods

    public static void ResetAllVariableGroupsDisplayOrder(List<VariableGroupLinkDataSet.VariableGroupRow> variableGroupList)
    {
        VariableUtils.ResetAllVariableGroupsDisplayOrder(variableGroupList);
    }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion

    #region Events

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        // The handler is attached after base.OnInit, so it runs whenever the base control raises
        // Delete for a row.
        Delete += new CymeVik.Web.UI.Core.ListUserControlCommandHandler(VariableGroups_Controls_List_Delete);
    }

    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        ClearCache();
        ReDataBind();
    }

    private void VariableGroups_Controls_List_Delete(int entityId, object sender, EventArgs e)
    {
        // The handler expects the sender to be the list control itself; it clears that control's
        // cache and rebinds it.
        var variableGroupList = (CymeVik.Web.UI.Core.ListUserControl<VariableGroupLinkDataSet.VariableGroupRow>)sender;
        var list = variableGroupList.GetListView();

        #region Delete VariableGroup

        var variableGroupId = entityId;
        CymeVik.Business.Variables.VariableGroupManager.DeleteAllRevisions(UserId, variableGroupId);
        // Clearing first makes ReDataBind load fresh rows, so the deleted group no longer appears.
        variableGroupList.ClearCache();
        var variableGroups = variableGroupList.List;
        variableGroupList.ReDataBind();

        #endregion
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // A null description is passed as an empty string, so a group with no description can
        // still match on its name.
        PerformSearch(SearchText.Text, vg => TextSearcher.IsMatch(vg.VariableGroupName, vg.IsDescriptionNull() ? "" : vg.Description));
    }

    #endregion
}
