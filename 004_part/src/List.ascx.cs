/*
 * Lists medication class rows through the shared list control base, which gets its list from
 * GetListView.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Medications;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public partial class MedicationClasses_Controls_List : ListUserControl<MedicationDataSet.MedicationClassRow>
{    
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }   
}
