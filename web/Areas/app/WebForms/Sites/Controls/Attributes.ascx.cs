/*
 * Copies the form's code, name, description and address text onto the bound site entity when
 * saved, and looks up whether a typed code already belongs to a site of the current customer.
 */
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public class Sites_Controls_Attributes : UpdateEntityUserControl<Site>
{
    protected TextBox SiteCode;
    protected UniquenessValidator UniquenessValidator;
    protected TextBox SiteName;
    protected TextArea Description;
    protected TextArea Address;

    public override void Save()
    {
        base.Entity.SiteCode = SiteCode.Text;
        base.Entity.SiteName = SiteName.Text;
        base.Entity.Description = Description.Text;
        base.Entity.Address = Address.Text;
    }

    protected string UniquenessValidator_ValidateExportNameUnique(string exportName)
    {
        var siteService = ServiceLocator<CymeVik.Business.Services.ISiteServices>.Instance;
        // The lookup is scoped to the signed-in customer's id, so the same code under another
        // customer is not found here.
        Site site = siteService.GetByCode(CymeVik.Web.UI.Security.CymeVikPrincipal.Current.Session.CustomerId, exportName);
        // Returns null when no site has this code, otherwise that existing site's name.
        return site == null ? null : site.SiteName;
    }
}
