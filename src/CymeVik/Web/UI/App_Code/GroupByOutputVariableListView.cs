/*
 * Table list view over GroupByOutputVariable items that sets the largest possible page size and
 * types its item template.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.App_Code
{
    public class GroupByOutputVariableListView : TableListView<GroupByOutputVariable>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<GroupByOutputVariable>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
        public GroupByOutputVariableListView() : base()
        {

            // This is assigned after base() runs, so int.MaxValue replaces whatever page size the
            // base constructor left.
            this.PageSize = int.MaxValue;
        }
    }
}
