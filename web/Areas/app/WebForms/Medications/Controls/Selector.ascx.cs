/*
 * Shows medications in a list view with a checkbox per row and reports the selection as a map from
 * each row's first data key to a flag.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.MedicationsNS;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.ListViews;

public class Medications_Controls_Selector : CymeVik.Web.UI.Core.ListUserControl<MedicationDataSet.MedicationRow>
{
    protected MedicationListView ListView;
    protected System.Web.UI.WebControls.CheckBox IsSelected;

    public IDictionary<int, bool> Selection
    {
        get
        {
            IDictionary<int, bool> dict = new Dictionary<int, bool>();
            foreach (ListViewDataItem item in this.ListView.Items)
            {
                // Each row template must hold a CheckBox with the id IsSelected.
                CheckBox checkbox = (CheckBox)item.FindControl("IsSelected");
                int key = this.ListView.GetDataKey<int>(item, 0);
                // A disabled checkbox counts as selected whatever its checked state: disabled and
                // unchecked gives true. Add throws if two rows share a key.
                dict.Add(key, !checkbox.Enabled || checkbox.Checked);
            }
            return dict;
        }
    }

    public override void DataBind()
    {
        base.DataBind();
        // The list view is bound explicitly after the base binding.
        this.ListView.DataBind();
    }

    public override ListViewDecorator GetListView()
    {
        return this.ListView;
    }
}
