/*
 * Table list view of VariableGroupRow data rows; the attributes let markup declare ItemTemplate
 * inline, with Container typed as ListViewDataItem of VariableGroupRow.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;


using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow>;

using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupRow>;

namespace App_Code
{
	public class VariableGroupListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
