/*
 * Lists Customer items in a table; the ItemTemplate override gives markup templates a typed
 * ListViewDataItem<Customer> container.
 */
using System.Web.UI;
using CymeVik.Business.Customers;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class CustomerListView : TableListView<Customer>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<Customer>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
