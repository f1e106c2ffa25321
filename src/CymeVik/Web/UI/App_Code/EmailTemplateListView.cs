/*
 * Gives markup a table list view bound to EmailTemplate items, with listing behaviour inherited
 * unchanged.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Batch;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class EmailTemplateListView : TableListView<EmailTemplate>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<EmailTemplate>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            // Only the setter is overridden; reads use the inherited getter.
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
