using System;
using System.Collections.Generic;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Value;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using User = CymeVik.Business.Security.User;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectAccountsController : ApiController
    {
        /// <remarks>
        /// For SUBJECT (users with this role sign into the SubjectPortal)
        /// </remarks>
        [CymeVikAuthorize(UserRole.Subject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/account")]
        public SubjectAccountModel Get(int projectId, int subjectId)
        {
            // A null user means this subject has no account in this project, so the lookup fails
            // with KeyNotFound naming the subject id.
            User user = ServiceLocator<IUserServices>.Instance.Get(projectId, subjectId);
            if (user == null)
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError(string.Format("SubjectId: {0}", subjectId)));
            }
            
            // The cached project settings decide whether the returned model exposes the subject's
            // name.
            ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            return new SubjectAccountModel(user, projectValue.IsSubjectNameShown);
        }

        /// <remarks>
        /// * For SUBJECT* (users with this role sign into the SubjectPortal)
        /// Used to unlock an account or change a subject account's password for when a subject submits a HasForgottenPassword subject task
        /// </remarks>
        [CymeVikAuthorize(UserRole.PrimaryLogon, UserRole.Subject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/account")]
        public SubjectAccountModel Patch(int customerId, int projectId, int subjectId, AccountPatchModel patchModel)
        {
            // Patch needs both a user id for the subject and proof that the subject belongs to
            // this project. If either is missing, the request fails with KeyNotFound before any
            // change is made.
            IUserServices userServices = ServiceLocator<IUserServices>.Instance;
            int? userId = userServices.GetUserIdFromSubjectId(subjectId);
            if (! userId.HasValue || userServices.Get(projectId, subjectId) == null)
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError(string.Format("SubjectId: {0}", subjectId)));
            }

            // isAdmin is true only when the caller holds a Subject role assignment for this exact
            // customer and project. It gates both unlocking and a password change made without the
            // old password.
            bool isAdmin = CymeVikPrincipal.Current.HasRoleAssignment(UserRole.Subject, customerId, projectId);

            // Only an explicit Locked = false does anything here. A null or true value leaves the
            // lock state unchanged.
            if (patchModel.Locked.HasValue && !patchModel.Locked.Value)
            {
                if (!isAdmin)
                {
                    throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(new[] { UserRole.Subject }));
                }

                userServices.UnlockAccount(userId.Value);
            }

            // A null or empty NewPassword skips the password step, so a patch can unlock the
            // account without touching the password.
            if (!string.IsNullOrEmpty(patchModel.NewPassword))
            {
                IList<CymeVikError> errors;
                // With no old password, the change is recorded against the current principal's
                // user id and is refused unless isAdmin. Otherwise the subject's old password is
                // passed to the service.
                if (string.IsNullOrEmpty(patchModel.OldPassword))
                {
                    if (!isAdmin)
                    {
                        throw new Exception("Original password cannot be null");
                    }

                    errors = userServices.ChangePassword(CymeVikPrincipal.Current.UserId, userId.Value, patchModel.NewPassword);
                }
                else
                {
                    errors = userServices.ChangePassword(userId.Value, patchModel.OldPassword, patchModel.NewPassword);
                }

                // Any returned errors abort the request with all of them. An unlock already done
                // above is not undone.
                if (errors.Count > 0)
                {
                    throw new WebApiException(errors);
                }
            }
            // The response is re-read through Get, so it reflects the stored state after the
            // patch.
            return Get(projectId, subjectId);
        }

        /// <remarks>
        /// * For PRINCIPAL STUDY COORDINATOR*
        /// Illogically named POST but supports updates AND creates
        /// Update can change the subject's email address, username, and pin. These changes are done through PortalAdmin if the subject is creating their own account
        /// </remarks>
        [CymeVikAuthorize(UserRole.Subject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/account")]
        public SubjectAccountModel Post(int customerId, int projectId, int subjectId, SubjectAccountModel model)
        {
            return SaveUser(customerId, projectId, subjectId, model);
        }
        
        /// <remarks>
        /// * For PRINCIPAL STUDY COORDINATOR*
        /// Illogically named PUT but supports updates AND creates
        /// Update can change the subject's email address, username, and pin. These changes are done through PortalAdmin if the subject is creating their own account
        /// </remarks>
        [CymeVikAuthorize(UserRole.Subject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/account")]
        public SubjectAccountModel Put(int customerId, int projectId, int subjectId, SubjectAccountModel model)
        {
            return SaveUser(customerId, projectId, subjectId, model);
        }

        /// <summary>
        /// Post and Put share this path. Both send the object to Update, acting as the current
        /// principal.
        /// </summary>
        private static SubjectAccountModel SaveUser(int customerId, int projectId, int subjectId, SubjectAccountModel model)
        {
            ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            // Projects with neither subject portals nor a legacy portal refuse account data
            // outright.
            if (!projectValue.HasSubjectPortalsOrLegacyPortal)
            {
                throw new Exception("Cannot add account information if project does not allow subjects to enter data");
            }

            User user = model.ToBusinessObject(customerId, projectId, subjectId);

            ServiceLocator<IUserServices>.Instance.Update(CymeVikPrincipal.Current.UserId, user, false, true);

            // The response is built from the object passed to Update, not re-read from storage.
            return new SubjectAccountModel(user, projectValue.IsSubjectNameShown);
        }
    }
}
