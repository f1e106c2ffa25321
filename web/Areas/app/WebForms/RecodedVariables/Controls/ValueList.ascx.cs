/*
 * Shows the values of a recoded variable in a list view, with a text summary of each value and a
 * delete button per row. Save is empty because the only change made here, a delete, goes straight
 * to the entity. Every postback rebinds during pre-render, so the list matches the entity after
 * changes made elsewhere on the page.
 */
using System;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;

public class RecodedVariables_Controls_ValueList : UpdateEntityUserControl<DataSetOutputVariableRecoded>
{
    protected RecodedVariableValueListView ValueListView;
    protected DeleteButton DeleteButton;

    public override void Save()
    {
    }

    /// <summary>
    /// Builds comma-separated text from the value's elements. A numeric element shows "begin -
    /// end", or just the begin value when the two are equal. A categorical element shows the
    /// display name of its pick-list element followed by its value in parentheses. For example,
    /// ranges 1–5 and 7–7 give "1 - 5, 7", and pick-list elements give "Yes(1), No(0)".
    /// </summary>
    public string GetRecodedVariableValueElementSummary(RecodedVariableValue value)
    {
        string summary = "";
        foreach (RecodedVariableValueElement item in value.RecodedVariableValueElementList)
        {
            if (!StringUtils.IsEmpty(summary))
                summary = summary + ", ";
            if (Entity.VariableType == VariableType.Numeric)
            {
                if (item.BeginValue != item.EndValue)
                    summary = summary + item.BeginValue + " - " + item.EndValue;
                else
                    summary = summary + item.BeginValue;
            }
            else
            {
                var element = Entity.GetPickListElement((int)item.VariablePickListElementId);
                summary = summary + element.DisplayName;
                summary = summary + "(" + element.PickListElementValue + ")";
            }
        }
        return summary;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        if (IsPostBack)
        {
            ReDataBind();
        }
    }

    protected void DeleteButton_Click(object sender, EventArgs e)
    {
        DeleteButton deleteButton = (DeleteButton)sender;
        int key = ValueListView.GetDataKey<int>(deleteButton, 0);
        // Deletes the value with the key of the clicked row and rebinds at once so the row
        // disappears.
        GetEntity().DeleteRecodedVariableValue(key);
        ReDataBind();
    }
}
