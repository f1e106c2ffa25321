/*
 * Hands the notification log result list view to the generic list base class through GetListView.
 */
using CymeVik.Business.Batch;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public class SubjectNotifications_Controls_List : ListUserControl<NotificationLogResult>
{
    protected NotificationLogResultListView ListView;

    public override ListViewDecorator GetListView()
    {
        return this.ListView;
    }
}
