/*
 * Table list view typed to the IDescriptiveEntity interface, so any implementing entity can be
 * listed.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Controls.ListViews;

namespace CymeVik.Web.UI.App_Code
{
    public class IDescriptiveEntityListView : TableListView<IDescriptiveEntity>
    {

        /// <summary>
        /// Binding expressions see items through ListViewDataItem&lt;IDescriptiveEntity&gt;.
        /// </summary>
        [System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
        [System.Web.UI.TemplateContainer(typeof(ListViewDataItem<IDescriptiveEntity>))]
        public override System.Web.UI.ITemplate ItemTemplate
        {
            set
            {
                base.ItemTemplate = value;
            }
        }
    }
}
