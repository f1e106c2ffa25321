/*
 * Table list view of FilterRow data rows; ItemTemplate is declared inline in markup, with
 * Container typed as ListViewDataItem of FilterRow.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Data.Xsd.FilterDataSet.FilterRow>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Data.Xsd.FilterDataSet.FilterRow>;

namespace App_Code
{
    public class FilterListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
