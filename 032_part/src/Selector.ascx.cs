/*
 * Lists medications with one checkbox each. Selection reads the rows back after binding, mapping
 * each medication id to whether it counts as chosen. DataBind runs the base binding and then binds
 * the list view explicitly.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Aspose.Cells;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Parameters;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Routing;

public partial class Medications_Controls_Selector : ListUserControl<MedicationDataSet.MedicationRow>
{
    /// <summary>
    /// Gets the selection.
    /// </summary>
    /// <value>The selection.</value>
    public IDictionary<int, bool> Selection
    {
        get
        {
            IDictionary<int, bool> ret = new Dictionary<int, bool>();

            foreach (ListViewDataItem dataItem in ListView.Items)
            {
                // Each item template must contain a CheckBox with the ID IsSelected, or this cast
                // or the next line fails.
                CheckBox checkBox = (CheckBox)dataItem.FindControl("IsSelected");
                // The id is the item's first data key.
                int medicationId = ListView.GetDataKey<int>(dataItem, 0);

                // A disabled box counts as chosen whatever its state: disabled and unchecked gives
                // true, enabled and unchecked gives false. A repeated id makes Add throw.
                ret.Add(medicationId, (!checkBox.Enabled || checkBox.Checked));
            }

            return ret;
        }
    }

    #region Bind functions
    /// <summary>
    /// Binds this instance.
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();
        ListView.DataBind();
    }
    #endregion

    #region Implementation of abstract members
    /// <summary>
    /// Gets the list view.
    /// </summary>
    /// <returns></returns>
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
    #endregion
}
