/*
 * Lists NotificationLogResult items by handing the shared list base class this control's ListView
 * decorator.
 */
using CymeVik.Business.Subjects;
using CymeVik.Web.UI.Core;

public partial class SubjectNotifications_Controls_List : ListUserControl<NotificationLogResult>
{
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }
}
