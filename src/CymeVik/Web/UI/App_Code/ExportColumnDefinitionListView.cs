/*
 * Table list view for ExportColumnDefinition items, adding no behaviour beyond its typed item
 * template.
 */
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Business.DataSets.Export;

namespace CymeVik.Web.UI.App_Code
{
    public class ExportColumnDefinitionListView : TableListView<ExportColumnDefinition>
    {


        /// <summary>
        /// The template is parsed as an inner element, and its container is
        /// ListViewDataItem&lt;ExportColumnDefinition&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ExportColumnDefinition>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
