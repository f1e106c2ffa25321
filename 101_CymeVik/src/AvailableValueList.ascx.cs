/*
 * Lists a variable's pick-list elements, each with an Included checkbox. The ticked rows become
 * value elements on a recoded variable value, and an optional map from value to count supplies a
 * count for each element.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class RecodedVariables_Controls_AvailableValueList : ListUserControl<VariablePickListElementDataSet.VariablePickListElementRow> {

    /// <summary>
    /// Keyed by pick-list element value. When this is null, GetDistributionValue returns null
    /// instead of a count.
    /// </summary>
    public IDictionary<double, int> Distributions { get; set; }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView() {
        return ListView;
    }

    public void AddElements(RecodedVariableValue recodedVariable) {
        // For each listViewItem in the list, grab the checkbox value.
        // If the user checked this selection, add it to the recodedVariable.
        foreach (ListViewDataItem item in ListView.Items) {
            var yesNoBox = item.FindControl("Included") as CymeVik.Web.UI.Controls.Input.Generic.CheckBox;
            if (yesNoBox.Checked) {
                // The checkbox's ItemData carries the pick-list element id, converted to int. Only
                // that id is set on the new element.
                int varPickListElementId = TypeConvert.ChangeType<int>(yesNoBox.ItemData);
                var valueElement = new RecodedVariableValueElement();
                valueElement.VariablePickListElementId = varPickListElementId;
                recodedVariable.RecodedVariableValueElementList.Add(valueElement);
            }
        }
    }

    /// <summary>
    /// Stops at the first ticked row, so an empty list gives false.
    /// </summary>
    public bool IsAtLeastOnePickListElementChecked {
        get {
            foreach (ListViewDataItem item in ListView.Items) {
                var yesNoBox = item.FindControl("Included") as CymeVik.Web.UI.Controls.Input.Generic.CheckBox;
                if (yesNoBox.Checked) {
                    return true;
                }
            }
            return false;
        }
    }

    protected int? GetDistributionValue(double variablePickListElementValue) {
        if (Distributions != null) {
            if (Distributions.ContainsKey(variablePickListElementValue)) {
                return Distributions[variablePickListElementValue];
            }
            else {
                // A map that lacks the value yields 0, which keeps an element with no entries
                // apart from a missing map, which yields null.
                return 0;
            }
        }
        return null;		
    }

    protected override void OnPreRender(EventArgs e) {
        base.OnPreRender(e);

        // The list is bound again here only on postback, after that request's event handlers have
        // run.
        if (IsPostBack) {
            ReDataBind();
        }
    }
}
