/*
 * Table list view whose rows are RecodedVariableValue items.
 */
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class RecodedVariableValueListView : TableListView<RecodedVariableValue>
    {

        /// <summary>
        /// Markup writes the template as a child element, and binding expressions see
        /// ListViewDataItem&lt;RecodedVariableValue&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<RecodedVariableValue>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
