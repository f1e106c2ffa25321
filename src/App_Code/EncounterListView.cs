/*
 * Table list view of EncounterRow data rows; the inner ItemTemplate binds through a Container
 * typed as ListViewDataItem of EncounterRow.
 */
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Data.Xsd.EncounterDataSet.EncounterRow>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Data.Xsd.EncounterDataSet.EncounterRow>;

namespace App_Code
{
	public class EncounterListView : TypedListView
	{
		[TemplateContainer(typeof(TypedDataItem))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
