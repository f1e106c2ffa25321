/*
 * Edits a customer's settings: name, description, reference id template, password policy numbers,
 * several flags, default date format and license key. On the first request, Page_Load fills the
 * date format list from resources and selects the item whose text equals the stored format. If a
 * stored format has no match, it adds a failed validation. Validate checks name uniqueness and the
 * reference id template before deferring to the base checks. Save copies the control values into
 * Entity, storing blank optional text as null and converting numbers with TypeConvert.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.Customers;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Resources;

public partial class Customers_Controls_Attributes : UpdateEntityUserControl<Customer>
{
	#region Page Controls
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox CustomerName;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextArea DescriptionText;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ReferenceIdTemplate;
	protected System.Web.UI.WebControls.CheckBox IsReferenceIdEditAllowed;
	protected System.Web.UI.WebControls.CheckBox DataEntryOnlyCustomer;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MinimumPasswordLength;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DaysPasswordIsValid;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox PasswordNonRepeatCount;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox FailedLoginAttemptsAllowed;
	protected System.Web.UI.WebControls.CheckBox AllowRawImportExport;
	protected System.Web.UI.WebControls.CheckBox HideInaccessibleUniversalVariables;
	protected System.Web.UI.WebControls.DropDownList DefaultDateFormat;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextArea LicenseKey;
	protected CymeVik.Web.UI.Controls.Validators.LicenseKeyValidator LicenseKeyValidator;
	#endregion
	#region Overriden Methods

	public override void Save()
	{
		// Entity is read once and then updated through this local reference.
		var entity = Entity;

		entity.AllowRawImportExport = AllowRawImportExport.Checked;
		entity.CustomerName = CustomerName.Text;
		// Blank or whitespace-only text is stored as null, not as an empty string.
		entity.Description = string.IsNullOrWhiteSpace( DescriptionText.Text ) ? null : DescriptionText.Text;
		entity.DaysPasswordIsValid = TypeConvert.ChangeType<int>( DaysPasswordIsValid.Text );
		entity.FailedLoginAttemptsAllowed = TypeConvert.ChangeType<int>( FailedLoginAttemptsAllowed.Text );
		entity.HideInaccessibleUniversalVariables = HideInaccessibleUniversalVariables.Checked;
		entity.IsReferenceIdEditAllowed = IsReferenceIdEditAllowed.Checked;
		entity.DataEntryOnlyCustomer = DataEntryOnlyCustomer.Checked;
		// The item's text is stored, not its value; Page_Load matches on that same text. The item
		// whose value is "0" means no format, so choosing it stores null.
		entity.DefaultDateFormat = DefaultDateFormat.SelectedItem.Text;
		if ( DefaultDateFormat.SelectedValue == "0" )
		{
			entity.DefaultDateFormat = null;
		}
		entity.LicenseKey = string.IsNullOrWhiteSpace( LicenseKey.Text ) ? null : LicenseKey.Text;
		entity.MinimumPasswordLength = TypeConvert.ChangeType<int>( MinimumPasswordLength.Text );
		entity.PasswordNonRepeatCount = TypeConvert.ChangeType<int>( PasswordNonRepeatCount.Text );
		entity.ReferenceIdTemplate = string.IsNullOrWhiteSpace( ReferenceIdTemplate.Text ) ? null : ReferenceIdTemplate.Text;
	}
	#endregion

	#region Method
	protected void Page_Load( object sender, EventArgs e )
	{
		// Runs only on the first request, so postbacks keep the user's current selection.
		if ( !IsPostBack )
		{
			var entity = Entity;

			// Fills the list from the "DateFormat" resource set, sorted by text.
			ResourceListUtils.PopulateList(
						DefaultDateFormat,
						"DateFormat",
						ListItemSort.text );

			// Always select the proper default date format in case the access of the exported data changes.
			bool isListItemDefaultDateFormatFound = false;
			foreach ( ListItem item in DefaultDateFormat.Items)
			{
				if ( item.Text == entity.DefaultDateFormat )
				{
					isListItemDefaultDateFormatFound = true;
					item.Selected = true;
					break;
				}
			}

			// If there is not a list item match then show that the default export date format is invalid
			if ( !isListItemDefaultDateFormatFound && entity.DefaultDateFormat != null )
			{
				Page.Validators.Add( new FailedValidation( "InvalidDateFormat", entity.DefaultDateFormat ) );
			}
		}
	}

	public override bool Validate()
	{
		// An empty name skips the uniqueness lookup. The trimmed text is compared with the stored
		// name, so an unchanged name never queries CustomerManager. For example, a stored "Alpha"
		// and typed " Alpha " are treated as unchanged.
		if (!string.IsNullOrEmpty ( CustomerName.Text) )
		{
			string customerNameText = CustomerName.Text.Trim();
			if ( customerNameText != Entity.CustomerName)
			{
				bool isCustomerNameUsed = CustomerManager.IsCustomerNameUsed( customerNameText );
				if ( isCustomerNameUsed )
				{
					Page.Validators.Add( new FailedValidation( "CustomerNameMustBeUnique", customerNameText ) );
					// Returns early, so template errors are not reported in the same pass as a
					// duplicate name.
					return false;
				}
			}
		}

		// The raw template text is checked, even when blank.
		var validationMessages = Entity.GetReferenceIdTemplateErrors( ReferenceIdTemplate.Text );
		if ( validationMessages.Count > 0 )
		{
			Page.Validators.Add( new FailedValidation( validationMessages ) );
			return false;
		}

		// The base validation runs only after both custom checks pass.
		return base.Validate();
	}
	#endregion
}
