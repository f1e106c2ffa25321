/*
 * Supplies the base list control with the batch log list view through GetListView.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CymeVik.Business.Batch;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.App.SystemConfiguration.Controls
{
    public partial class BatchLog : ListUserControl<CymeVik.Business.Batch.BatchLog>
    {
        protected BatchLogListView ListView;

        public override ListViewDecorator GetListView()
        {
            return ListView;
        }
    }
}
