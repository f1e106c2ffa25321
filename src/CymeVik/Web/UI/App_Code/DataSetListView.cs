/*
 * List view for DataSet items. The ItemTemplate setter only forwards to the base, while its
 * attributes give templates a typed ListViewDataItem container.
 */
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.App_Code
{
    public class DataSetListView : TableListView<DataSet>
    {
        [TemplateContainer(typeof(ListViewDataItem<DataSet>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
