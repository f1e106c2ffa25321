/*
 * Edits the pick-list elements of an entity in a list view. Save copies each row's display order,
 * missing-value flag, value and display name into the element matching the row's data key, then
 * has the entity reset all display orders. Validate checks the rows as currently typed, plus
 * elements not shown on screen, for empty names, values with more than three decimals, values
 * within 0.001 of each other, and names that match ignoring case. Adding or deleting a row saves
 * first so typed edits survive the rebind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core;

public partial class CalculatedVariables_Controls_PickLists : UpdateEntityUserControl<IPickListElementEntity>
{
    /// <summary>
    /// Set by DataBind so that OnPreRender can tell whether the list was already bound in this
    /// request.
    /// </summary>
    private bool _hasBeenDataBound;

    public override void DataBind()
    {
        base.DataBind();
        if (Entity != null)
        {
            ListView.DataSource = Entity.PickListElements;
            ListView.DataBind();
            _hasBeenDataBound = true;
        }
    }

    public override void Save()
    {
        IPickListElementEntity entity = Entity;
        foreach (ListViewDataItem item in ListView.Items)
        {
            // Data key 0 holds the element id. A row whose id no longer matches an element is
            // skipped.
            int pickListElementId = ListView.GetDataKey<int>(item, 0);
            TextBox displayOrder = (TextBox)item.FindControl("DisplayOrder");
            CheckBox isMissingValue = (CheckBox)item.FindControl("IsMissingValue");
            TextBox pickListElementValue = (TextBox)item.FindControl("PickListElementValue");
            TextBox displayName = (TextBox)item.FindControl("DisplayName");
            TextBox dataEntryOverride = (TextBox)item.FindControl("DataEntryOverride");
            IPickListElement pickListElement = entity.PickListElements.SingleOrDefault(p => p.PickListElementId == pickListElementId);
            if (pickListElement != null)
            {
                pickListElement.DisplayOrderNew = TypeConvert.ChangeType<double>(displayOrder.Text);
                pickListElement.IsMissingValue = isMissingValue.Checked;
                pickListElement.PickListElementValue = TypeConvert.ChangeType<double>(pickListElementValue.Text);
                pickListElement.DisplayName = displayName.Text;
            }
        }
        // Runs after every row's DisplayOrderNew is set, so the reset sees the complete new
        // ordering.
        entity.ResetAllPickListsDisplayOrder();
    }

    /// <summary>
    /// Returns false at once if other page validators failed. A missing display name stops
    /// validation before the other checks. The remaining three checks all run, so every such error
    /// is reported together.
    /// </summary>
    public override bool Validate()
    {
        if (!Page.IsValid)
        {
            return false;
        }

        var picklists = CreatePickListsForValidation();

        var pickListsMissingDisplayName = picklists.Where(pl => string.IsNullOrEmpty(pl.DisplayName)).Select(pl => pl.PickListElementValue).ToList();
        if (pickListsMissingDisplayName.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("PickListDisplayNameIsNull", StringUtils.GetDelimitedString(pickListsMissingDisplayName, ", ")));
            return false;
        }

        var pickListsWithTooManyDecimals = picklists
           .Where(pl => !NumberUtils.DigitsAfterDecimalWithLimit(pl.PickListElementValue, 3)
        ).Select(pl => pl.DisplayName).ToList();

        // epsilon = 1 / 10^3 = 0.001. For example, values 1.0004 and 1.0 differ by 0.0004, which
        // is less than epsilon, so both count as duplicates.
        double epsilon = 1d / Math.Pow(10d, 3d);

        // Both members of a duplicate pair are listed, so each of their display names appears in
        // the message.
        var pickListsWithDuplicateValues = picklists
                .Where(pl => picklists.Any(pl2 => pl2.PickListElementId != pl.PickListElementId && Math.Abs(pl2.PickListElementValue - pl.PickListElementValue) < epsilon))
                .Select(pl => pl.DisplayName)
                .ToList();
        // Names are compared in upper case. Distinct ignores case, so "Yes" and "YES" are reported
        // as one entry.
        var duplicateNames = picklists.Where(pl => picklists.Any(pl2 => pl2.PickListElementId != pl.PickListElementId && pl2.DisplayName.ToUpper() == pl.DisplayName.ToUpper()))
               .Select(p => p.DisplayName).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        if (duplicateNames.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("PickListNameDuplicate", StringUtils.GetDelimitedString(duplicateNames, ", ")));
        }

        if (pickListsWithTooManyDecimals.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("TooManyDecimalDigits", 3, StringUtils.GetDelimitedString(pickListsWithTooManyDecimals, ", ")));
        }
        if (pickListsWithDuplicateValues.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("PickListValueDuplicate", StringUtils.GetDelimitedString(pickListsWithDuplicateValues, ", ")));
        }
        // False if any of the three later checks found an error; each error has already been added
        // to Page.Validators.
        return pickListsWithTooManyDecimals.Count == 0 && pickListsWithDuplicateValues.Count == 0 && duplicateNames.Count == 0;
    }

    /// <summary>
    /// If nothing called DataBind during this request, the screen values are pushed into the entity
    /// and the list is rebound from it; with no entity there is nothing to save or bind.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        if (!_hasBeenDataBound && Entity != null)
        {
            Save();
            DataBind();
        }
    }

    // returns list of picklist elements using freshest data from UI for validation
    private IList<IPickListElement> CreatePickListsForValidation()
    {
        List<IPickListElement> picklists = new List<IPickListElement>();
        foreach (ListViewDataItem item in ListView.Items)
        {
            var pickListId = ListView.GetDataKey<int>(item, 0);
            TextBox pickListElementValue = (TextBox)item.FindControl("PickListElementValue");
            TextBox displayName = (TextBox)item.FindControl("DisplayName");

            double pickListElementVal = TypeConvert.ChangeType<double>(pickListElementValue.Text);
            string displayNameVal = displayName.Text;
            IPickListElement pickListElement = new PickListElementImpl(pickListId, pickListElementVal, displayNameVal);
            picklists.Add(pickListElement);
        }

        // Elements the entity holds but the screen does not show are appended unchanged, so the
        // checks cover the whole set.
        var screenIds = picklists.Select(p => p.PickListElementId).ToList();

        var missingPickLists = Entity.PickListElements.Where(pl => !screenIds.Contains(pl.PickListElementId));
        picklists.AddRange(missingPickLists);
        return picklists;
    }

    /// <summary>
    /// Saving first keeps values already typed in other rows before the list is rebound with the
    /// new element, which has a null value and an empty name.
    /// </summary>
    protected void NewPickListElement_Click(object sender, EventArgs e)
    {
        Save();

        Entity.CreateNewPickListElement(null, "");
        ListView.DataSource = Entity.PickListElements;
        ReDataBind();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // The handler is attached on every load because event subscriptions do not carry over
        // between requests.
        ListView.ItemCommand += ListView_ItemCommand;
    }

    private void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteItem")
        {
            // Saves typed edits first. The row's data key is read before the element is deleted
            // and the list rebound.
            Save();
            var pickListId = ListView.GetDataKey<int>(e.Item, 0);
            Entity.DeletePickListElement((Identity)pickListId);
            ListView.DataSource = Entity.PickListElements;
            ListView.DataBind();
        }
    }
}
