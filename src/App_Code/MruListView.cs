/*
 * Paging list view whose items are plain strings; the inner ItemTemplate's Container is typed as
 * ListViewDataItem of string.
 */
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;

using PagingListView = CymeVik.Web.UI.Controls.ListViews.PagingListView<string>;

using PagingListViewDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<string>;

namespace App_Code
{
    public class MruListView
    : PagingListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(PagingListViewDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
