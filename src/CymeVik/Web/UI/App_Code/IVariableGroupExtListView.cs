/*
 * Table list view that lists IVariableGroupExt items, with a template bound to that interface.
 */
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class IVariableGroupExtListView : TableListView<IVariableGroupExt>
    {


        /// <summary>
        /// Inner-property persistence lets pages nest the template inside the control tag.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IVariableGroupExt>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
