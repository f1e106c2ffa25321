/*
 * List view over Email items. Its only member re-declares ItemTemplate so page markup can set it
 * as an inner property whose container is ListViewDataItem<Email>.
 */
namespace CymeVik.Web.UI.App_Code {
    using System.Web.UI;
    using CymeVik.Web.UI.Controls.ListViews;
    using CymeVik.Business.Batch;

    /// <summary>
    /// A ListView wrapper for Email objects.
    /// </summary>
    public class EmailListView : TableListView<Email> {

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(ListViewDataItem<Email>))]
        public override ITemplate ItemTemplate {
            set { base.ItemTemplate = value; }
        }
    }
}
