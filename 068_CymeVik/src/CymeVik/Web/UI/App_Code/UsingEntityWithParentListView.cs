/*
 * TableListView for UsingEntityWithParent items. ItemTemplate is overridden only so its attributes
 * let markup declare the template inline, bound to ListViewDataItem<UsingEntityWithParent>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Common.Core.Entities;

    /// <summary>
    /// A ListView wrapper for UsingEntityWithParent objects.
    /// </summary>
    public class UsingEntityWithParentListView : TableListView<UsingEntityWithParent> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<UsingEntityWithParent>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
