/*
 * TableListView for IReferenceableVariableGroup items. The ItemTemplate override just forwards to
 * the base setter; its attributes let markup declare the template inline with
 * ListViewDataItem<IReferenceableVariableGroup> as the container type.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Variables;

    /// <summary>
    /// A ListView wrapper for referenceable variable groups.
    /// </summary>
    public class IReferenceableVariableGroupListView : TableListView<IReferenceableVariableGroup> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<IReferenceableVariableGroup>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
