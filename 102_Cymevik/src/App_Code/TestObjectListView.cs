/*
 * Binds the table list view to TestObject items; ItemTemplate is overridden only to declare a
 * TestObject data item as its template container.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.ListViews;

namespace App_Code
{
	public class TestObjectListView : TableListView<TestData.TestObject>
	{
		[TemplateContainer(typeof(ListViewDataItem<TestData.TestObject>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
