using System;
using DIG.Common.Core.Extensions;
using STX.DataEntry.DataSets;
using CymeVik.Web.UI.Core.Security;
using STX.DataEntry.DataSets.CalcFields;
using CymeVik.Business.CalculatedFields;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Resources.ILS;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using CymeVik.Web.UI.Core.Pages.PopupPages;
using STX.EC.Web.UI;
using System.Web.UI.WebControls;

using System.Web.Profile;

using ASP;
using System.Web.UI;
using System.Web;
using App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Pages;


public partial class Projects_Controls_Attributes : UpdateEntityUserControl<Project>
{
	protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ProjectName;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsInProduction;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextArea LicenseKey;
	protected CymeVik.Web.UI.Controls.Validators.LicenseKeyValidator LicenseKeyValidator;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsReferenceIdExportAllowed;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseProjectSpecificId;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsProjectSpecificIdExportAllowed;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsSubjectNameShown;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsSubjectNameExportAllowed;
	protected DataEntryPanel DataEntryPanel;

	protected new DefaultProfile Profile { get { return (DefaultProfile)Context.Profile; } }
	protected new global_asax ApplicationInstance { get { return (global_asax)Context.ApplicationInstance; } }

	/// <summary>
	/// Gets or sets a value indicating whether [read only].
	/// </summary>
	/// <value><c>true</c> if [read only]; otherwise, <c>false</c>.</value>
	public bool ReadOnly { get; set; }

	/// <summary>
	/// Gets a value indicating whether we should [allow the user to change the IsInProduction which controls allowing sign off].
	/// </summary>
	/// <value><c>true</c> if [allow to be changed]; otherwise, <c>false</c>.</value>
	protected bool AllowIsInProductionToBeChanged
	{
		get
		{
			// Once a project is in production and has subjects, it cannot be taken out of
			// production here; before that the flag can be turned either way unless the control is
			// read only.
			return !this.ReadOnly && (!this.Entity.IsInProduction || !this.Entity.HasSubjects);
		}
	}

	/// <summary>
	/// Attributes Adapter
	/// </summary>
	protected IVariablePanelItemProvider AttributesAdapter
	{
		get
		{
			// The adapter is created once and kept in the data cache under a fixed key, so later
			// reads reuse it instead of building it again.
			if (!DataCache.Contains("DataEntryDataSetAdapter"))
			{
				var adapter = new DataEntryDataSetAdapter(UserId, Entity.ProjectId.Value, null, Entity.ProjectCustomVariable, null);

				DataCache.AddCachedObject("DataEntryDataSetAdapter", adapter);
			}

			return DataCache.GetCachedObject<DataEntryDataSetAdapter>("DataEntryDataSetAdapter");
		}
	}

	/// <summary>
	/// Gets a value indicating whether [have customer license].
	/// </summary>
	/// <value><c>true</c> if [have customer license]; otherwise, <c>false</c>.</value>
	private bool HaveCustomerLicense
	{
		get
		{
			return this.SessionManager.AuthorizationContext.LoginResult.CustomerLicense != null;
		}
	}

	/// <summary>
	/// Saves this instance.
	/// </summary>
	public override void Save()
	{
		var entity = this.Entity;

		entity.ProjectName = this.ProjectName.Text;
		entity.IsInProduction = this.IsInProduction.Checked;
		// When the login brings a customer licence, the project's own key is left as stored and
		// the text box is ignored.
		if (!HaveCustomerLicense)
		{
			entity.LicenseKey = this.LicenseKey.Text;
		}
		entity.IsSubjectNameShown = this.IsSubjectNameShown.Checked;
		entity.IsReferenceIdExportAllowed = this.IsReferenceIdExportAllowed.Checked;
		entity.IsSubjectNameExportAllowed = this.IsSubjectNameExportAllowed.Checked;
		entity.IsProjectSpecificIdExportAllowed = this.IsProjectSpecificIdExportAllowed.Checked;
		// Export flags are copied as they are; no cross-check with UseProjectSpecificId or
		// IsSubjectNameShown is made here.
		entity.UseProjectSpecificId = this.UseProjectSpecificId.Checked;
	}

	/// <summary>
	/// Handles the Load event of the Page control.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
	protected void Page_Load(object sender, EventArgs e)
	{
		if (this.IsPostBack)
		{
			// The panel is bound again on each postback while visible, so its dynamic inputs exist
			// before their posted values are read.
			if (this.DataEntryPanel.Visible)
			{
				this.DataEntryPanel.DataBind();
				ScriptManager.RegisterClientScriptBlock(this, GetType(), "VariablePanelScript", "", true);
			}
		}
	}
}
