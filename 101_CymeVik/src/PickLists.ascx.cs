/*
 * Edits an entity's pick-list elements in a ListView. DataBind binds the entity's elements, and
 * Save copies each row's text boxes and checkbox back into the matching element before recomputing
 * display order. Validate builds one list from the on-screen rows plus any entity elements that
 * have no row. It reports empty names, values with more than three decimals, duplicate values and
 * case-insensitive duplicate names. The new and delete commands save the current rows before
 * changing and rebinding the list, and OnPreRender does the same save and rebind when no bind
 * happened during the request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Panels;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Messaging;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;

public class Variables_Controls_PickLists : UpdateEntityUserControl<IPickListElementEntity>
{
    #region Declarations
    /// <summary>
    /// Set by DataBind once the list is bound; OnPreRender reads it to decide whether to save and
    /// rebind.
    /// </summary>
    private bool _hasBeenDataBound = false;
    private bool _allowDataEntryOverride = true;

    protected System.Web.UI.UpdatePanel PickListElementUpdatePanel;
    protected CymeVik.Web.UI.Controls.Buttons.NewButton NewPickListElementButton;
    protected IPickListElementListView ListView;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrder;
    protected System.Web.UI.WebControls.CheckBox IsMissingValue;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox PickListElementValue;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DataEntryOverride;
    #endregion

    #region Public Properties
    public bool AllowDataEntryOverride
    {
        get { return _allowDataEntryOverride; }
        set { _allowDataEntryOverride = value; }
    }
    #endregion

    #region Data Bound Methods
    public override void DataBind()
    {
        base.DataBind();
        // With no entity, the list keeps its previous items and the bound flag stays false.
        if (this.Entity != null)
        {
            ListView.DataSource = this.Entity.PickListElements;
            ListView.DataBind();
            _hasBeenDataBound = true;
        }
    }

    public override void Save()
    {
        var v = this.Entity;

        // Rows are matched to entity elements by the first data key, and a row whose element is
        // not found is skipped.
        foreach (ListViewDataItem item in ListView.Items)
        {
            int pickListElementId = ListView.GetDataKey<int>(item, 0);
            TextBox displayOrder = (TextBox)item.FindControl("DisplayOrder");
            CheckBox isMissingValue = (CheckBox)item.FindControl("IsMissingValue");
            TextBox valueTextBox = (TextBox)item.FindControl("PickListElementValue");
            TextBox displayName = (TextBox)item.FindControl("DisplayName");
            TextBox dataEntryOverride = (TextBox)item.FindControl("DataEntryOverride");
            IPickListElement pl = v.FindPickListElement(pickListElementId);

            if (pl != null)
            {
                pl.DisplayOrderNew = TypeConvert.ChangeType<double>(displayOrder.Text);
                pl.IsMissingValue = (bool)isMissingValue.Checked;
                pl.PickListElementValue = TypeConvert.ChangeType<double>(valueTextBox.Text);
                pl.DisplayName = displayName.Text;
                pl.DataEntryOverride = dataEntryOverride.Text;
            }
        }

        // Runs after every row has been copied, so the order is recomputed from all the new
        // DisplayOrderNew values at once.
        this.Entity.ResetAllPickListsDisplayOrder();
    }

    public override bool Validate()
    {
        // Returns at once when a page validator has already failed, so none of the checks below
        // run.
        if (!this.Page.IsValid)
        {
            return false;
        }

        var picklists = this.CreatePickListsForValidation();

        // Blank names are reported by value, joined with ", ". For example, blank rows with values
        // 1 and 2.5 give "1, 2.5". This check returns before the others, which keeps null names
        // away from the ToUpper calls below.
        var picklistsWithNullOrEmptyDisplayName = picklists.Where(pl => string.IsNullOrEmpty(pl.DisplayName)).Select(pl => pl.PickListElementValue).ToList();

        if (picklistsWithNullOrEmptyDisplayName.Count > 0)
        {
            this.Page.Validators.Add(new FailedValidation("PickListDisplayNameIsNull", StringUtils.GetDelimitedString(picklistsWithNullOrEmptyDisplayName, ", ")));
            return false;
        }

        // Values with more than three digits after the decimal point are collected by display
        // name, and the same limit of 3 is passed into the message.
        var tooManyDigits = picklists
                                .Where(pl => !NumberUtils.DigitsAfterDecimalWithLimit(pl.PickListElementValue, 3))
                                .Select(pl => pl.DisplayName)
                                .ToList();

        // Each element is compared with every other one, using exact double equality, and elements
        // with the same id are ignored. Both members of a pair are listed, so ids 1 and 2 that
        // both hold value 4 contribute both names.
        var duplicatePickListValues = picklists
                                .Where(pl => picklists.Any(pl2 => pl2.PickListElementId != pl.PickListElementId && pl2.PickListElementValue == pl.PickListElementValue))
                                .Select(pl => pl.DisplayName)
                                .ToList();

        // Names are matched through ToUpper, then Distinct with CurrentCultureIgnoreCase, so that
        // "Yes" and "YES" appear once in the message.
        var duplicatePicklistDisplayNames = picklists
                                .Where(pl => picklists.Any(pl2 => pl2.PickListElementId != pl.PickListElementId && pl2.DisplayName.ToUpper() == pl.DisplayName.ToUpper()))
                                .Select(pl => pl.DisplayName)
                                .Distinct(StringComparer.CurrentCultureIgnoreCase)
                                .ToList();

        // All three remaining failures are added before returning, so every problem is shown in a
        // single pass.
        if (duplicatePicklistDisplayNames.Count > 0)
        {
            this.Page.Validators.Add(new FailedValidation("PickListNameDuplicate", StringUtils.GetDelimitedString(duplicatePicklistDisplayNames, ", ")));
        }

        if (tooManyDigits.Count > 0)
        {
            this.Page.Validators.Add(new FailedValidation("TooManyDecimalDigits", 3, StringUtils.GetDelimitedString(tooManyDigits, ", ")));
        }

        if (duplicatePickListValues.Count > 0)
        {
            this.Page.Validators.Add(new FailedValidation("PickListValueDuplicate", StringUtils.GetDelimitedString(duplicatePickListValues, ", ")));
        }


        return tooManyDigits.Count == 0 && duplicatePickListValues.Count == 0 && duplicatePicklistDisplayNames.Count == 0;
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // When nothing bound the list during this request, the posted row values are saved into
        // the entity and the list is rebound from it before rendering.
        if (!_hasBeenDataBound && this.Entity != null)
        {
            this.Save();
            this.DataBind();
        }
    }
    #endregion

    /// <summary>
    /// Just read the controls values into the PickListElement Collection.
    /// </summary>
    private IList<IPickListElement> CreatePickListsForValidation()
    {
        // On-screen rows carry their posted value and name. Entity elements with no row are
        // appended unchanged, so the duplicate checks cover the whole set.
        var pickList = new List<IPickListElement>();

        //Get the values in the controls
        foreach (ListViewDataItem item in ListView.Items)
        {
            int pickListElementId = ListView.GetDataKey<int>(item, 0);
            TextBox valueTextBox = (TextBox)item.FindControl("PickListElementValue");
            TextBox displayName = (TextBox)item.FindControl("DisplayName");

            double value = TypeConvert.ChangeType<double>(valueTextBox.Text);

            string text = displayName.Text;

            var newPl = new PickListElementImpl(pickListElementId, value, text);

            pickList.Add(newPl);
        }

        var screenIds = pickList.Select((p) => p.PickListElementId).ToList();

        pickList.AddRange(base.Entity.PickListElements.Where(pl => !screenIds.Contains(pl.PickListElementId)));

        return pickList;
    }

    /// <summary>
    /// On Page Load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The handler is attached on every load because event wiring added in code does not
        // persist across postbacks.
        this.ListView.ItemCommand += new EventHandler<ListViewCommandEventArgs>(ListView_ItemCommand);
    }

    #region Button Methods
    protected void NewPickListElement_Click(Object sender, EventArgs e)
    {
        // Saving first keeps the edits already typed into existing rows, because rebinding
        // recreates the rows from the entity.
        this.Save();

        //Create default pick list element with no value
        this.Entity.CreateNewPickListElement(null, "");

        ListView.DataSource = this.Entity.PickListElements;
        this.ReDataBind();
    }

    /// <summary>
    /// Saves the current rows first, then removes the element from the entity.
    /// </summary>
    private void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "DeleteItem")
        {
            // The key is read while e.Item still refers to the clicked row, before Save runs and
            // before the element is deleted and the list rebound.
            int pickListElementId = ListView.GetDataKey<int>(e.Item, 0);
            this.Save();
            this.Entity.DeletePickListElement(pickListElementId);

            ListView.DataSource = this.Entity.PickListElements;
            ListView.DataBind();
        }
    }
    #endregion
}
