/*
 * Edits a customer's settings. On first load, Page_Load fills the date format list and selects the
 * entries that match the customer. Validate checks the form values in a fixed order and stops at
 * the first failure. It reports the failure by adding a FailedValidation to the page's validators
 * and returning false, and it calls the base validation only when all its own checks pass. Save
 * writes every control back onto the entity and converts the numeric text fields itself, so those
 * fields must hold numbers by the time it runs.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.Customers;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Resources;

public class Customers_Controls_Attributes : UpdateEntityUserControl<Customer>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox CustomerName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea DescriptionText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SessionTimeout;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceIdTemplate;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox TemplatePrefixList;
    protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop ReferenceIdGenerationRuleDrop;
    protected CheckBox IsReferenceIdEditAllowed;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox AccountInactivityAllowedDays;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MinimumPasswordLength;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DaysPasswordIsValid;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox PasswordNonRepeatCount;
    protected CheckBox PasswordRequiresLowerCase;
    protected CheckBox PasswordRequiresUpperCase;
    protected CheckBox PasswordRequiresNumber;
    protected CheckBox PasswordRequiresSymbol;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MultiFactorAuthenticationExpirationDays;
    protected CheckBox SubjectMultiFactorAuthenticationRequired;
    protected CheckBox UserMultiFactorAuthenticationRequired;
    protected CheckBox HideInaccessibleUniversalVariables;
    protected DropDownList DefaultDateFormat;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea LicenseKey;
    protected LicenseKeyValidator LicenseKeyValidator;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox AbVersion;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea ThemeCss;

    #region UpdateEntityUserControl Methods

    public override void Save()
    {
        Customer entity = Entity;

        entity.AbVersion = AbVersion.Text;
        // Converted to a nullable int, unlike the other numeric fields, which are converted to
        // int.
        entity.AccountInactivityAllowedDays = TypeConvert.ChangeType<int?>(AccountInactivityAllowedDays.Text);
        entity.CustomerName = CustomerName.Text;
        entity.Description = DescriptionText.Text;
        entity.DaysPasswordIsValid = TypeConvert.ChangeType<int>(DaysPasswordIsValid.Text);
        entity.HideInaccessibleUniversalVariables = HideInaccessibleUniversalVariables.Checked;        
        entity.IsReferenceIdEditAllowed = IsReferenceIdEditAllowed.Checked;

        // The selected item's text, not its value, is stored as the format. An item whose value is
        // "0" stores null instead.
        entity.DefaultDateFormat = DefaultDateFormat.SelectedItem.Text;
        if (DefaultDateFormat.SelectedValue == "0")
        {
            entity.DefaultDateFormat = null;
        }
        entity.LicenseKey = LicenseKey.Text;
        entity.MultiFactorAuthenticationExpirationDays = TypeConvert.ChangeType<int>(MultiFactorAuthenticationExpirationDays.Text);        
        entity.SubjectMultiFactorAuthenticationRequired = SubjectMultiFactorAuthenticationRequired.Checked;
        entity.UserMultiFactorAuthenticationRequired = UserMultiFactorAuthenticationRequired.Checked;
        entity.MinimumPasswordLength = TypeConvert.ChangeType<int>(MinimumPasswordLength.Text);
        entity.PasswordNonRepeatCount = TypeConvert.ChangeType<int>(PasswordNonRepeatCount.Text);
        entity.PasswordRequiresLowerCase = PasswordRequiresLowerCase.Checked;
        entity.PasswordRequiresUpperCase = PasswordRequiresUpperCase.Checked;
        entity.PasswordRequiresNumber = PasswordRequiresNumber.Checked;
        entity.PasswordRequiresSymbol = PasswordRequiresSymbol.Checked;
        // The selected value is parsed and cast straight to the enum. int.Parse throws if the
        // value is not an integer.
        entity.ReferenceIdGenerationRule = (ReferenceIdGenerationRule)int.Parse(ReferenceIdGenerationRuleDrop.SelectedValue);
        entity.ReferenceIdTemplate = ReferenceIdTemplate.Text;

        string sessionText = SessionTimeout.Text;
        // An empty timeout leaves the stored SessionTimeoutMinutes unchanged rather than clearing
        // it.
        if (!string.IsNullOrEmpty(sessionText))
        {
            entity.SessionTimeoutMinutes = int.Parse(sessionText);
        }

        entity.TemplatePrefixList = TemplatePrefixList.Text;
        entity.ThemeCss = ThemeCss.Text;
    }

    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, so a posted-back selection is not overwritten by the
        // stored one.
        if (!IsPostBack)
        {
            var customer = Entity;
            ResourceListUtils.PopulateList(DefaultDateFormat, "DateFormat", ListItemSort.Value);
            bool validFormat = false; 
            // Matching uses the list item text, the same text that Save stores. The first match is
            // selected.
            foreach (ListItem li in DefaultDateFormat.Items)
            {
                if (li.Text == customer.DefaultDateFormat)
                {
                    validFormat = true;
                    li.Selected = true;
                    break;
                }
            }
            ReferenceIdGenerationRuleDrop.SelectedValue = ((int)Entity.ReferenceIdGenerationRule).ToString();

            // A stored format missing from the list is reported as a failed validation. A null
            // format is not reported.
            if (!validFormat && customer.DefaultDateFormat != null)
            {
                Page.Validators.Add(new FailedValidation("InvalidDateFormat", customer.DefaultDateFormat));
            }
        }
    }

    public override bool Validate()
    {
        // The trimmed name is compared with the stored name, and the lookup is skipped when they
        // are equal, so saving a customer under its unchanged name passes.
        if (!string.IsNullOrEmpty(CustomerName.Text))
        {
            var name = CustomerName.Text.Trim();

            if (name != Entity.CustomerName && CustomerManager.IsCustomerNameUsed(name))
            {
                Page.Validators.Add(new FailedValidation("CustomerNameMustBeUnique", name));
                return false;
            }
        }

        // This check and the next one together require the template's prefix tag and a non-blank
        // prefix list to be both present or both absent.
        if (IdGenerationUtils.ContainsPrefixTag(ReferenceIdTemplate.Text) && string.IsNullOrWhiteSpace(TemplatePrefixList.Text))
        {
            Page.Validators.Add(new FailedValidation(new ValidationMessage("TemplatePrefixListCannotBeNull")));
            return false;
        }

        if (!IdGenerationUtils.ContainsPrefixTag(ReferenceIdTemplate.Text) && !string.IsNullOrWhiteSpace(TemplatePrefixList.Text))
        {
            Page.Validators.Add(new FailedValidation(new ValidationMessage("IdTemplateMustHavePrefix")));
            return false;
        }

        // The minimum is 15 minutes: 10 fails and 15 passes. Text that is not an integer makes
        // int.Parse throw here.
        if (!string.IsNullOrEmpty(SessionTimeout.Text) && int.Parse(SessionTimeout.Text) < 15)
        {
            Page.Validators.Add(new FailedValidation(new ValidationMessage("SessionTimeoutTooShort", 15)));
            return false;
        }

        // The entity itself produces the prefix list and template errors. All errors of each kind
        // are reported together as one failure.
        List<ValidationMessage> prefixErrors = Entity.GetTemplatePrefixErrors(TemplatePrefixList.Text);
        if (prefixErrors.Count > 0)
        {
            Page.Validators.Add(new FailedValidation(prefixErrors));
            return false;
        }

        List<ValidationMessage> templateErrors = Entity.GetReferenceIdTemplateErrors(ReferenceIdTemplate.Text);
        if (templateErrors.Count > 0)
        {
            Page.Validators.Add(new FailedValidation(templateErrors));
            return false;
        }

        // Reached only when every check above passes.
        return base.Validate();
    }

}
