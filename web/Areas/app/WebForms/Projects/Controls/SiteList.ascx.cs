/*
 * Lists sites for a project with a selection checkbox and a max enrollment box per row, and turns
 * edits into SiteAdded, SiteRemoved and SiteUpdated events. Nothing is stored here; Save is empty
 * and Validate always passes, so whoever handles the events does the saving.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Constants;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Validators;

public class Projects_Controls_SiteList : ListUserControl<SiteDataSet.SiteTableRow>, IUpdateEntityUserControl {
    #region Fields

    protected SiteListViewOld ListView;
    protected CheckBox IsSelected;
    protected TextBox MaxEnrollment;

    #endregion

    #region Properties

    public bool ReadOnly { get; set; }

    #endregion

    #region Events

    public event EventHandler<SiteListEventArgs> SiteUpdated;
    public event EventHandler<EntityEventArgs> SiteAdded;
    public event EventHandler<EntityEventArgs> SiteRemoved;

    #endregion
    
    /// <summary>
    /// On postbacks only the list view is rebound, not the site data itself.
    /// </summary>
    protected override void OnPreRender(EventArgs e) {
        if ( IsPostBack ) {
            // just need to re-bind the list, not the sites to get the IsSelected flag
            ListView.DataBind();
        }

        base.OnPreRender( e ); 
    }

    public override ListViewDecorator GetListView() {
        return ListView;
    }

    protected void IsSelected_OnCheckedChanged(object sender, EventArgs e) {
        var cb = (CheckBox) sender;

        // Change events from disabled checkboxes are ignored.
        if ( !cb.Enabled )
            return;

        var item = ((ListViewDataItem<SiteDataSet.SiteTableRow>) cb.NamingContainer);
        // The site id is the first data key of the row that owns the checkbox.
        int getSiteId = ListView.GetDataKey<int>(item, 0);

        // Each event is raised only when a handler is attached. Only a removal rebinds the list.
        if ( cb.Checked && SiteAdded != null )
            SiteAdded( this, new EntityEventArgs( getSiteId ) );
        else if ( !cb.Checked && SiteRemoved != null ) {
            SiteRemoved( this, new EntityEventArgs( getSiteId ) );
            base.ReDataBind();
        }
    }
    
    protected void MaxEnrollment_TextChanged(object sender, EventArgs e) {
        var tb = (TextBox) sender;
        // The site id comes from the text box's ItemData, and the text is converted to a nullable
        // int before being passed with Field.MaxEnrollment.
        int siteId = tb.ItemData.ChangeType<int>();
        int? maxEnrollment = tb.Text.ChangeType<int?>();

        SiteUpdated(this, new SiteListEventArgs(siteId, SiteListEventArgs.Field.MaxEnrollment, maxEnrollment));
    }

    /// <summary>
    /// A site that is in use cannot be unselected.
    /// </summary>
    protected bool CanUnselectSite(SiteDataSet.SiteTableRow item) {
        return !item.IsInUse;
    }

    #region IUpdateEntityUserControl Members

    /// <summary>
    /// Empty because each site change is handled when its event fires.
    /// </summary>
    public void Save() {
        // site list is saved on individual save events
    }

    /// <summary>
    /// Always true, since this control has no fields of its own to validate.
    /// </summary>
    public bool Validate() {
        return true;
    }

    #endregion
}
