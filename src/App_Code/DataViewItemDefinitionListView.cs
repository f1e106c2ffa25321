/*
 * Table list view of DataViewItemDefinition items, with an inner ItemTemplate whose Container is a
 * ListViewDataItem of DataViewItemDefinition, and a page size raised in the constructor.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Customers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Workspaces.DataViewItemDefinition>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Workspaces.DataViewItemDefinition>;

namespace App_Code
{
    public class DataViewItemDefinitionListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }

        public DataViewItemDefinitionListView()
        {
            // Every new instance starts with PageSize at Int32.MaxValue, the largest int, in place
            // of the base default.
            this.PageSize = Int32.MaxValue;
        }
    }
}
