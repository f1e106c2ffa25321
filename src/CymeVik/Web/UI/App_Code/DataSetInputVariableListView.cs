/*
 * List view for DataSetInputVariable items. The ItemTemplate override exists to declare the typed
 * container and inner-property persistence that templates bind through.
 */
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Controls.ListViews;
using System.Web.UI;

namespace CymeVik.Web.UI.App_Code
{
    public class DataSetInputVariableListView : TableListView<DataSetInputVariable>
    {
        [TemplateContainer(typeof(ListViewDataItem<DataSetInputVariable>))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public override ITemplate ItemTemplate
        {
            set { base.ItemTemplate = value; }
        }
    }
}
