/*
 * Binds a table list view to SessionStateDetails rows, so item templates declared in markup get a
 * container typed for that row.
 */
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.SessionManagement;

namespace CymeVik.Web.UI.App_Code
{
    public class SessionListView : TableListView<SessionStateDetails>
    {
        #region ListView properties

        /// <summary>
        /// The setter only hands the template to the base; the attributes give it a typed data item
        /// container and inner-property persistence.
        /// </summary>
        [TemplateContainer(typeof(ListViewDataItem<SessionStateDetails>))]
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
