/*
 * Shows the values of a recoded output variable with a text summary of what each value covers, and
 * lets a value be deleted. The control itself saves nothing.
 */
using System;
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;

public partial class RecodedVariables_Controls_ValueList : UpdateEntityUserControl<DataSetOutputVariableRecoded> {

    public override void Save() {
        // No part of this control needs saving.
    }

    public string GetRecodedVariableValueElementSummary(RecodedVariableValue value) {
        // Elements are joined with commas. Numeric variables show one number when begin equals end
        // and "begin - end" otherwise, so 1–1 and 3–5 give "1, 3 - 5". Other types show each
        // element as DisplayName(value).
        string summary = "";
        foreach (RecodedVariableValueElement element in value.RecodedVariableValueElementList) {
            if (!StringUtils.IsEmpty(summary)) {
                summary += ", ";
            }
            if (Entity.VariableType == VariableType.NUMERIC) {
                if (element.BeginValue == element.EndValue) {
                    summary += element.BeginValue;
                }
                else {
                    summary += element.BeginValue + " - " + element.EndValue;
                }
            }
            else {
                // Non-numeric elements must carry a pick-list element id, because .Value throws
                // when it is null.
                var pickList = Entity.GetPickListElement(element.VariablePickListElementId.Value);
                summary += pickList.DisplayName;
                summary += "(" + pickList.PickListElementValue + ")";
            }
        }
        return summary;
    }

    protected override void OnPreRender(EventArgs e) {
        base.OnPreRender(e);

        if (IsPostBack) {
            this.ReDataBind();
        }
    }

    protected void DeleteButton_Click(object sender, EventArgs e) {
        DeleteButton button = (DeleteButton)sender;
        // The clicked button's row data key gives the id of the value to delete from the entity,
        // and then the list is rebound.
        int recodedVariableId = ValueListView.GetDataKey<int>(button, 0);

        DataSetOutputVariableRecoded recodedVar = GetEntity();
        recodedVar.DeleteRecodedVariableValue(recodedVariableId);

        this.ReDataBind();
    }

}
