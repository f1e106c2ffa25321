/*
 * List view over VariableMissingValue items. Its single member overrides ItemTemplate with
 * attributes so markup can supply the template inline, with ListViewDataItem<VariableMissingValue>
 * as the container type.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Variables;

    /// <summary>
    /// Summary description for VariableMissingValueListView
    /// </summary>
    public class VariableMissingValueListView : TableListView<VariableMissingValue> {

        [PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ListViewDataItem<VariableMissingValue>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
