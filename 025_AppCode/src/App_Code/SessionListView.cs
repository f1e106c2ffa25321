using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.SessionManagement;

namespace App_Code
{
    // Moved unchanged from ListViewCustom.cs (built): SessionStateDetails is left out of CymeVik.Web.UI, so this list view stays out of the build.

    /// <summary>
    /// Table list of session state details.
    /// </summary>
    public class SessionListView : TableListView<SessionStateDetails>
    {
        #region ItemTemplate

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
