/*
 * Lays the items out in a table by giving the sorting list a TableListViewTemplate. That template
 * puts HeaderTemplate inside the table's thead and adds the item placeholder after it.
 */
using System.Web.UI;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class TableListView <T> : SortingListView <T>
    {
        #region Properties

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate HeaderTemplate { get; set; }

        
        #endregion

        #region Overrides

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // HeaderTemplate is captured here, so it must be set before child controls are
            // created.
            LayoutTemplate = new TableListViewTemplate(HeaderTemplate);
        }
        
        #endregion
    }
}
