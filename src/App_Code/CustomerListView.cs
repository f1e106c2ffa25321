/*
 * Table list view of CustomerValue items; overriding ItemTemplate only to add attributes types the
 * template's Container as ListViewDataItem of CustomerValue.
 */
using System.Web.UI;
using CymeVik.Business.Customers;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Customers.CustomerValue>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Customers.CustomerValue>;

namespace App_Code
{
    public class CustomerListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
