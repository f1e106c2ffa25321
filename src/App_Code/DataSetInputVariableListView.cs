/*
 * Table list view of DataSetInputVariable items, with the item template declared as an inner
 * element and bound through a ListViewDataItem of DataSetInputVariable.
 */
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.DataSets.DataSetInputVariable>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.DataSets.DataSetInputVariable>;

namespace App_Code
{
    public class DataSetInputVariableListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
