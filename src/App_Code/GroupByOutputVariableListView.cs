/*
 * Table list view of GroupByOutputVariable items with an inner ItemTemplate whose Container is a
 * ListViewDataItem of that type, and a page size raised in the constructor.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Workspaces.GroupByOutputVariable>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Workspaces.GroupByOutputVariable>;

namespace App_Code
{
    public class GroupByOutputVariableListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }

        public GroupByOutputVariableListView()
        {
            // Each new instance starts with PageSize at Int32.MaxValue, the largest int, in place
            // of the base default.
            this.PageSize = Int32.MaxValue;
        }
    }
}
