/*
 * Binds a table list view to QueryForDisplay items, so item templates declared in markup get a
 * container typed for that item.
 */
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.QueryNS;
using CymeVik.Business.Queries;

namespace CymeVik.Web.UI.App_Code
{
    public class QueryForDisplayListView : TableListView<QueryForDisplay>
    {
        #region ListView properties

        /// <summary>
        /// The setter only forwards to the base; the attributes supply the typed container and
        /// inner-property persistence.
        /// </summary>
        [TemplateContainer(typeof(ListViewDataItem<QueryForDisplay>))]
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
