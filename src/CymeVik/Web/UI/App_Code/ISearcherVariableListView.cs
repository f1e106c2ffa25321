/*
 * Table list view over ISearcherEntity items; the class adds only the typed item template.
 */
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class ISearcherVariableListView : TableListView<ISearcherEntity>
    {


        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ISearcherEntity>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            // The inherited getter still serves reads.
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
