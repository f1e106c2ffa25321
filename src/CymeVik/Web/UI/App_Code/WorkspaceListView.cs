/*
 * Specializes the table list view for Workspace items and redeclares ItemTemplate with designer
 * attributes, so markup templates bind against ListViewDataItem<Workspace>.
 */
using System.Web.UI;
using CymeVik.Business.Security;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class WorkspaceListView : TableListView <Workspace>
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(ListViewDataItem<Workspace>))]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
