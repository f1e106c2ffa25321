/*
 * Table list view of IVariableGroupExt items, whose inner ItemTemplate binds through a Container
 * typed as ListViewDataItem of IVariableGroupExt.
 */
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;
using TypedListView = CymeVik.Web.UI.Controls.ListViews.TableListView<CymeVik.Business.Variables.IVariableGroupExt>;
using TypedDataItem = CymeVik.Web.UI.Controls.ListViews.ListViewDataItem<CymeVik.Business.Variables.IVariableGroupExt>;

namespace App_Code
{
    public class IVariableGroupExtListView : TypedListView
    {
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(TypedDataItem))]
		public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
