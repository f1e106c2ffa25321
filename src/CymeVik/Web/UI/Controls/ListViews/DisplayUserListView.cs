/*
 * Lists DisplayUser items in a table; ItemTemplate is overridden so markup templates get a typed
 * ListViewDataItem<DisplayUser> container.
 */
using System.Web.UI;
using CymeVik.Business.Security;
using CymeVik.Web.UI.Controls.ListViews;


namespace CymeVik.Web.UI.Controls.ListViews
{
	public class DisplayUserListView : TableListView<DisplayUser>
	{
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ListViewDataItem<DisplayUser>))]
		public override ITemplate ItemTemplate
		{
			set { base.ItemTemplate = value; }
		}
	}
}
