/*
 * List view over User items. ItemTemplate is re-declared with attributes so page markup can set it
 * as an inner template typed to ListViewDataItem<User>.
 */
namespace CymeVik.Web.UI.App_Code
{
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Security;

    /// <summary>
    /// A ListView wrapper to display a user.
    /// </summary>
    public class UserListView : TableListView<User>
    {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<User>))]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
