/*
 * List view for ChangedValue entries. The ItemTemplate override sets the template container to
 * ListViewDataItem of ChangedValue and keeps the template as an inner property.
 */
using CymeVik.Web.UI.Controls.ListViews;
using System.Web.UI;

namespace CymeVik.Web.UI.App_Code
{
    public class ChangedValueListView : TableListView<ChangedValue>
    {
        [TemplateContainer(typeof(ListViewDataItem<ChangedValue>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
