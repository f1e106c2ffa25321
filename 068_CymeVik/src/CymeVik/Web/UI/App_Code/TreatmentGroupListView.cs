/*
 * TableListView for ITreatmentGroup items. The ItemTemplate override only carries attributes so
 * markup can declare it inline with ListViewDataItem<ITreatmentGroup> as container.
 */
namespace CymeVik.Web.UI.App_Code
{
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Randomizers;

    /// <summary>
    /// A ListView wrapper for project TreatmentGroups.
    /// </summary>
    public class TreatmentGroupListView : TableListView<ITreatmentGroup>
    {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<ITreatmentGroup>))]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
