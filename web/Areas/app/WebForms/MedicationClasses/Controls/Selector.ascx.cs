/*
 * Reports whether each medication class row in the list view has its checkbox ticked, keyed by
 * class ID, rebuilding the result from the rendered items on every read; the list view is handed
 * to the base control through the override.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;


public class MedicationClasses_Controls_Selector : ListUserControl<MedicationDataSet.MedicationClassRow>
{
    #region Protected variables

    protected MedicationClassListView ListView;
    protected CheckBox IsSelected;

    #endregion

    #region Read-only properties

    /// <summary>
    /// A collection of the class ID and its selection in the list.
    /// </summary>
    public IDictionary<int, bool> Selection
    {
        get
        {
            IDictionary<int, bool> selection = new Dictionary<int, bool>();

            foreach (ListViewDataItem dataItem in ListView.Items)
            {
                // The checkbox is found by the field name "IsSelected", so the item template's
                // checkbox ID must match; otherwise FindControl returns null and reading Checked
                // throws.
                CheckBox checkBox = (CheckBox)dataItem.FindControl(nameof(IsSelected));

                int medicationClassId = ListView.GetDataKey<int>(dataItem, 0);
                // Add throws if two items share the first data key, so class IDs in the list must
                // be unique.
                selection.Add(medicationClassId, checkBox.Checked);
            }

            return selection;
        }
    }

    #endregion

    #region Overridable methods

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion
}
