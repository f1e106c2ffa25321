/*
 * Edits a variable entity's missing-value ranges through a ListView of begin, end and display-name
 * text boxes. DataBind fills the list from the entity's MissingValues. Save copies each row's text
 * back onto the entity item with the same data key. Validate reads the same text boxes into
 * snapshots and reports overlapping ranges and names that repeat regardless of case as page
 * validators. Adding and deleting rows call Save first so typed text survives the rebind, and
 * OnPreRender saves and binds when no bind happened during the request.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class Variables_Controls_MissingValues : UpdateEntityUserControl<CymeVik.Business.Variables.Variable>
{
    /// <summary>
    /// Set only when DataBind actually binds the list; OnPreRender reads it to decide whether it
    /// must bind itself.
    /// </summary>
    private bool _hasBeenDataBound;

    public override void DataBind()
    {
        base.DataBind();

        if (Entity != null)
        {
            ListView.DataSource = Entity.MissingValues;
            ListView.DataBind();

            _hasBeenDataBound = true;//Track all times, including due to DataBind being called from FormController in OnPreRender, since we're not using EntityDataSource
        }
    }

    public override void Save()
    {
        var variable = Entity;
        foreach (var item in ListView.Items)
        {
            // The row's first data key is the entity item's id; a row whose id matches no entity
            // item is skipped by the null check below.
            var id = ListView.GetDataKey<int>(item, 0);
            var beginValue = (System.Web.UI.WebControls.TextBox)item.FindControl("BeginValueText");
            var endValue = (System.Web.UI.WebControls.TextBox)item.FindControl("EndValueText");
            var displayName = (System.Web.UI.WebControls.TextBox)item.FindControl("DisplayNameText");
            var missingValue = variable.FindMissingValue(id);
            if (missingValue != null)
            {
                missingValue.MissingValueBegin = (SqlDecimal)TypeConvert.ChangeType<decimal>(beginValue.Text);
                missingValue.MissingValueEnd = (SqlDecimal)TypeConvert.ChangeType<decimal>(endValue.Text);
                missingValue.DisplayName = displayName.Text;
            }
        }
    }

    public override bool Validate()
    {
        var missingValues = CreateMissingValuesForValidation();

        var rangeOverlapNames = new List<string>();
        foreach (MissingValue missingValue in missingValues)
        {
            var missingValueId = missingValue.MissingValueId;
            var beginValue = missingValue.BeginValue;
            var endValue = missingValue.EndValue;
            // Two closed ranges overlap when each begins at or before the other's end: 1–5 and 5–9
            // overlap because 5 <= 5 and 9 >= 1, while 1–4 and 5–9 do not. Comparing ids keeps a
            // row from matching itself.
            var otherMissingValuesThatOverlap = missingValues.Where(mv => mv.MissingValueId != missingValueId && mv.BeginValue <= endValue && mv.EndValue >= beginValue).Select(mv => mv.DisplayName).ToList();
            if (otherMissingValuesThatOverlap.Count > 0)
            {
                rangeOverlapNames.Add(missingValue.DisplayName);
                rangeOverlapNames.AddRange(otherMissingValuesThatOverlap);
                // Stop at the first row that has overlaps, so the message names that row and the
                // rows it overlaps rather than every overlapping pair.
                break;
            }
        }

        // A name is a duplicate when another row's name is equal after ToUpper; the ignore-case
        // Distinct then keeps one entry per group, so "Refused" and "REFUSED" are reported once.
        var duplicateNames = missingValues.Where(mv =>
                                                 missingValues.Any(
                                                     mv2 =>
                                                     mv2.MissingValueId != mv.MissingValueId &&
                                                     mv2.DisplayName.ToUpper() == mv.DisplayName.ToUpper())).Select(
                                                         mv => mv.DisplayName).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
        if (rangeOverlapNames.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("MissingValuesOverlap", StringUtils.GetDelimitedString(rangeOverlapNames, ", ")));
        }
        if (duplicateNames.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("MissingValuesNamesNotUnique", StringUtils.GetDelimitedString(duplicateNames, ", ")));
        }

        // Both checks run, and each can add its validator, before the combined result is returned.
        return rangeOverlapNames.Count == 0 && duplicateNames.Count == 0;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // With no bind yet this request, Save first copies the posted text into the entity so the
        // bind below shows the user's values.
        if (!_hasBeenDataBound)
        {
            Save();
            DataBind();
        }
    }

    protected void ListView_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteItem")
        {
            // The id is read before Save and the rebind change the list's items.
            var id = ListView.GetDataKey<int>(e.Item, 0);
            Save();//Save any changes user made to the labels/values before the delete re-binds the list and loses text changes
            Entity.DeleteMissingValue(id);
            ListView.DataSource = Entity.MissingValues;
            ListView.DataBind();
        }
    }

    protected void NewMissingValue_Click(object sender, EventArgs e)
    {
        Save();//Save any changes user made to the labels/values before adding a new one that causes list to re-bind and lose text changes

        // The new item starts with begin and end set to 0 and an empty name.
        Entity.CreateNewMissingValue(0, 0, "");

        ListView.DataSource = Entity.MissingValues;
        ReDataBind();//Use ReDataBind rather than DataBind here for ASP.NET 4.0 ListView, since the "NewMissingValues" button is between the ClientSideSetFocus control and the ListView it is targeting
    }

    /// <summary>
    /// Snapshots come from the text boxes rather than the entity, so Validate checks what the user
    /// typed even before Save has run.
    /// </summary>
    private IList<MissingValue> CreateMissingValuesForValidation()
    {
        IList<MissingValue> missingValues = new List<MissingValue>();
        foreach (var item in ListView.Items)
        {
            var id = ListView.GetDataKey<int>(item, 0);
            var beginValue = (System.Web.UI.WebControls.TextBox)item.FindControl("BeginValueText");
            var endValue = (System.Web.UI.WebControls.TextBox)item.FindControl("EndValueText");
            var displayName = (System.Web.UI.WebControls.TextBox)item.FindControl("DisplayNameText");
            var beginValueDecimal = TypeConvert.ChangeType<decimal>(beginValue.Text);
            var endValueDecimal = TypeConvert.ChangeType<decimal>(endValue.Text);
            var displayNameString = displayName.Text;
            var missingValue = new MissingValue(id, beginValueDecimal, endValueDecimal, displayNameString);
            missingValues.Add(missingValue);
        }
        return missingValues;
    }

    /// <summary>
    /// Read-only value holding one row's id, range and name for the overlap and duplicate-name
    /// checks.
    /// </summary>
    private struct MissingValue
    {
        private readonly int _missingValueId;
        private readonly decimal _beginValue;
        private readonly decimal _endValue;
        private readonly string _displayName;

        public int MissingValueId
        {
            get
            {
                return _missingValueId;
            }
        }

        public decimal BeginValue
        {
            get
            {
                return _beginValue;
            }
        }

        public decimal EndValue
        {
            get
            {
                return _endValue;
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        public MissingValue(int missingValueId, decimal beginValue, decimal endValue, string displayName)
        {
            _missingValueId = missingValueId;
            _beginValue = beginValue;
            _endValue = endValue;
            _displayName = displayName;
        }
    }
}
