/*
 * Table list view bound to ReportDefinition objects, adding only typed template metadata.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Controls.ListViews;



namespace CymeVik.Web.UI.App_Code
{
    public class ReportDefinitionListView : TableListView<ReportDefinition>
    {

        /// <summary>
        /// Inner-property persistence nests the template, and Container resolves to
        /// ListViewDataItem&lt;ReportDefinition&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ReportDefinition>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
