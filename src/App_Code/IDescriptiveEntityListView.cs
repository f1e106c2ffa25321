/*
 * Table list view over the IDescriptiveEntity interface, so any implementing item can be listed;
 * the inner ItemTemplate's Container is typed as ListViewDataItem of IDescriptiveEntity.
 */
using System.Web.UI;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.ListViews;

using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Common.Core.Entities.IDescriptiveEntity>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Common.Core.Entities.IDescriptiveEntity>;

namespace App_Code
{
    public class IDescriptiveEntityListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
