/*
 * List control for batch log entries that gives its ListUserControl base the BatchLogListView
 * field as the list view to use.
 */
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.Batch;

namespace CymeVik.Web.App.SystemConfiguration.Controls
{
    public class BatchLog : ListUserControl<Business.Batch.BatchLog>
    {
        protected BatchLogListView ListView;

        public override ListViewDecorator GetListView()
        {
            return ListView;
        }
    }
}
