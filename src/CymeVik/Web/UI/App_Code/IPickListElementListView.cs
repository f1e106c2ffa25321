/*
 * Table list view over IPickListElement items, inheriting everything but the template typing from
 * TableListView.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class IPickListElementListView : TableListView<IPickListElement>
    {

        /// <summary>
        /// Nested template markup is parsed with Container typed as
        /// ListViewDataItem&lt;IPickListElement&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IPickListElement>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
