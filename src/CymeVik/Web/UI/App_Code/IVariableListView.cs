/*
 * Table list view whose item type is ISearcherEntity, the same item type that
 * ISearcherVariableListView uses.
 */
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class IVariableListView : TableListView<ISearcherEntity>
    {


        /// <summary>
        /// The template container is ListViewDataItem&lt;ISearcherEntity&gt; in binding
        /// expressions.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<ISearcherEntity>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
