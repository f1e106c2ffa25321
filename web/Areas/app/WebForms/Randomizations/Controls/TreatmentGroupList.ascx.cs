/*
 * Edits the treatment groups of a randomization configuration in a list view that has one row of
 * text boxes per group. Save copies each row's text back onto the group found by the row's data
 * key. Validate, NewButton_Click and OnPreRender call Save before they do anything else, so typed
 * input reaches the entity before the list is rebound. DataBind and OnPreRender share the
 * _hasBeenDataBound flag: if no bind with an entity happened during the request, pre-render saves
 * and rebinds. Validate adds a duplicate treatment code check to the entity's own validation
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;
using TypeConvert = CymeVik.Common.Core.TypeConvert;

public class Randomizations_Controls_TreatmentGroupList : UpdateEntityUserControl<RandomizationConfiguration>
{
    /// <summary>
    /// Set only when DataBind runs with a non-null entity. OnPreRender reads it to skip a second
    /// save and rebind in the same request.
    /// </summary>
    private bool _hasBeenDataBound;

    protected NewButton NewButton;
    protected TreatmentGroupListView ListView;
    protected TextBox TreatmentCode;
    protected TextBox DisplayName;
    protected TextBox TreatmentName;
    protected TextBox TreatmentWeight;
    protected DeleteButton DeleteButton;

    public override void DataBind()
    {
        base.DataBind();

        RandomizationConfiguration entity = Entity;
        if (entity != null)
        {
            ListView.DataSource = Entity.TreatmentGroups;
            ListView.DataBind();
            _hasBeenDataBound = true;
        }
    }

    public override bool Validate()
    {
        // The rows are saved first so that validation checks what the user typed, not the values
        // from the last bind.
        Save();

        List<string> treatmentCodes = new List<string>();
        List<ValidationMessage> errorMessages = Entity.GetValidationErrors();
        // Codes are collected in row order, and every repeat after the first occurrence adds a
        // message. For example, codes A, B, A give one UniqueEntityExists message for A, while A,
        // A, A give two. List.Contains compares strings exactly, so "a" and "A" count as different
        // codes.
        foreach (ITreatmentGroup group in Entity.TreatmentGroups)
        {
            if (treatmentCodes.Contains(group.TreatmentCode))
                errorMessages.Add(new ValidationMessage("UniqueEntityExists", group.TreatmentCode));
            treatmentCodes.Add(group.TreatmentCode);
        }

        if (errorMessages.Count > 0)
        {
            // Only the first message is checked. If it is a block size error, the host page, cast
            // to UpdateEntityBasePage, is allowed to change tabs anyway, but validation still
            // fails.
            if ((errorMessages[0].ErrorMessageId == ErrorCode.BlockSizeWrongMultiple) || (errorMessages[0].ErrorMessageId == ErrorCode.BlockSizeTooSmall))
                ((UpdateEntityBasePage)Page).AllowTabChangeWithErrors = true;
            Page.Validators.Add(new FailedValidation(errorMessages));
            return false;
        }
        return base.Validate();
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // When no bind happened in this request (for example after a delete), the rows are saved
        // into the entity and the list is rebuilt so it shows the current groups.
        if (!_hasBeenDataBound)
        {
            Save();
            ReDataBind();
        }
    }

    protected void NewButton_Click(object sender, EventArgs e)
    {
        Save();

        RandomizationConfiguration parent = Entity;
        // Save has already run, so edits in the existing rows survive the rebind that shows the
        // new group.
        parent.AddTreatmentGroup(new TreatmentGroupImpl(UserId));

        ListView.DataSource = parent.TreatmentGroups;
        ReDataBind();
    }

    public override void Save()
    {
        foreach (ListViewDataItem item in ListView.Items)
        {
            // Data key 0 holds the group id. Rows whose id finds no group are skipped.
            int id = ListView.GetDataKey<int>(item, 0);
            TreatmentGroupImpl group = Entity.GetTreatmentGroup(id);
            if (group != null)
            {
                TextBox treatCode = (TextBox)item.FindControl("TreatmentCode");
                TextBox displayName = (TextBox)item.FindControl("DisplayName");
                TextBox treatmentName = (TextBox)item.FindControl("TreatmentName");
                TextBox treatmentWeight = (TextBox)item.FindControl("TreatmentWeight");

                group.TreatmentCode = treatCode.Text;
                group.DisplayName = displayName.Text;
                group.TreatmentName = treatmentName.Text;
                group.TreatmentWeight = TypeConvert.ChangeType<int>(treatmentWeight.Text);
            }
        }
    }

    protected void DeleteButton_Click(object sender, EventArgs e)
    {
        // The key comes from the row of the clicked button. The list is not rebound here, so
        // OnPreRender's save and rebind refreshes it if no bind ran.
        int id = ListView.GetDataKey<int>(sender, 0);
        Entity.DeleteTreatmentGroup(id);
    }
}
