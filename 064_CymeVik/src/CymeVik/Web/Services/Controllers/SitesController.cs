/*
 * Serves site endpoints: get, create, edit and delete a customer's sites, list a customer's or a
 * project's sites, and list a project's sites optionally narrowed by GetProjectSitesWithNoPortal.
 * Every action reaches ISiteServices through ServiceLocator and maps sites to SiteModel. The
 * customer-route list decides access in ValidateGetListPermissions instead of through a fixed
 * permission, so a project allowing anonymous data entry can be listed with no signed-in user.
 * Create and edit pass the current principal's user id to Update.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers
{
    public class SitesController : ApiController
    {
        #region Requests
        /// <summary>
        ///     Deletes a given site
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditCustomer)]
        [Route("customers/{customerId:int}/sites/{siteId:int}")]
        public void Delete(int customerId, int siteId)
        {
            // The customer id is passed along with the site id, and Get likewise checks that the
            // site belongs to the customer.
            ServiceLocator<ISiteServices>.Instance.Delete(customerId, siteId);
        }

        /// <summary>
        ///     Gets a site with a given id
        /// </summary>
        [CymeVikAuthorize(UserPermission.CustomerAdministrator)]
        [Route("customers/{customerId:int}/sites/{siteId:int}")]
        public SiteModel Get(int customerId, int siteId)
        {
            // Membership is checked against the customer's own site list before the site is loaded
            // by id alone. A site id from another customer fails here with NotAuthorizedException
            // rather than being returned.
            if (!ServiceLocator<ISiteServices>.Instance.GetSites(customerId).Any(s => s.SiteId == siteId))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "Not in customer", UserPermission.CustomerAdministrator);

            var site = ServiceLocator<ISiteServices>.Instance.Get(siteId);
            return new SiteModel(site);
        }

        /// <summary>
        ///     Gets a list of all sites in a given customer
        /// </summary>
        [CymeVikAuthorize(Secure = false, AuthorizeThread = true, AllowAuthorizeToFail = true, Validate = true)]
        [Route("customers/{customerId:int}/sites")]
        public IEnumerable<SiteModel> GetList(int customerId, int? projectId = null)
        {
            // Runs before any site is read, so a caller failing the checks gets an exception and
            // no data.
            ValidateGetListPermissions(customerId, projectId);

            IEnumerable<Site> sites;

            // When a projectId is given, the project's sites are returned and customerId is used
            // only for the permission check.
            if (projectId != null)
                sites = ServiceLocator<ISiteServices>.Instance.GetProjectSites(projectId.Value);
            else
                sites = ServiceLocator<ISiteServices>.Instance.GetSites(customerId);

            return sites.Select(site => new SiteModel(site));
        }

        /// <summary>
        ///     Gets a list of all sites in a given project
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditProject, UserPermission.ScreenEditData, UserPermission.EditSiteProjectAssociations, UserPermission.ManageProjectSites)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/sites")]
        public IEnumerable<SiteModel> GetList(int customerId, int projectId, bool excludeSitesUsedByPortals = false, int? portalIdToIgnore = null)
        {

            var sites = ServiceLocator<ISiteServices>.Instance.GetProjectSites(projectId: projectId);
            
            // Without the flag every project site is returned and portalIdToIgnore has no effect.
            if (excludeSitesUsedByPortals)
            {
                // portalIdToIgnore is passed through unchanged and stays null when the caller
                // omits it.
                var filteredSiteIds = ServiceLocator<ISiteServices>.Instance.GetProjectSitesWithNoPortal(
                        projectId: projectId, 
                        portalIdToIgnore: portalIdToIgnore)
                    .Select(v => v.EntityId);
                
                // Keeps only project sites whose SiteId appears among the EntityId values returned
                // above. For example, with project sites 1, 2 and 3 and returned ids 2 and 3,
                // sites 2 and 3 remain.
                sites = sites.Where(v => filteredSiteIds.Contains(v.SiteId));
            }
            
            return sites.Select(site => new SiteModel(site));
        }

        /// <summary>
        ///     Creates a new site in a given customer
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditCustomer)]
        [Route("customers/{customerId:int}/sites")]
        public NewEntityModel Post(int customerId, SiteModel site)
        {
            var entity = site.ToBusinessObject(customerId);
            // The acting user's id is passed along with the site.
            ServiceLocator<ISiteServices>.Instance.Update(CymeVikPrincipal.Current.UserId, entity);

            // SiteId and RowVersion are read after Update, so any values the save assigned to the
            // entity reach the caller.
            return new NewEntityModel(entity.SiteId, entity.RowVersion);
        }

        /// <summary>
        ///     Edits an existing site
        /// </summary>
        [CymeVikAuthorize(UserPermission.EditCustomer)]
        [Route("customers/{customerId:int}/sites/{siteId:int}")]
        public UpdatedEntityModel Put(int customerId, int siteId, SiteModel site)
        {
            // The site id is taken from the route, not from the body, so the route decides which
            // site is edited.
            var entity = site.ToBusinessObject(customerId, siteId);
            ServiceLocator<ISiteServices>.Instance.Update(CymeVikPrincipal.Current.UserId, entity);

            return new UpdatedEntityModel(entity.RowVersion);
        }
        #endregion

        /// <summary>
        /// Picks the access rule by case. With no projectId, or a projectId with no cached project
        /// value, the caller needs CustomerAdministrator on the customer. With a project that
        /// allows anonymous data entry, no check is made. With any other project, the caller needs
        /// a project role on that customer and project. Each case that needs a check throws
        /// UnableToAuthenticate when there is no security context.
        /// </summary>
        private void ValidateGetListPermissions(int customerId, int? projectId)
        {
            // The null-conditional lets anonymous callers reach the anonymous-project case instead
            // of failing here.
            var securityContext = CymeVikPrincipal.Current?.SecurityContext;
            var projectValue = projectId == null ? null : ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId.Value);
            
            if (projectValue == null)
            {
                if (securityContext == null)
                    throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());

                if (!securityContext.HasAnyAccess(true, false, false, customerID: customerId, permissions: UserPermission.CustomerAdministrator))
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "Not in customer", UserPermission.CustomerAdministrator);
            }
            else
            {
                // The return comes before the security-context test, so this is the only case that
                // accepts a caller with no principal.
                if (projectValue.AnonymousDataEntry)
                    return;
                
                if (securityContext == null)
                    throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
                
                if (!securityContext.HasAnyAccess(true, true, false, customerID: customerId, projectID: projectId, permissions: UserPermission.ProjectRoles))
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "No project role in non-anonymous project", UserPermission.ProjectRoles);
            }            
        }
    }
}
