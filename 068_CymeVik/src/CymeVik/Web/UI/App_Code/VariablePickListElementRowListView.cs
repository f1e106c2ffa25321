/*
 * TableListView over VariablePickListElementRow data rows. The ItemTemplate override just forwards
 * to the base setter; its attributes let markup declare the template inline, typed to
 * ListViewDataItem<VariablePickListElementRow>.
 */
namespace CymeVik.Web.UI.App_Code
{
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Data.Xsd.VariablePickListElementDataSet;

    /// <summary>
    /// Summary description for VariablePickListElementRowListView.
    /// </summary>
    public class VariablePickListElementRowListView : TableListView<VariablePickListElementRow>
    {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<VariablePickListElementRow>))]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
