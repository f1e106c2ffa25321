/*
 * Binds a table list view to QueryHistory entries, so item templates declared in markup get a
 * container typed for that entry.
 */
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.QueryNS;
using System.Web.UI;


namespace CymeVik.Web.UI.App_Code
{
    public class QueryHistoryListView : TableListView<QueryHistory>
    {
        #region ListView properties

        /// <summary>
        /// The setter only forwards to the base; the attributes set the typed container and
        /// persistence.
        /// </summary>
        [TemplateContainer(typeof(ListViewDataItem<QueryHistory>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }

        #endregion
    }
}
