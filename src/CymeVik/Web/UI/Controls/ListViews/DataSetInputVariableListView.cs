/*
 * Lists DataSetInputVariable items in a table; ItemTemplate is overridden so markup templates
 * receive a typed ListViewDataItem container.
 */
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class DataSetInputVariableListView : TableListView<DataSetInputVariable>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<DataSetInputVariable>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
