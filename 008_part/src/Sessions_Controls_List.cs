/*
 * Shows session state details in a list: Activate binds the inherited List to ListView,
 * GetListView returns that same view to the base class, and GetSessionTimeLeft formats each row's
 * remaining time.
 */
using System;

public class Sessions_Controls_List : global::CymeVik.Web.UI.Core.ListUserControl<CymeVik.Web.UI.Core.SessionManagement.SessionStateDetails> {
    
    protected global::App_Code.SessionListView ListView;
    
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    public override void Activate() {
        base.Activate();
        this.ListView.DataSource = this.List;
        this.ListView.DataBind();
    }
    
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView() {
        return ListView;
    }
    
    protected string GetSessionTimeLeft(CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Web.UI.Core.SessionManagement.SessionStateDetails> Container) {
        // Measured from the local clock to the item's LogoutTime.
        TimeSpan time = Container.Item.LogoutTime.Subtract(DateTime.Now);
        // Shows minutes and two-digit seconds, so 2 min 7 s gives "2:07"; whole hours are dropped
        // because Minutes excludes them.
        return String.Format("{0}:{1:00}", time.Minutes, time.Seconds);
    }
}
