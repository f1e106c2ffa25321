/*
 * Edits a variable's missing-value ranges in a list, where each row holds a begin value, an end
 * value and a display name. Rows are written back into the variable before any delete, add or
 * rebind, so typed edits survive the list being rebuilt. Validate works on the posted row text
 * rather than on the variable. It reports overlapping ranges, and names repeated regardless of
 * case, by adding failed validators to the page. If nothing bound the list during the request,
 * pre-render saves and rebinds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public class Variables_Controls_MissingValues : UpdateEntityUserControl<Variable>
{
    /// <summary>
    /// Set when DataBind has filled the list; OnPreRender reads it to decide whether to save and
    /// rebind.
    /// </summary>
    private bool _hasBeenDataBound;

    protected UpdatePanel MissingValuesUpdatePanel;
    protected NewButton NewMissingValueButton;
    protected VariableMissingValueListView ListView;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox BeginValueText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox EndValueText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayNameText;

    public override void DataBind()
    {
        base.DataBind();

        // base.DataBind runs even without an entity; the list is bound, and the flag set, only
        // when an entity exists.
        if (Entity != null)
        {
            ListView.DataSource = Entity.MissingValues;
            ListView.DataBind();

            _hasBeenDataBound = true;
        }
    }

    public override void Save()
    {
        Variable variable = Entity;

        int missingValueId;
        TextBox beginValueText;
        TextBox endValueText;
        TextBox displayNameText;
        VariableMissingValue missingValue;

        foreach (ListViewDataItem item in ListView.Items)
        {
            missingValueId = ListView.GetDataKey<int>(item, 0);
            beginValueText = (TextBox) item.FindControl("BeginValueText");
            endValueText = (TextBox) item.FindControl("EndValueText");
            displayNameText = (TextBox) item.FindControl("DisplayNameText");

            // Rows whose id no longer matches a missing value on the variable are skipped.
            missingValue = variable.FindMissingValue(missingValueId);

            if (missingValue != null)
            {
                missingValue.MissingValueBegin = TypeConvert.ChangeType<double>(beginValueText.Text);
                missingValue.MissingValueEnd = TypeConvert.ChangeType<double>(endValueText.Text);
                missingValue.DisplayName = displayNameText.Text;
            }
        }
    }

    public override bool Validate()
    {
        // Ensure there are no values within two ranges for the same missing value
        IList<MissingValue> missingValues = CreateMissingValuesForValidation();

        List<string> overlaps = new List<string>();

        foreach (MissingValue missingValue in missingValues)
        {
            // Two ranges overlap when each one begins no later than the other ends, ends included:
            // 1–5 and 5–9 overlap, while 1–5 and 6–9 do not.
            int missingValueId = missingValue.MissingValueId;
            double beginValue = missingValue.BeginValue;
            double endValue = missingValue.EndValue;
            // Find all values except this value that rows with values between the begin & end values of this record
            List<string> overlap = missingValues.Where(mv => mv.MissingValueId != missingValueId
                                                    && mv.BeginValue <= endValue && mv.EndValue >= beginValue)
                .Select(mv => mv.DisplayName)
                .ToList();

            // Build a string of all missing value names
            if (overlap.Count > 0)
            {
                overlaps.Add(missingValue.DisplayName);
                overlaps.AddRange(overlap);
                // Stops at the first range that has an overlap, so the message names that range
                // and the ones it overlaps, not every clashing pair.
                break;
            }
        }

        // Names are compared upper-cased between rows with different ids, and Distinct lists each
        // clashing name once; for example, "N/A" and "n/a" become one entry.
        List<string> dups =
            missingValues.Where(mv => missingValues.Any(mv2 => mv2.MissingValueId != mv.MissingValueId && mv2.DisplayName.ToUpper() == mv.DisplayName.ToUpper()))
            .Select(mv => mv.DisplayName)
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        if(overlaps.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("MissingValuesOverlap", StringUtils.GetDelimitedString(overlaps, ", ")));
        }
        if (dups.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("MissingValuesNamesNotUnique", StringUtils.GetDelimitedString(dups, ", ")));
        }

        // Both checks run and can both add validators before the combined result is returned.
        bool isValid = overlaps.Count == 0 && dups.Count == 0;
        return isValid;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // When no event bound the list in this request, the posted edits are pushed to the entity
        // and the list is rebuilt from it.
        if (!_hasBeenDataBound)
        {
            Save();
            DataBind();
        }
    }

    protected void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteItem")
        {
            // Saving first keeps edits typed into other rows, which the rebind would otherwise
            // discard.
            Save();
            int missingValueId = ListView.GetDataKey<int>(e.Item, 0);
            Entity.DeleteMissingValue(missingValueId);

            ListView.DataSource = Entity.MissingValues;
            ListView.DataBind();
        }
    }

    protected void NewMissingValue_Click(object sender, EventArgs e)
    {
        Save();
        // A new range starts at 0 to 0 with an empty name.
        Entity.CreateNewMissingValue(0.0, 0.0, "");
        ListView.DataSource = Entity.MissingValues;
        ReDataBind();
    }

    // ------------------------------------------------------
    // Private nested type for Missing Value Validation
    // ------------------------------------------------------

    private IList<MissingValue> CreateMissingValuesForValidation()
    {
        // Builds a snapshot from the posted row text, so validation checks what the user typed
        // rather than the entity's stored values.
        IList<MissingValue> missingValues = new List<MissingValue>();

        int missingValueId;
        TextBox beginValueText;
        TextBox endValueText;
        TextBox displayNameText;
        double beginValue;
        double endValue;
        string displayName;
        MissingValue missingValue;

        foreach (ListViewDataItem item in ListView.Items)
        {
            missingValueId = ListView.GetDataKey<int>(item, 0);
            beginValueText = (TextBox)item.FindControl("BeginValueText");
            endValueText = (TextBox)item.FindControl("EndValueText");
            displayNameText = (TextBox)item.FindControl("DisplayNameText");
            beginValue = TypeConvert.ChangeType<double>(beginValueText.Text);
            endValue = TypeConvert.ChangeType<double>(endValueText.Text);
            displayName = displayNameText.Text;
            missingValue = new MissingValue(missingValueId, beginValue, endValue, displayName);
            missingValues.Add(missingValue);
        }
        return missingValues;
    }

    /// <summary>
    /// Immutable value holding one row's parsed id, range and name, used only by validation.
    /// </summary>
    private struct MissingValue
    {
        private readonly int _missingValueId;
        private readonly double _beginValue;
        private readonly double _endValue;
        private readonly string _displayName;

        public int MissingValueId
        {
            get { return _missingValueId; }
        }

        public double BeginValue
        {
            get { return _beginValue; }
        }

        public double EndValue
        {
            get { return _endValue; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public MissingValue(int missingValueId, double beginValue, double endValue, string displayName)
        {
            _missingValueId = missingValueId;
            _beginValue = beginValue;
            _endValue = endValue;
            _displayName = displayName;
        }
    }
}
