/*
 * Table list view over VariableGroupLinkDataSet.VariableGroupRow rows, adding only the typed item
 * template.
 */
using CymeVik.Business.Workspaces;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace CymeVik.Web.UI.App_Code
{
    public class VariableGroupListView : TableListView<VariableGroupLinkDataSet.VariableGroupRow>
    {

        /// <summary>
        /// The template sits inside the control tag, and binding expressions see a
        /// ListViewDataItem&lt;VariableGroupLinkDataSet.VariableGroupRow&gt; container.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<VariableGroupLinkDataSet.VariableGroupRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
