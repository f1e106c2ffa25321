/*
 * Table list view of FileDefinition items; the attributes make ItemTemplate an inner markup
 * element and type its Container as ListViewDataItem of FileDefinition.
 */
using System.Web.UI;
using CymeVik.Business.Customers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Workspaces.FileDefinition>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Workspaces.FileDefinition>;

namespace App_Code
{
    public class FileDefinitionListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
