/*
 * Loads the user's display preferences into three drop-downs and a text box on the first request,
 * and writes them back onto UserPreference in Save. Page_Load fills each list from resources and
 * selects the stored value. When a stored language or date format matches no item, it adds a
 * failed validator. Save turns the resolution id into a PageResolution and stores the date format
 * as an empty string for item "0" or when the customer disallows the preference. It also copies
 * the date format to the current login result. Validate always returns true.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Resources;

public class Account_Controls_Preferences : BaseUserControl, IUpdateEntityUserControl
{
    protected System.Web.UI.WebControls.DropDownList PageResolution;
    protected System.Web.UI.WebControls.DropDownList Language;
    protected System.Web.UI.WebControls.DropDownList DateFormat;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NumberOfItemsPerPage;

    protected bool AllowDateFormatPreference
    {
        // Read from the customer cache on each access, keyed by CustomerId.
        get { return CustomerCache.GetValue(CustomerId).AllowDateFormatPreference; }
    }
   
    public void Save()
    {
        // SelectedValue holds the resolution id as text; it is converted to int and looked up with
        // FromId.
        var id = TypeConvert.ChangeType<int>(PageResolution.SelectedValue);
        var userPreference = UserPreference;
        userPreference.PageResolution = CymeVik.Web.UI.Core.PageResolution.FromId(id);

        if (DateFormat.SelectedValue == "0" || !AllowDateFormatPreference)
        {
            // An empty string is what Page_Load treats as the default format and does not report
            // as invalid.
            userPreference.DateFormat = "";
        }
        else
        {
            // The item's text, not its value, is stored, because Page_Load matches date formats by
            // text.
            userPreference.DateFormat = DateFormat.SelectedItem.Text;
        }
        userPreference.Language = Language.SelectedValue;

        userPreference.NumberOfItemsPerPage = TypeConvert.ChangeType<int>(NumberOfItemsPerPage.Text);
        // Copying the format here makes the current session's date format match what was just
        // saved.
        CymeVik.Web.UI.Core.Env.AuthorizationContext.LoginResult.UsersDateFormat = userPreference.DateFormat;

    }
       
    public bool Validate()
    {
        return true;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Lists are filled and selected only on the first load, so postbacks keep the user's
        // current selections.
        if (!IsPostBack)
        {

            ResourceListUtils.PopulateList(Language, "Language");
            ResourceListUtils.PopulateList(PageResolution, "PageResolution", ListItemSort.OriginalOrderByValue);


            PageResolution.SelectedValue = UserPreference.PageResolution.Id.ToString();

            bool languageExist = false;
            if (string.IsNullOrEmpty(UserPreference.Language))
            {
                // An empty language is replaced on the preference itself, so it is then matched
                // against an item whose value is "Default".
                UserPreference.Language = "Default";
            }
            // Languages are matched by Value, unlike date formats, which are matched by Text, and
            // this loop has no break.
            foreach (ListItem item in Language.Items)
            {
                if (item.Value == UserPreference.Language)
                {
                    languageExist = true;
                    item.Selected = true;
                }
            }
            if (!languageExist)
            {
                // An unmatched language leaves no item selected and is reported with the stored
                // value.
                Page.Validators.Add(new FailedValidation("InvalidLanguage", UserPreference.Language));
            }

            ResourceListUtils.PopulateList(DateFormat, "DateFormat", ListItemSort.OriginalOrderByValue);
            bool dateFormatsExist = false;
            foreach (ListItem item in DateFormat.Items)
            {
                if(item.Text == UserPreference.DateFormat)
                {
                    dateFormatsExist = true;
                    item.Selected =true;
                    break;
                }
            }
            // A null or empty (default) format is not reported. Any other value must match an item's
            // text or it raises InvalidDateFormat.
            if(!dateFormatsExist && !string.IsNullOrEmpty(UserPreference.DateFormat))
            {
                Page.Validators.Add(new FailedValidation("InvalidDateFormat", UserPreference.DateFormat));
            }
        }
    }
}
