/*
 * Edits the missing-value ranges of one Variable (the Entity), each row holding a begin value, an
 * end value and a display name. Save copies the row text into the matching VariableMissingValue
 * objects. The add and delete handlers call Save first, so typed edits survive when the collection
 * changes and the list is rebound. Validate checks a snapshot of the rows without touching the
 * entity, rejects overlapping ranges and names that differ only by case, and adds FailedValidation
 * entries to the page. OnPreRender saves and rebinds whenever DataBind did not bind an entity
 * during the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation.Pages;

public class Variables_Controls_MissingValues : UpdateEntityUserControl<Variable>
{
    /// <summary>
    /// Set only when DataBind had an entity. OnPreRender reads it to decide whether to save and
    /// rebind.
    /// </summary>
    private bool _hasBeenDataBound;
    protected UpdatePanel MissingValuesUpdatePanel;
    protected CymeVik.Web.UI.Controls.Buttons.NewButton NewMissingValueButton;
    protected VariableMissingValueListView ListView;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox BeginValueText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox EndValueText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayNameText;

    public override void DataBind()
    {
        // The base bind runs first, and then the list view is bound explicitly to the entity's
        // current MissingValues.
        base.DataBind();
        if (Entity != null)
        {
            ListView.DataSource = Entity.MissingValues;
            ListView.DataBind();
            _hasBeenDataBound = true;
        }
    }

    public override void Save()
    {
        var variable = Entity;
        foreach (ListViewDataItem listViewDataItem in ListView.Items)
        {
            int missingValueId = ListView.GetDataKey<int>(listViewDataItem, 0);
            var beginValue = (TextBox)listViewDataItem.FindControl("BeginValueText");
            var endValue = (TextBox)listViewDataItem.FindControl("EndValueText");
            var displayName = (TextBox)listViewDataItem.FindControl("DisplayNameText");

            // Rows whose key has no matching missing value are skipped. Save does not check ranges
            // or names; that is done by Validate.
            VariableMissingValue missingValue = variable.FindMissingValue(missingValueId);
            if (missingValue != null)
            {
                missingValue.MissingValueBegin = CymeVik.Common.Core.TypeConvert.ChangeType<double>(beginValue.Text);
                missingValue.MissingValueEnd = CymeVik.Common.Core.TypeConvert.ChangeType<double>(endValue.Text);
                missingValue.DisplayName = displayName.Text;
            }
        }
    }

    public override bool Validate()
    {
        // Works on the values typed in the rows, not on the entity, so it can run before Save.
        IList<MissingValue> missingValues = CreateMissingValuesForValidation();

        var valueOverlaps = new List<string>();

        foreach(var missingValue in missingValues)
        {
            int missingValueId = missingValue.MissingValueId;
            double beginValue = missingValue.BeginValue;
            double endValue = missingValue.EndValue;

            // Two closed ranges overlap when each one begins no later than the other ends: [1,5]
            // and [5,9] overlap at 5, while [1,4] and [5,9] do not. The id test keeps a row from
            // matching itself.
            List<string> overlappingMissingValueNames = missingValues.Where(mv =>
                mv.MissingValueId != missingValueId &&
                    mv.BeginValue <= endValue && mv.EndValue >= beginValue)
                    .Select(mv => mv.DisplayName)
                    .ToList();
            if (overlappingMissingValueNames.Count > 0)
            {
                valueOverlaps.Add(missingValue.DisplayName);
                valueOverlaps.AddRange(overlappingMissingValueNames);
                // Stops at the first row that overlaps anything, so the message names that row and
                // every row it overlaps; further overlapping pairs are not reported.
                break;
            }
        }
        
        // Gathers every name that another row shares when both are compared upper-cased, then
        // keeps one spelling per name. For example, NA, na and Skip give just NA.
        List<string> caseInsensitiveDisplayNames = missingValues.Where(
            mv => missingValues.Any(
                    mv2 => mv2.MissingValueId != mv.MissingValueId && 
                            mv2.DisplayName.ToUpper() == mv.DisplayName.ToUpper())
            ).Select(mv => mv.DisplayName).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

        // The two checks report separately, so one call can add two FailedValidation entries.
        if (valueOverlaps.Count > 0)
            Page.Validators.Add(new FailedValidation("MissingValuesOverlap", StringUtils.GetDelimitedString(valueOverlaps, ", ")));
        if (caseInsensitiveDisplayNames.Count > 0)
            Page.Validators.Add(new FailedValidation("MissingValuesNamesNotUnique", StringUtils.GetDelimitedString(caseInsensitiveDisplayNames, ", ")));
        return valueOverlaps.Count == 0 && caseInsensitiveDisplayNames.Count == 0;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // When no bind with an entity happened, the posted rows are saved into the entity and the
        // list is rebound, so the page renders the entity's values after this request's changes.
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
            // Saving first keeps edits in the other rows before the list is rebuilt from the
            // entity.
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
        // The new row is 0 to 0 with an empty name. Two such rows left unedited overlap and share
        // a name, so Validate rejects them.
        Entity.CreateNewMissingValue(0, 0, "");
        ListView.DataSource = Entity.MissingValues;
        ReDataBind();
    }

    /// <summary>
    /// Each snapshot uses the row's data key as its id, and the text is parsed the same way Save
    /// parses it.
    /// </summary>
    IList<MissingValue> CreateMissingValuesForValidation()
    {
        IList<MissingValue> missingValues = new List<MissingValue>();

        foreach (ListViewDataItem listViewDataItem in ListView.Items)
        {
            int missingValueId = ListView.GetDataKey<int>(listViewDataItem, 0);
            var beginValue = (TextBox)listViewDataItem.FindControl("BeginValueText");
            var endValue = (TextBox)listViewDataItem.FindControl("EndValueText");
            var displayName = (TextBox)listViewDataItem.FindControl("DisplayNameText");

            double existingBeginValue = CymeVik.Common.Core.TypeConvert.ChangeType<double>(beginValue.Text);
            double existingEndValue = CymeVik.Common.Core.TypeConvert.ChangeType<double>(endValue.Text);
            string existingDisplayName = displayName.Text;

            var missingValue = new MissingValue(missingValueId, existingBeginValue, existingEndValue, existingDisplayName);
            missingValues.Add(missingValue);
        }
        return missingValues;
    }

    /// <summary>
    /// Read-only value holding one row's id, range and name for Validate.
    /// </summary>
    private struct MissingValue
    {
        private readonly int _missingValueId;
        private readonly double _beginValue;
        private readonly double _endValue;
        private readonly string _displayName;

        public int MissingValueId { get { return _missingValueId; } }
        public double BeginValue { get { return _beginValue; } }
        public double EndValue { get { return _endValue; } }
        public string DisplayName { get { return _displayName; } }

        public MissingValue(int missingValueId, double beginValue, double endValue, string displayName)
        {
            _missingValueId = missingValueId;
            _beginValue = beginValue;
            _endValue = endValue;
            _displayName = displayName;
        }
    }
}
