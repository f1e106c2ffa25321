/*
 * A user control that edits an entity's pick list elements, shown as rows in a list view with
 * order, missing flag, value, name and override fields. Save copies each row's posted fields onto
 * the element with the same identity. Adding and deleting elements call Save first, so unsaved
 * edits in other rows are not lost when the list is rebound from the entity. Validate checks a
 * separate list built from the posted values. OnPreRender saves and binds when nothing was bound
 * during the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

// ReSharper disable CheckNamespace

public class Variables_Controls_PickLists : UpdateEntityUserControl<IPickListElementEntity>
// ReSharper restore CheckNamespace
{
    protected System.Web.UI.UpdatePanel PickListElementUpdatePanel;
    protected CymeVik.Web.UI.Controls.Buttons.NewButton NewPickListElementButton;
    protected IPickListElementListView ListView;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrder;
    protected CheckBox IsMissingValue;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox PickListElementValue;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DataEntryOverride;

    public bool AllowDataEntryOverride { get; set; } = true;

    /// <summary>
    /// Set only by DataBind, and only when an entity exists. OnPreRender reads it to skip a second
    /// save and bind.
    /// </summary>
    private bool _hasBeenDataBound;


    /// <summary>
    /// Builds lightweight PickListElementImpl copies from each row's identity, value and display
    /// name without changing the entity. Only the fields Validate checks are carried.
    /// </summary>
    private IList<IPickListElement> CreatePickListsForValidation()
    {
        // Go through the list view build a collection of picklists to validate

        List<IPickListElement> picklists = new List<IPickListElement>();
        foreach (ListViewDataItem item in ListView.Items)
        {
            Identity pickListElementIdentity = ListView.GetDataKey<Identity>(item, 0);
            TextBox pickListElementValueControl = (TextBox)item.FindControl(nameof(PickListElementValue));

            TextBox displayNameControl = (TextBox)item.FindControl(nameof(DisplayName));

            double pickListElementValue = TypeConvert.ChangeType<double>(pickListElementValueControl.Text);
            string displayName = displayNameControl.Text;

            var pl = new PickListElementImpl(pickListElementIdentity, pickListElementValue, displayName);
            picklists.Add(pl);
        }

        // Merge any picklists that aren't already displayed (not sure that this can actually happen but just to be safe)

        var screenIds = picklists.Select(p => p.PickListElementIdentity).ToList();
        // Compares by identity, so an element already taken from the screen is not added a second
        // time.
        picklists.AddRange(Entity.PickListElements.Where(pl => !screenIds.Contains(pl.PickListElementIdentity)));
        
        return picklists;
    }


    private void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteItem")
        {
            // Saving first writes every row's edits onto the entity before the deleted row's
            // identity is used and the list is rebound from Entity.PickListElements.
            Save();
            Identity pickListElementIdentity = ListView.GetDataKey<Identity>(e.Item, 0);

            Entity.DeletePickListElement(pickListElementIdentity);

            // Rebind the table
            ListView.DataSource = Entity.PickListElements;
            ListView.DataBind();
        }
    }


    /// <summary>
    /// Binds the list only when an entity is present, then sets the flag so OnPreRender does not
    /// save and rebind again.
    /// </summary>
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
        var variable = Entity;

        foreach (ListViewDataItem item in ListView.Items)
        {
            Identity pickListElementIdentity = ListView.GetDataKey<Identity>(item, 0);
            TextBox displayOrder = (TextBox)item.FindControl(nameof(DisplayOrder));
            CheckBox isMissingValue = (CheckBox)item.FindControl(nameof(IsMissingValue));
            TextBox pickListElementValue = (TextBox)item.FindControl(nameof(PickListElementValue));
            TextBox displayName = (TextBox)item.FindControl(nameof(DisplayName));
            TextBox dataEntryOverride = (TextBox)item.FindControl(nameof(DataEntryOverride));

            // The element is found by the row's data key. A row whose identity has no matching
            // element is skipped silently.
            var pl = variable.FindPickListElement(pickListElementIdentity);

            if (pl != null)
            {
                pl.DisplayOrderNew = TypeConvert.ChangeType<double>(displayOrder.Text);
                pl.IsMissingValue = isMissingValue.Checked;
                pl.PickListElementValue = TypeConvert.ChangeType<double>(pickListElementValue.Text);
                pl.DisplayName = displayName.Text;
                pl.DataEntryOverride = dataEntryOverride.Text;
            }
        }

        // Called once, after all rows have been copied, so it sees every posted display order
        // together.
        variable.ResetAllPickListsDisplayOrder();
    }

    public override bool Validate()
    {
        // If the page's own validators have failed, none of the pick list checks run.
        if (!Page.IsValid)
        {
            return false;
        }

        // Get the new picklists
        var picklists = CreatePickListsForValidation();

        // The dangerous-name and empty-name checks return at once. Only one of them is reported,
        // and the later checks are skipped.
        if (picklists.Any(pl => HtmlUtils.IsDangerousString(pl.DisplayName)))
        {
            // Displayname cannot contain a script tag / query
            Page.Validators.Add(new FailedValidation("ValueForFieldPotentiallyDangerous", "Name"));
            return false;
        }

        // A picklist must have a label
        var pickListsWithNoDisplayNames = picklists.Where(pl => string.IsNullOrEmpty(pl.DisplayName)).Select(pl => pl.PickListElementValue).ToList();
        if (pickListsWithNoDisplayNames.Count > 0)
        {
            // Nameless elements are listed by value, since they have no name to show. For example,
            // values 1 and 2.5 give "1, 2.5".
            Page.Validators.Add(new FailedValidation("PickListDisplayNameIsNull", StringUtils.GetDelimitedString(pickListsWithNoDisplayNames, ", ")));
            return false;
        }

        // A picklist value can have only a max of 3 digits after the decimal point (that's all that SPSS can handle)
        var nonConformingPickLists = picklists.Where(pl => !NumberUtils.DigitsAfterDecimalWithLimit(pl.PickListElementValue, 3)).Select(pl => pl.DisplayName).ToList();

        // no duplicate PL values
        var pickListValuesWithDupes = picklists.Where(pl => picklists.Any(pl2 => pl2.PickListElementIdentity != pl.PickListElementIdentity && pl2.PickListElementValue == pl.PickListElementValue)).Select(pl => pl.DisplayName).ToList();

        // An element never matches itself, because identities must differ. Names are compared in
        // upper case, so "Yes" and "YES" count as duplicates, and Distinct with OrdinalIgnoreCase
        // reports that name once.
        var dupePicklists = picklists.Where(pl => picklists.Any(pl2 => pl2.PickListElementIdentity != pl.PickListElementIdentity && pl2.DisplayName.ToUpper() == pl.DisplayName.ToUpper())).Select(pl => pl.DisplayName).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        
        // must have no duplicate names
        if(dupePicklists.Count > 0)
        {
            Page.Validators.Add(new FailedValidation("PickListNameDuplicate", StringUtils.GetDelimitedString(dupePicklists, ", ")));
        }

        // add error messages for these validation failures
        if (nonConformingPickLists.Count > 0)
        {
			// The 3 passed to the message is the same limit used in the decimal-digit check.
			Page.Validators.Add(new FailedValidation("TooManyDecimalDigits", 3, StringUtils.GetDelimitedString(nonConformingPickLists, ", ")));
        }

        // add error messages for these validation failures
        if (pickListValuesWithDupes.Count > 0)
        {
			Page.Validators.Add(new FailedValidation("PickListValueDuplicate", StringUtils.GetDelimitedString(pickListValuesWithDupes, ", ")));
        }

        // All three remaining checks add their messages before this combined result, so the user
        // sees every failure at once.
        return nonConformingPickLists.Count == 0 && pickListValuesWithDupes.Count == 0 && dupePicklists.Count == 0;
    }


    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // When nothing was bound during this request, the posted edits are saved onto the entity
        // first, so the rebuilt list keeps them; with no entity there is nothing to save or bind.
        if (!_hasBeenDataBound && Entity != null)
        {
            Save();
            DataBind();
        }
    }


    /// <summary>
    /// Saving first keeps pending edits. The new element is created with a null value and an empty
    /// name, so Validate rejects it until a name is entered.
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
        // Attached on each load because event subscriptions are not kept between requests.
        // ItemCommand must be wired before the list view raises it.
        ListView.ItemCommand += ListView_ItemCommand;
    }
}
