using CymeVik.Business.Config;
using CymeVik.Business.Intervals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// API method supporting the management of subject accounts.
    /// </summary>
    [MapAuthorizationParameter(EntityType.PortalUser, "id")]
    [RouteBase("api")]
    public class ApiAccountsController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Reads the subject account.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="portalId">The portal identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns>The subject account.</returns>
        [CymeVikAuthorize(new[] { UserRole.Subject })]
        [System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts/{userId:int}")]
        public ApiAccountModel Get(int customerId, int projectId, int portalId, int userId)
        {
            // Only userId selects the record; the customer, project and portal route segments take
            // no part in the lookup.
            return new ApiAccountModel(ServiceLocator<IUserServices>.Instance.Get(userId));
        }

        /// <summary>
        /// Creates a subject account.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="portalId">The portal identifier.</param>
        /// <param name="account">The account model.</param>
        /// <returns>The identifier and lastupdatedate associated with the account.</returns>
        [CymeVikAuthorize(new UserRole[] { }, Secure = false)]
        [System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts")]
        public ApiNewEntityModel Post(int customerId, int projectId, int portalId, AccountModel account)
        {
            //Verify that account creation is allowed!
            var portal = CymeVikWebApiCache.Instance.GetPortal(portalId);
            // Creation is refused when the portal disallows registration, and also when it allows
            // anonymous data entry, even if registration is on.
            if (!portal.AllowRegistration || portal.AllowAnonymousDataEntry)
            {
                throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.PortalAccountCreationNotAllowed.ToError());
            }

            //Prep the models for saving...
            var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            // The subject comes with a default user attached, so subjectObj.User can be filled in
            // directly below.
            var subjectObj = ServiceLocator<ISubjectServices>.Instance.CreateWithDefaultUser(customerId);

            //Initially prepare the records to a valid state to satify expectation of AddSubject...
            if (projectValue.IsSubjectNameShown)
            {
                // Names are copied only when the project shows subject names; otherwise the
                // submitted names are dropped.
                subjectObj.FirstName = account.FirstName;
                subjectObj.MiddleInitial = account.MiddleInitial;
                subjectObj.LastName = account.LastName;
            }
            subjectObj.User.Username = account.Username;
            subjectObj.User.EmailAddress = account.EmailAddress;
            subjectObj.User.SetAndHashPassword(account.Password);

            //Verify conditions are correct for adding a new subject...
            var enrollError = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(projectValue.ProjectId, portal.SiteId, projectValue.AreSubjectsScreened, false, null);
            // This check runs before UpdateSubjectAndAddToProject, so a refused enrollment throws
            // before the save call.
            if (enrollError != null)
            {
                throw new WebApiException(enrollError);
            }

            //Save the subject...
            ServiceLocator<ISubjectServices>.Instance.UpdateSubjectAndAddToProject(portal, subjectObj, projectValue);

            //Return value of the new user account...
            return new ApiNewEntityModel(subjectObj.User.UserId, subjectObj.User.LastUpdateDate.Value);
        }

        /// <summary>
        /// Updates a subject account.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="portalId">The portal identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <param name="account">The account model.</param>
        /// <returns>The updated lastupdatedate.</returns>
        [CymeVikAuthorize(new[] { UserRole.Subject })]
        [System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts/{userId:int}")]
        public ApiUpdatedEntityModel Put(int customerId, int projectId, int portalId, int userId, AccountModel account)
        {
            // Route values overwrite any Id or CustomerId sent in the body, so the URL decides
            // which account is updated.
            account.CustomerId = customerId;
            account.Id = userId;

            var obj = account.ToBusinessObject(projectId);

            // The acting user comes from the current principal and is passed separately from the
            // account being updated.
            ServiceLocator<IUserServices>.Instance.Update(CymeVikPrincipal.Current.UserId, obj, false, false);

            return new ApiUpdatedEntityModel(obj.LastUpdateDate);
        }
    }
}
