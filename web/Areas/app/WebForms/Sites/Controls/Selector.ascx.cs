/*
 * Site list user control that reports each checkbox toggle in its list view as a SiteAdded or
 * SiteRemoved event carrying the row's site id. Save does nothing and Validate always returns
 * true, so callers of the update interface always see it as valid.
 */
using System;
using System.Web.UI.WebControls;

using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public class Sites_Controls_Selector : ListUserControl<SiteDataSet.SiteTableRow>, IUpdateEntityUserControl
{
    protected SiteListViewOld ListView;
    protected CheckBox IsSelected;

    #region Events

    public event EventHandler<EntityEventArgs> SiteAdded;

    public event EventHandler<EntityEventArgs> SiteRemoved;

    #endregion

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    public void Save()
    {
    }

    public bool Validate()
    {
        return true;
    }

    protected override void OnPreRender(EventArgs e)
    {
        // On postback the list view is rebound before the base pre-render runs.
        if (IsPostBack)
        {
            ListView.DataBind();
        }

        base.OnPreRender(e);
    }

    #region Event handlers

    protected void IsSelected_OnCheckedChanged(object sender, EventArgs e)
    {
        var checkBox = (CheckBox)sender;
        if (!checkBox.Enabled)
        {
            return;
        }

        // The checkbox's naming container is the list view row, and data key 0 of that row is read
        // as the int site id.
        var listViewItem = (ListViewDataItem<SiteDataSet.SiteTableRow>)checkBox.NamingContainer;
        int siteId = ListView.GetDataKey<int>(listViewItem, 0);

        // Each event fires only if it has subscribers.
        if (checkBox.Checked && SiteAdded != null)
        {
            SiteAdded(this, new EntityEventArgs(siteId));
        }
        else if (!checkBox.Checked && SiteRemoved != null)
        {
            SiteRemoved(this, new EntityEventArgs(siteId));
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #endregion
}
