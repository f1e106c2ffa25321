/*
 * Lists site rows with a checkbox on each row, raising SiteAdded or SiteRemoved with that row's
 * site id when a checkbox changes. On postbacks the list is rebound before rendering, and Save and
 * Validate do no work.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.Sites;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls;

public partial class Sites_Controls_Selector : ListUserControl<SiteDataSet.SiteTableRow>, IUpdateEntityUserControl
{
    #region Events

    public event EventHandler<EntityEventArgs> SiteAdded;
    public event EventHandler<EntityEventArgs> SiteRemoved;

    #endregion

    #region Overrides

    #region ListView

    #region GetListView()

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion

    #endregion

    #region OnPreRender()

    protected override void OnPreRender(EventArgs e)
    {
        // PreRender runs after postback event handlers, so rebinding here shows the rows as they
        // stand after those handlers.
        if (IsPostBack)
            ListView.DataBind();

        base.OnPreRender(e);
    }

    #endregion

    #endregion

    #region Page Life Cycle
    protected void IsSelected_OnCheckedChanged(object sender, EventArgs e)
    {
        var checkBox = (CheckBox)sender;
        // A disabled checkbox raises neither event.
        if (!checkBox.Enabled)
            return;

        // The checkbox's naming container is its list row, and the site id is that row's first
        // data key.
        var dataItem = (ListViewDataItem<SiteDataSet.SiteTableRow>)checkBox.NamingContainer;
        var siteId = ListView.GetDataKey<int>(dataItem, 0);

        // A checked box raises SiteAdded and an unchecked one raises SiteRemoved, and each is
        // skipped when it has no subscriber.
        if (checkBox.Checked && SiteAdded != null)
            SiteAdded(this, new EntityEventArgs(siteId));
        else if (!checkBox.Checked && SiteRemoved != null)
            SiteRemoved(this, new EntityEventArgs(siteId));
    }
    #endregion

    #region IUpdateEntityUserControl

    public void Save()
    {
        //do nothing
    }

    /// <summary>
    /// This method always reports valid, so this control never blocks a save.
    /// </summary>
    public bool Validate()
    {
        return true;
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
