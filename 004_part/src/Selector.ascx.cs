/*
 * Lists medication classes with an IsSelected checkbox per row and reports the checked state of
 * each row's id.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;

public partial class MedicationClasses_Controls_Selector : ListUserControl<MedicationDataSet.MedicationClassRow>
{       
    public IDictionary<int, bool> Selection
    {
        get
        {
            // Builds a new dictionary on every read, so it reflects the checkboxes as currently
            // posted.
            IDictionary<int, bool> selection = new Dictionary<int, bool>();

            // iterate through list items to get know the selection state
            foreach (ListViewDataItem item in ListView.Items)
            {
                CheckBox cb = (CheckBox)item.FindControl("IsSelected");
                int medicationClassId = ListView.GetDataKey<int>(item, 0);
                // The first data key is the row's id, and a repeated id would make Add throw.
                selection.Add(medicationClassId, cb.Checked);
            }
           
            return selection;
        }
        
    }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }    
}
