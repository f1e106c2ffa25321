/*
 * Table list view whose items are FilterDataSet.FilterVariableRow rows; only the template typing
 * is added here.
 */
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class FilterAliasListView : TableListView<FilterDataSet.FilterVariableRow>
    {

        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<FilterDataSet.FilterVariableRow>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            // Passes the template straight to the base setter.
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
