/*
 * Edits a Site: Save writes the SiteCode, SiteName, Description and Address box texts onto Entity,
 * and a validator callback looks up a site name by code.
 */
using CymeVik.Business.Sites;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;

public partial class Sites_Controls_Attributes : UpdateEntityUserControl<Site>
{
    #region IEntityUpdateControl<T>

    /// <summary>
    /// Saves the entity.
    /// </summary>
    public override void Save()
    {
        Site entity = Entity;
        entity.SiteCode = SiteCode.Text;
        entity.SiteName = SiteName.Text;
        entity.Description = Description.Text;
        entity.Address = Address.Text;
    }

    #endregion

    protected string UniquenessValidator_ValidateExportNameUnique(string exportName)
    {
        // The lookup is scoped to the session's customer, passing the checked value as the site
        // code.
        return SiteManager.GetSiteNameByCode(SessionManager.AuthorizationContext.CustomerId, exportName);

    }
}
