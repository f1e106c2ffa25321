/*
 * Edits the treatment groups of a randomization configuration in a list view. Save copies each
 * row's text boxes onto the group found by that row's data key. Validate, NewButton_Click and
 * OnPreRender all call Save first, so values typed into the grid reach the entity before it is
 * checked, extended or rebound. _hasBeenDataBound tells OnPreRender whether DataBind already
 * filled the list in this request.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_TreatmentGroupList : UpdateEntityUserControl<RandomizationConfiguration> {
    #region Variables
    /// <summary>
    /// Set only by DataBind, and only when an entity was present.
    /// </summary>
    private bool _hasBeenDataBound;
    #endregion

    public override void DataBind()
    {
        base.DataBind();
        var entity = Entity;
        if (entity != null)
        {
            ListView.DataSource = entity.TreatmentGroups;
            ListView.DataBind();
            _hasBeenDataBound = true;
        }
    }

    public override bool Validate() {

        Save();
        var list = new List<string>();
        var errors = Entity.GetValidationErrors();
        // Flags repeated treatment codes with exact string comparison. For codes A, B, A the
        // second A adds one UniqueEntityExists error, and three A's add two.
        foreach (var treatmentGroup in Entity.TreatmentGroups) {
            if (list.Contains(treatmentGroup.TreatmentCode)) {
                errors.Add(new ValidationMessage("UniqueEntityExists", treatmentGroup.TreatmentCode));
            }
            list.Add(treatmentGroup.TreatmentCode);
        }
        if (errors.Count > 0) {
            Page.Validators.Add(new FailedValidation(errors));
            return false;
        }

        return base.Validate();

    }

    protected override void OnPreRender(EventArgs e) {
        base.OnPreRender(e);
        //make sure controls are data-bound when parent control is loaded but not postback (i.e. on update)
        if (_hasBeenDataBound == false) {
            Save();
            ReDataBind();
        }
    }

    protected void NewButton_Click(object sender, EventArgs e) {

        Save();
        var entity = Entity;
        // Save ran first so that values typed into existing rows are kept once the rows are
        // rebuilt with the new group.
        entity.AddTreatmentGroup(new TreatmentGroupImpl(UserId));
        ListView.DataSource = entity.TreatmentGroups;
        ReDataBind();
    }

    public override void Save() {
        foreach (var item in ListView.Items) {
            // A row whose key has no matching group on the entity is skipped by the null check
            // below.
            var key = ListView.GetDataKey<int>(item);
            var treatmentGroup = Entity.GetTreatmentGroup(key);
            if (treatmentGroup != null) {
                var txtTreatmentCode = (TextBox) item.FindControl("TreatmentCode");
                var txtDisplayName = (TextBox) item.FindControl("DisplayName");
                var txtTreatmentName = (TextBox)item.FindControl("TreatmentName");
                var txtTreatmentWeight = (TextBox)item.FindControl("TreatmentWeight");
                treatmentGroup.TreatmentCode = txtTreatmentCode.Text;
                treatmentGroup.DisplayName = txtDisplayName.Text;
                treatmentGroup.TreatmentName = txtTreatmentName.Text;
                // The weight text is converted to int through ChangeType before it is stored.
                treatmentGroup.TreatmentWeight = txtTreatmentWeight.Text.ChangeType<int>();
            }
        }
    }

    protected void DeleteButton_Click(object sender, EventArgs e) {
        var key = ListView.GetDataKey<int>(sender);
        // Only the entity changes here. The list is rebound later, for example by OnPreRender when
        // DataBind has not run.
        Entity.DeleteTreatmentGroup(key);
    }
}
