/*
 * Typed list view for adverse event rows. It overrides only the ItemTemplate setter, so that
 * markup binds each item through ListViewDataItem of AdverseEventRow and writes the template as a
 * nested element.
 */
using System.Web.UI;
using CymeVik.Core.Caches;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.App_Code
{
    public class AdverseEventListView : TableListView<AdverseEventDataSet.AdverseEventRow>
    {
        [TemplateContainer(typeof(ListViewDataItem<AdverseEventDataSet.AdverseEventRow>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
