/*
 * Binds a table list view to Query items, so item templates declared in markup get a container
 * typed for that item.
 */
using CymeVik.Web.UI.Controls.ListViews;
using System.Web.UI;
using CymeVik.Business.QueryNS;

namespace CymeVik.Web.UI.App_Code
{
    public class QueryListView : TableListView<Query>
    {
        #region ListView properties

        /// <summary>
        /// The setter only forwards to the base; the attributes set the typed container and
        /// persistence.
        /// </summary>
        [TemplateContainer(typeof(ListViewDataItem<Query>))]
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
