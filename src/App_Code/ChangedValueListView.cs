/*
 * Table list view of ChangedValue items; the attributes make the template an inner markup element
 * whose Container is a ListViewDataItem of ChangedValue.
 */
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Web.UI.App_Code.ChangedValue>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Web.UI.App_Code.ChangedValue>;

namespace App_Code
{
    public class ChangedValueListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
