/*
 * Table list view of ExportColumnDefinition items, whose ItemTemplate is written as an inner
 * element with Container typed as ListViewDataItem of ExportColumnDefinition for binding.
 */
using System.Web.UI;
using CymeVik.Business.DataSets.Export;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.DataSets.Export.ExportColumnDefinition>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.DataSets.Export.ExportColumnDefinition>;

namespace App_Code
{
    public class ExportColumnDefinitionListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
		{
            set { base.ItemTemplate = value; }
        }
    }
}
