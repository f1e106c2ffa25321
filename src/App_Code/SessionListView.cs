using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.Sessions;

namespace App_Code
{
    // Moved from ListViewCustom.cs (built): it lists the stored sessions (Business.Sessions.Session), as the Sessions_Controls_List binds them.

    /// <summary>
    /// Table list of session state details.
    /// </summary>
    public class SessionListView : TableListView<Session>
    {
        #region ItemTemplate

        [TemplateContainer(typeof(ListViewDataItem<Session>))]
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
