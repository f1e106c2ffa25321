/*
 * Preferences panel for the signed-in user. On first load it fills the language, page resolution
 * and date format lists from resources and selects the stored values. It flags a stored language
 * or date format that is not in its list. Save copies the selections back into UserPreference.
 * Validate returns true unconditionally, so this control rejects no input.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Resources;

public partial class Account_Controls_Preferences : BaseUserControl, IUpdateEntityUserControl
{
    protected DropDownList PageResolution;
    protected DropDownList Language;
    protected DropDownList DateFormat;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NumberOfItemsPerPage;
    protected CymeVik.Web.UI.Controls.Standard.Label Label1;
    protected CheckBox ShowWelcomePage;

    protected bool AllowDateFormatPreference
    {
        get { return CustomerCache.GetValue(CustomerId).AllowDateFormatPreference; }
    }

    public void Save()
    {
        int id = TypeConvert.ChangeType<int>(PageResolution.SelectedValue);
        UserPreference.PageResolution = CymeVik.Web.UI.Core.PageResolution.FromId(id);

        // Both a "0" selection and a customer that disallows the preference store an empty date
        // format.
        if (DateFormat.SelectedValue == "0" || !AllowDateFormatPreference)
        {
            UserPreference.DateFormat= "";
        }
        else
        {
            // The item text, not its value, is stored; Page_Load matches the stored format by text
            // in the same way.
            UserPreference.DateFormat = DateFormat.SelectedItem.Text;
        }
        UserPreference.Language = Language.SelectedValue;
        UserPreference.NumberOfItemsPerPage = TypeConvert.ChangeType<int>(NumberOfItemsPerPage.Text);
        UserPreference.ShowWelcomeScreen = ShowWelcomePage.Checked;
    }


    public bool Validate()
    {
        return true;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // ADD THE LANGUAGE ITEMS
            ResourceListUtils.PopulateList(Language, "Language");
            // Page resolutions are sorted by text, while languages keep the order of their
            // resource list.
            ResourceListUtils.PopulateList(PageResolution, "PageResolution", ListItemSort.Text);
            PageResolution.SelectedValue = UserPreference.PageResolution.Id.ToString();

            // MAKE SURE THE LANGUAGE PREFERENCE IS VALID
            const string defaultValue = "Default";
            bool selected = false;
            // An empty stored language becomes "Default" before matching, so a list item with that
            // value gets selected.
            if (string.IsNullOrEmpty(UserPreference.Language))
            {
                UserPreference.Language = defaultValue;
            }
            foreach (ListItem item in Language.Items)
            {
                if (item.Value == UserPreference.Language)
                {
                    selected = true;
                    item.Selected = true;
                }
            }
            // A stored language missing from the list leaves no item selected and raises
            // InvalidLanguage with that value.
            if (!selected)
            {
                Page.Validators.Add(new FailedValidation(
                    "InvalidLanguage", UserPreference.Language));
            }

            // ADD THE DATE FORMAT ITEMS
            ResourceListUtils.PopulateList(DateFormat, "DateFormat", ListItemSort.Text);

            // MAKE SURE THE USER'S DATE FORMAT IS VALID
            selected = false;
            // Matched on text because Save stores the text; the loop stops at the first match.
            foreach (ListItem item in DateFormat.Items)
            {
                if (item.Text == UserPreference.DateFormat)
                {
                    selected = true;
                    item.Selected = true;
                    break;
                }
            }
            // An empty format means none was chosen, so only a non-empty format missing from the
            // list is reported.
            if (!selected && !string.IsNullOrEmpty(UserPreference.DateFormat))
            {
                Page.Validators.Add(new FailedValidation("InvalidDateFormat", UserPreference.DateFormat
                ));
            }
        }
    }
}
