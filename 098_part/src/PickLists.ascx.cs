/*
 * Edits an entity's pick-list elements through a list view. DataBind fills the list view from
 * Entity.PickListElements, and Save copies each row's text boxes and check box back onto the
 * element whose id matches the row's data key, then resets display order. Validate builds
 * candidate elements from the screen rows plus any entity elements not on screen, and reports
 * missing display names, duplicate values, case-insensitive duplicate display names and values
 * failing the three-digit decimal check. Adding and deleting rows each call Save before rebinding,
 * so edits typed into other rows survive.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using App_Code;

public partial class Variables_Controls_PickLists : UpdateEntityUserControl<IPickListElementEntity> {

    /// <summary>
    /// Set only when DataBind actually binds; OnPreRender reads it to decide whether to save and
    /// rebind itself.
    /// </summary>
    private bool _hasBeenDataBound;
    private bool _allowDataEntryOverride = true;

    protected NewButton NewPickListElementButton;
    protected IPickListElementListView ListView;
    protected UpdatePanel PickListElementUpdatePanel;

    public bool AllowDataEntryOverride {
        get { return _allowDataEntryOverride; }
        set { _allowDataEntryOverride = value; }
    }

    public override void DataBind() {
        base.DataBind();
        // With no Entity nothing is bound and the flag stays false.
        if (Entity != null) {
            ListView.DataSource = Entity.PickListElements;
            ListView.DataBind();
            _hasBeenDataBound = true;
        }
    }

    public override void Save() {

        var entity = Entity;

        // Rows are matched to elements by the integer data key at index 0; a row whose key finds
        // no element is skipped.
        foreach (ListViewDataItem item in ListView.Items) {

            int pl = ListView.GetDataKey<int>(item, 0);

            var displayOrderTxt = (TextBox)item.FindControl("DisplayOrder");
            var isMissingChk = (CheckBox) item.FindControl("IsMissingValue");
            var valTxt = (TextBox)item.FindControl("PickListElementValue");
            var displayNameTxt = (TextBox) item.FindControl("DisplayName");
            var dataEntryOverrideTxt = (TextBox) item.FindControl("DataEntryOverride");

            var element = entity.FindPickListElement(pl);
            if (element != null) {
                element.DisplayOrderNew = displayOrderTxt.Text.ChangeType<decimal>();
                element.IsMissingValue = isMissingChk.Checked;
                element.PickListElementValue = valTxt.Text.ChangeType<decimal>();
                element.DisplayName = displayNameTxt.Text;
                element.DataEntryOverride = dataEntryOverrideTxt.Text;
            }
        }

        // Runs after every row is copied, so the reset sees all the new DisplayOrderNew values.
        entity.ResetAllPickListsDisplayOrder();
    }

    public override bool Validate() {
        if (!Page.IsValid) {
            return false;
        }

        // Entity elements missing from the screen are included, so duplicates are checked against
        // the whole set, not just visible rows.
        var picklists = CreatePickListsForValidation();

        IList<SqlDecimal> nullDisplayNamePickListElements = picklists
            .Where(pl => String.IsNullOrEmpty(pl.DisplayName))
            .Select(pl => pl.PickListElementValue).ToList();

        // Returning here before the other checks matters, because the display-name duplicate check
        // calls ToUpper on DisplayName.
        if (nullDisplayNamePickListElements.Count > 0) {
            Page.Validators.Add(new FailedValidation("PickListDisplayNameIsNull",
                             nullDisplayNamePickListElements.GetDelimitedString(", ")));
            return false;
        }

        // Collects the display names of elements whose value fails
        // NumberUtils.DigitsAfterDecimalWithLimit with a limit of 3.
        IList<string> tooManyDecimalDigit = picklists
                                            .Where(pl => !NumberUtils.DigitsAfterDecimalWithLimit((double)pl.PickListElementValue.Value,3))
                                            .Select(pl => pl.DisplayName).ToList();

        // SqlDecimal comparisons give SqlBoolean, and IsTrue counts a null result as no match; two
        // elements with different ids and value 2 are both listed.
        IList<string> dupNames = picklists.Where(pl => picklists.Any(pl2 => (pl2.PickListElementId != pl.PickListElementId).IsTrue && (pl2.PickListElementValue == pl.PickListElementValue).IsTrue))
                                            .Select(pl => pl.DisplayName).ToList();

        // Distinct ignores case, so two names such as "Yes" and "YES" give one entry in the
        // message.
        IList<string> dupDisplayNames = picklists.Where(pl => picklists.Any(pl2 => (pl2.PickListElementId != pl.PickListElementId 
                                                                                   && pl2.DisplayName.ToUpper() == pl.DisplayName.ToUpper()).IsTrue)
                                            ).Select(pl => pl.DisplayName).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();

        // The remaining three failures are all added before returning, so every problem is shown
        // together.
        if (dupDisplayNames.Count > 0) {
            Page.Validators.Add(new FailedValidation("PickListNameDuplicate",
                                                     dupDisplayNames.GetDelimitedString(", ")));
        }

        if (tooManyDecimalDigit.Count > 0) {
            Page.Validators.Add(new FailedValidation("TooManyDecimalDigits",
                                                     3,
                                                     tooManyDecimalDigit.GetDelimitedString(", ")));
        }

        if (dupNames.Count > 0) {
            Page.Validators.Add(new FailedValidation("PickListValueDuplicate",
                                                     dupNames.GetDelimitedString(", ")));
        }

        return tooManyDecimalDigit.Count == 0 && dupNames.Count == 0 && dupDisplayNames.Count == 0;
    }

    protected override void OnPreRender(EventArgs e) {
        base.OnPreRender(e);

        // When nothing bound during the request, screen edits are saved into the entity and the
        // list is rebound so it shows the current state.
        if (!_hasBeenDataBound && Entity != null) {

            Save();

            DataBind();
        }
    }

    protected void NewPickListElement_Click(object sender, EventArgs e) {

        // Saving first keeps typed values when the list is rebound with the new element, which has
        // a null value and an empty name.
        Save();

        Entity.CreateNewPickListElement(SqlDecimal.Null, "");
        ListView.DataSource = Entity.PickListElements;

        ReDataBind();
    }

    protected void Page_Load(object sender, EventArgs e) {
        // The handler is attached on each load because ASP.NET does not keep event subscriptions
        // across postbacks.
        ListView.ItemCommand += ListView_ItemCommand;
    }

    /// <summary>
    /// Builds elements from the unsaved screen text rather than the entity, so validation sees what
    /// the user typed.
    /// </summary>
    private IList<IPickListElement> CreatePickListsForValidation() {
        var pickLists = new List<IPickListElement>();

        foreach (ListViewDataItem item in ListView.Items) {

            var piLstId = ListView.GetDataKey<int>(item, 0);
            var valTxt = (TextBox)item.FindControl("PickListElementValue");
            var displayNameTxt = (TextBox)item.FindControl("DisplayName");
            var pVal = valTxt.Text.ChangeType<decimal>();
            var pDisplayName = displayNameTxt.Text;

            var plE = new PickListElementImpl(piLstId, pVal, pDisplayName);

            pickLists.Add(plE);
        }

        var screenIds = pickLists.Select(p => p.PickListElementId.Value).ToList();

        // Adds only entity elements whose id is not already represented by a screen row, so no
        // element appears twice.
        pickLists.AddRange(Entity.PickListElements.Where(pl=> !screenIds.Contains(pl.PickListElementId.Value)));

        return pickLists;
    }

    private void ListView_ItemCommand(object sender, ListViewCommandEventArgs e) {
        if (e.CommandName == "DeleteItem") {
            int pl = ListView.GetDataKey<int>(e.Item, 0);
            // The key is read before Save and the delete, and edits in the other rows are saved
            // before the rebind.
            Save();
            Entity.DeletePickListElement(pl);
            ListView.DataSource = Entity.PickListElements;
            ListView.DataBind();
        }
    }
}
