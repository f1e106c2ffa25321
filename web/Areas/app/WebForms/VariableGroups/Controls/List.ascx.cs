/*
 * Lists variable groups on top of the shared list user control, with refresh and delete tied to
 * the group manager. Refresh clears the cached list and rebinds. Delete removes every revision of
 * the chosen group, then clears the sender's cache and rebinds it so the row disappears. The
 * delete handler is attached in OnInit after the base initialisation has run.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Data.Xsd;


using LinkItem = CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow;
using CymeVik.Web.UI.Controls.ListViews;

public partial class VariableGroups_Controls_List : ListUserControl<LinkItem>
{
    protected IconButton QuickEditButton;
    protected IconButton ShowImportVariableGroupsButton;
    protected RefreshButton RefreshButton;
    protected CymeVik.Web.UI.App_Code.VariableGroupListView ListView;

    public string EntityType { get; set; }
    public VariableGroupCategory VariableGroupCategory { get; set; }


    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    /// <summary>
    ///     Re-orders and sets the display order for all variable groups.
    /// </summary>
    public static void ResetAllVariableGroupsDisplayOrder(List<LinkItem> variableGroupList)
    {
        VariableUtils.ResetAllVariableGroupsDisplayOrder(variableGroupList);
    }

    protected override void OnInit(EventArgs e)
    {
        
        base.OnInit(e);

        Delete += VariableGroups_Controls_List_Delete;
    }

    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        // The cache is cleared first so the rebind reloads the groups instead of reusing cached
        // rows.
        ClearCache();
        ReDataBind();
    }

    private void VariableGroups_Controls_List_Delete(int entityId, object sender, EventArgs e)
    {
        // Works on the control that raised the event, not on this one, and the sender must be a
        // ListUserControl of the same row type.
        ListUserControl<LinkItem> listUserControl = (ListUserControl<LinkItem>)sender;
        ListViewDecorator listView = listUserControl.GetListView();

        int variableGroupId = entityId;
        // All revisions go, not only the one shown, and the entity id is used directly as the
        // group id.
        VariableGroupManager.DeleteAllRevisions(UserId, variableGroupId);

        listUserControl.ClearCache();

        IList<LinkItem> list = listUserControl.List;
        listUserControl.ReDataBind();
    }
}
