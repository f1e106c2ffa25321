/*
 * On the first request, Page_Load fills the language, page resolution and date format lists from
 * resource lists and preselects the values held in UserPreference. When the stored language or a
 * non-null date format has no matching item, it adds a FailedValidation to the page. Save later
 * writes the current selections, the items-per-page text and the welcome-page check box back onto
 * that same UserPreference object.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Profile;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Service;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.UtilityManagers;

/// <summary>
/// Code file for /_Page_Controls_UserAccount/Controls/Preferences.ascx
/// This is the code-behind file for the UserPreferencePanel user control. 
/// </summary>
public class Account_Controls_Preferences : BaseUserControl, IUpdateEntityUserControl
{
    #region Controls

    protected DropDownList PageResolution;
    protected DropDownList Language;
    protected DropDownList DateFormat;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NumberOfItemsPerPage;
    protected CymeVik.Web.UI.Controls.Standard.Label Label1;
    protected System.Web.UI.WebControls.CheckBox ShowWelcomePage;

    #endregion

    #region Event-Handling Methods

    /// <summary>
    /// This is a Load event handler. It will get called when the UserPreferencePanel page is loaded
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The lists are filled and preselected only on the first request; on postback they keep
        // the user's posted choices, which Save then reads.
        if (!IsPostBack)
        {
            // Populate selectables
            ResourceListUtils.PopulateList(Language, "Language");
            ResourceListUtils.PopulateList(PageResolution, "PageResolution", ListItemSort.ByText);
            // The resolution list's values are resolution ids as text, so the stored preference's
            // Id is selected through its string form.
            PageResolution.SelectedValue = UserPreference.PageResolution.Id.ToString();

            // Default to site language
            bool languageFound = false;
            // An empty or null language is replaced on the stored preference itself with
            // "Default", so an unset preference selects the "Default" item if the resource list
            // has one.
            if (string.IsNullOrEmpty(UserPreference.Language))
                UserPreference.Language = "Default";
            foreach (ListItem item in Language.Items)
            {
                // Languages are matched by item value; date formats below are matched by display
                // text.
                if (item.Value == UserPreference.Language)
                {
                    languageFound = true;
                    item.Selected = true;
                }
            }
            if (!languageFound)
            {
                Page.Validators.Add(new FailedValidation("InvalidLanguage", UserPreference.Language));
            }

            // Set initial date format
            ResourceListUtils.PopulateList(DateFormat, "DateFormat", ListItemSort.ByText);
            bool dateFormatFound = false;
            foreach (ListItem item in DateFormat.Items)
            {
                // Matching by text mirrors Save, which stores DateFormat.SelectedItem.Text rather
                // than the item's value.
                if (item.Text == UserPreference.DateFormat)
                {
                    dateFormatFound = true;
                    item.Selected = true;
                    break;
                }
            }
            // A null stored format leaves the list's default selection and reports nothing; only a
            // non-null format missing from the list is reported.
            if(!dateFormatFound && UserPreference.DateFormat != null)
            {
                Page.Validators.Add(new FailedValidation("InvalidDateFormat", UserPreference.DateFormat));
            }

        }

    }
    #endregion

    /// <summary>
    /// Update and overriden methods
    /// </summary>
    public void Save()
    {
        // For example, a selected value of "2" becomes 2, and PageResolution.FromId(2) is stored.
        int resolution = TypeConvert.ChangeType<int>(PageResolution.SelectedValue);
        UserPreference userPreference = UserPreference;
        userPreference.PageResolution = CymeVik.Web.UI.Core.PageResolution.FromId(resolution);
        userPreference.DateFormat = DateFormat.SelectedItem.Text;
        userPreference.Language = Language.SelectedValue;
        userPreference.NumberOfItemsPerPage = TypeConvert.ChangeType<int>(NumberOfItemsPerPage.Text);
        userPreference.ShowWelcomeScreen = ShowWelcomePage.Checked;
    }

    public bool Validate()
    {
        // No checks are made here, so the selections and the items-per-page text reach Save as
        // they are.
        return true;
    }
}
