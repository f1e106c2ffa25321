/*
 * Manages portal user accounts: administrators read and update them, while an unauthenticated
 * caller may register one through a portal that allows registration. Post builds a subject with a
 * default user, copies names only when the project shows subject names, hashes the password, and
 * checks that the portal's site may screen or enroll a subject before calling
 * UpdateSubjectAndAddToProject. Put runs the password change, the optional subject-name update and
 * the user update inside one SqlContext, passing any exception to that context. UpdateSubjectName
 * edits the subject row through SubjectDAO and stamps each changed column with the updating user.
 */
#region Namespaces

using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using CymeVik.Business.Core;
using CymeVik.Business.Portals;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Data.Xsd;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;


#endregion Namespaces

namespace CymeVik.Web.Services.Controllers.PortalApi
{
	[RouteBase("api")]
	[MapAuthorizationParameter(EntityType.User, "id")]
	public class ApiAccountsController : ApiController
	{
		// GET: {customerId}/projects/{projectId}/portals/{portalId}/accounts/{userId}
		[CymeVikAuthorize(UserPermission.AdministratorAccess)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts/{userId:int}")]
		public ApiAccountModel Get(int customerId, int projectId, int portalId, int userId)
		{
			var user = ServiceLocator<IUserServices>.Instance.Get(userId, true);
			return new ApiAccountModel(user);
		}


		// POST: {customerId}/projects/{projectId}/portals/{portalId}/accounts
		[CymeVikAuthorize(AuthorizeThread=false, Secure=false)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts")]
		public ApiNewEntityModel Post(int customerId, int projectId, int portalId, ApiAccountModel account)
		{
			var portal = CymeVikWebApiCache.Instance.GetPortal(portalId);

			// Registration is refused both when the portal disallows it and when the portal takes
			// anonymous data entry; both cases raise the same error.
			if (!portal.AllowRegistration || portal.AllowAnonymousDataEntry)
				   throw new WebApiException(ErrorDefinition.Legacy.PortalAccountCreationNotAllowed.ToError());

			// The project is taken from the portal's own ProjectId, not from the route's
			// projectId.
			var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);

			// create subject.
			var subject = ServiceLocator<ISubjectServices>.Instance.CreateWithDefaultUser(customerId);

			// When the project hides subject names, the name fields sent in the request are
			// dropped.
			if (project.IsSubjectNameShown)
			{
				subject.FirstName = account.FirstName;
				subject.MiddleInitial = account.MiddleInitial;
				subject.LastName = account.LastName;
			}

			subject.User.Username = account.Username;
			subject.User.EmailAddress = account.EmailAddress;
			// The plain password is passed to SetAndHashPassword and not assigned directly.
			subject.User.SetAndHashPassword(account.Password);

			// This check runs before UpdateSubjectAndAddToProject, so a refused screening or
			// enrollment stops the request before that save.
			var screenError = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(
									project.ProjectId, portal.SiteId,
									project.AreSubjectsScreened,
									false
								);

			if (screenError != null)
				throw new WebApiException(screenError);

			ServiceLocator<ISubjectServices>.Instance.UpdateSubjectAndAddToProject(portal, subject, project);

			// LastUpdateDate is read with .Value, so it must be set by the time the save above
			// returns, or this line throws.
			return new ApiNewEntityModel(subject.User.UserId, subject.User.LastUpdateDate.Value);
		}


		// PUT: {customerId}/projects/{projectId}/portals/{portalId}/accounts/{userId}
		[CymeVikAuthorize(UserPermission.AdministratorAccess)]
		[Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts/{userId:int}")]
		public ApiUpdatedEntityModel Put(int customerId, int projectId, int portalId, int userId, ApiAccountModel account)
		{
			// Route values overwrite any CustomerId and Id in the body before conversion, so the
			// business object targets the user named in the URL.
			account.CustomerId = customerId;
			account.Id = userId;

			var user = account.ToBusinessObject();
			var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            var service = ServiceLocator<IUserServices>.Instance;

            // The password change, the subject-name update and the user update all receive this
            // one context.
            using (var context = new SqlContext(true))
            {
                try
                {
                    // change password (if provided)
                    if (!string.IsNullOrEmpty(account.Password))
                    {
                        // userId is passed both as the user making the change and as the user
                        // changed.
                        var errors = service.ChangePassword(userId, userId, account.Password, context);
                        if (errors != null && errors.Count > 0)
                            throw new WebApiException(errors);
                    }
                    // Subject names are written only when the project shows them and the body
                    // carries a SubjectId.
                    if (project.IsSubjectNameShown)
                    {
                        // update subject name (subject will not be shown on UI)
                        if (account.SubjectId.HasValue)
                            UpdateSubjectName(userId, account.SubjectId.Value, account.FirstName, account.MiddleInitial, account.LastName, context);
                    }
                    // update user
                    service.Update(userId, user, allowUpdateUsername: false, allowPasswordNeedToChangeReset: false, allowSubjectNameUpdate: project.IsSubjectNameShown, updatingForProjectId: projectId, updatingProjectUserProfile: false, context: context);
                }
                catch (Exception ex)
                {
                    // Any failure, including the WebApiException raised for password errors, is
                    // passed to context.HandleException rather than leaving the block directly.
                    context.HandleException(ex);
                }
            }

            // Returns LastUpdateDate from the object built from the request and passed to
            // service.Update.
            return new ApiUpdatedEntityModel(user.LastUpdateDate);
        }


        // Private Methods...........

        private static void UpdateSubjectName(int lastUpdateUserId, int subjectId, string firstName, string middleInitial, string lastName, SqlContext context)
        {
            var dataSet = SubjectDAO.SelectData(context, subjectId, false);

            // Both zero rows and several rows count as failure; exactly one subject row is
            // expected.
            if (dataSet.Subject.Count != 1)
                throw new Exception("Could not find subject record associated with this user record");

            var row = dataSet.Subject[0];
            // Each call names the LastUpdateUserId column and the user along with the target
            // column; Put passes the account's own userId here.
            row.SetStringValue(dataSet.Subject.FirstNameColumn, firstName, dataSet.Subject.LastUpdateUserIdColumn, lastUpdateUserId);
            row.SetStringValue(dataSet.Subject.MiddleInitialColumn, middleInitial, dataSet.Subject.LastUpdateUserIdColumn, lastUpdateUserId);
            row.SetStringValue(dataSet.Subject.LastNameColumn, lastName, dataSet.Subject.LastUpdateUserIdColumn, lastUpdateUserId);

            // The write goes through the same context as the rest of Put.
            SubjectDAO.UpdateData(context, dataSet);
        }


    }
}
