/*
 * TableListView for SystemRole values. Its ItemTemplate override forwards to the base setter and
 * adds attributes that type the inline template's container as ListViewDataItem<SystemRole>.
 */
namespace CymeVik.Web.UI.App_Code
{
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Common.Core.Enums;

    /// <summary>
    /// A ListView wrapper for system roles.
    /// </summary>
    public class UserRoleListView : TableListView<SystemRole>
    {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<SystemRole>))]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
