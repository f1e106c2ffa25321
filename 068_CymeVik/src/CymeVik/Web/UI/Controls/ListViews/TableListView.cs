/*
 * A sorting, paging list view whose layout is a table template built around the HeaderTemplate
 * given as inner markup, set once the base child controls exist.
 */
using System.Web.UI;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class TableListView<T> : SortingListView<T>
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate HeaderTemplate { get; set; }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            LayoutTemplate = new TableListViewTemplate(HeaderTemplate);
        }
    }
}
