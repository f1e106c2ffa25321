/*
 * Edit form for a Site's code, name, description and address. Save only copies the four text boxes
 * onto the shared Entity. Sites_Update.OnSave calls it before SiteManager.UpdateData persists the
 * change. The uniqueness validator asks SiteManager for the site that already has a given code
 * under the current customer.
 */
using CymeVik.Business.Sites;
using CymeVik.Business.Tags;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Input.TreeViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.Data.Dao.Contracts;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Constraints;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;

public partial class Sites_Controls_Attributes : UpdateEntityUserControl<Site>
{
	protected TextBox SiteCode;
	protected UniquenessValidator UniquenessValidator;
	protected TextBox SiteName;
	protected TextArea Description;
	protected TextArea Address;

	/// <summary>
	/// Nothing is persisted here; the hosting page must call this before it writes Entity, or the
	/// typed values are lost.
	/// </summary>
	public override void Save()
	{
		var siteRow = Entity;
		siteRow.SiteCode = SiteCode.Text;
		siteRow.SiteName = SiteName.Text;
		siteRow.Description = Description.Text;
		siteRow.Address = Address.Text;
	}

	/// <summary>
	/// The value to check is looked up as a site code, scoped to the signed-in customer so that
	/// codes are compared only within one customer.
	/// </summary>
	protected string UniquenessValidator_ValidateExportNameUnique(string exportName)
	{
		return SiteManager.GetSiteNameByCode(SessionManager.AuthorizationContext.CustomerId, exportName);
	}
}
