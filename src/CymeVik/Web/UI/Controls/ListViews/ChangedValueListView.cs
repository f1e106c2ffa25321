/*
 * Shows ChangedValue entries in a table list view; the ItemTemplate override types each template
 * container as ListViewDataItem<ChangedValue>.
 */
using System.Web.UI;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.App_Code;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class ChangedValueListView : TableListView<ChangedValue>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<ChangedValue>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
