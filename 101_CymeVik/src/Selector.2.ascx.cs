/*
 * Checkbox selector over medication rows, where Selection maps each listed medication id to its
 * selected state. DataBind binds the list view explicitly after the base binding.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Business.MedicationsNS;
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

public partial class Medications_Controls_Selector : ListUserControl<MedicationDataSet.MedicationRow>
{

    /// <summary>
    /// Reflects only the rows on the current list view page.
    /// </summary>
    public IDictionary<int,bool> Selection
    {
        get
        {
            IDictionary<int, bool> dictionary=new Dictionary<int, bool>();
            foreach (ListViewDataItem lvi in ListView.Items)
            {
                var checkBox = (CheckBox)lvi.FindControl(@"IsSelected");
                Int32 id = ListView.GetDataKey<int>(lvi);
                // A disabled checkbox counts as selected whatever its checked state, so rows shown
                // as locked are reported as chosen. Dictionary.Add throws if the list view holds
                // two rows with the same key.
                dictionary.Add(id, !checkBox.Enabled || checkBox.Checked);
            }
            return dictionary;
        }
    }


    public override void DataBind()
    {
        base.DataBind();
        // The list view is bound explicitly after the base binding.
        ListView.DataBind();
    }

    #region ListUserControl<List<MedicationTypeRow>> Members

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion
}
