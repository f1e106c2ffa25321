/*
 * Edits the treatment groups of a randomization configuration in a list view. Save copies each
 * row's code, display name, name and weight onto the group matched by the row's data key.
 * Validate, the New handler and PreRender all call Save first, so the entity holds the typed
 * values before anything reads or rebinds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Randomizers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;

public partial class Randomizations_Controls_TreatmentGroupList : UpdateEntityUserControl<RandomizationConfiguration> {
    /// <summary>
    /// Set once DataBind has bound the list, so PreRender knows whether it still has to save and
    /// rebind.
    /// </summary>
    private bool _hasBeenDataBound = false;
    public override void DataBind() {
        base.DataBind();
        RandomizationConfiguration randomization = Entity;
        // With no entity the list stays unbound and the flag stays false.
        if (randomization != null) {
            ListView.DataSource = randomization.TreatmentGroups;
            ListView.DataBind();
            _hasBeenDataBound = true;
        }
    }

    public override bool Validate() {
        Save();
        List<string> treatmentCodes = new List<string>();
        var messages = Entity.GetValidationErrors();
        foreach (ITreatmentGroup treatmentGroup in Entity.TreatmentGroups) {
            // Codes already seen are kept in a list, so each repeat adds one message. For codes A,
            // B, A, the third group gets the message.
            if (treatmentCodes.Contains(treatmentGroup.TreatmentCode)) {
                messages.Add(new ValidationMessage("UniqueEntityExists", treatmentGroup.TreatmentCode));
            }
            treatmentCodes.Add(treatmentGroup.TreatmentCode);
        }
        if (messages.Count > 0) {
            // All messages reach the page as one failed validator, and the base validation is
            // skipped.
            this.Page.Validators.Add(new CymeVik.Web.UI.Controls.Validators.FailedValidation(messages));
            return false;
        }
        return base.Validate();
    }

    protected override void OnPreRender(EventArgs e) {
        base.OnPreRender(e);
        if (!_hasBeenDataBound) {
            // The datasource wasn't updated at save's end
            Save();
            ReDataBind();
        }
    }

    protected void NewButton_Click(object sender, EventArgs e) {
        Save();
        RandomizationConfiguration randomization = Entity;
        // Typed values are saved before the new group is added, so rebinding keeps the edits made
        // in the other rows.
        randomization.AddTreatmentGroup(new TreatmentGroupImpl(UserId));
        ListView.DataSource = randomization.TreatmentGroups;
        ReDataBind();
    }

    public override void Save() {
        foreach (ListViewDataItem item in ListView.Items) {
            int dataKey = ListView.GetDataKey<int>(item, 0);
            var treatmentGroup = Entity.GetTreatmentGroup(dataKey);
            // Rows whose key matches no group in the entity are skipped.
            if (treatmentGroup != null) {
                var code = item.FindControl("TreatmentCode") as CymeVik.Web.UI.Controls.Input.Generic.TextBox;
                var displayName = item.FindControl("DisplayName") as CymeVik.Web.UI.Controls.Input.Generic.TextBox;
                var name = item.FindControl("TreatmentName") as CymeVik.Web.UI.Controls.Input.Generic.TextBox;
                var weight = item.FindControl("TreatmentWeight") as CymeVik.Web.UI.Controls.Input.Generic.TextBox;
                
                treatmentGroup.TreatmentCode = code.Text;
                treatmentGroup.DisplayName = displayName.Text;
                treatmentGroup.TreatmentName = name.Text;
                treatmentGroup.TreatmentWeight = TypeConvert.ChangeType<int>(weight.Text);
            }
        }
    }

    protected void DeleteButton_Click(object sender, EventArgs e) {
        int dataKey = ListView.GetDataKey<int>(sender, 0);
        // Only the entity changes here. PreRender saves and rebinds the list when DataBind has not
        // run in this request.
        Entity.DeleteTreatmentGroup(dataKey);
    }
}
