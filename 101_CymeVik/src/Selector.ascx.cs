/*
 * Checkbox selector over medication class rows, where Selection reports each listed class id with
 * its checkbox state. The list view is supplied to ListUserControl through GetListView.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.ListViews.Pager;
using CymeVik.Web.UI.Controls.Navigation;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Controls.ControlWrappers;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.DataVisualization.Charting;

public partial class MedicationClasses_Controls_Selector :ListUserControl<MedicationDataSet.MedicationClassRow>
{

    /// <summary>
    /// Covers only the rows on the current list view page, one entry per row.
    /// </summary>
    public IDictionary<int,bool> Selection
    {
        get
        {
            IDictionary<int,bool> dictionary=new Dictionary<int, bool>();
            foreach(ListViewDataItem lvi in ListView.Items)
            {
                var checkBox=(CheckBox)lvi.FindControl("IsSelected");
                var id = ListView.GetDataKey<int>(lvi);
                // Unlike the medication selector, a disabled checkbox is not treated as selected:
                // only the Checked value counts. Add throws if two rows share a key.
                dictionary.Add(id,checkBox.Checked);
            }
            return dictionary;
        }
    }



    #region ListUserControl<List<MedicationTypeRow>> Members

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion


}
