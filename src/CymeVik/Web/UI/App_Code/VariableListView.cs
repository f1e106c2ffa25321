/*
 * Table list view over concrete Variable objects.
 */
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class VariableListView : TableListView<Variable>
    {


        /// <summary>
        /// Nested template whose Container is ListViewDataItem&lt;Variable&gt;; the setter forwards
        /// the template to the base.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<Variable>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
