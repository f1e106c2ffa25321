/*
 * Web API endpoints that read, replace and delete a user's photo, plus one that finds a subject's
 * photo through the subject's user account. Reads open a SqlContext, run permission checks and
 * look up the photo record. They then pass its last update date and file name to
 * HttpUtils.HandleCacheableResource with a factory that streams the stored document. Writes go
 * through Save, which reuses an existing photo's DocumentId so the new document replaces that
 * record. GetSubjectsPhoto can run without a signed-in principal and then builds a security
 * context from supplied credentials.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Documents;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Security;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public partial class UserPhotosController : ApiController
    {
        [CymeVikAuthorize(Secure = false)]
        [Route("users/{userId:int}/photo")]
        public void Delete(int userId)
        {
            // The check comes first, so a refused caller never reaches DeleteUserPhoto.
            ValidateModifyPhotoPermission(nameof(Delete), userId);
            ServiceLocator<IDocumentServices>.Instance.DeleteUserPhoto(userId);
        }

        /// <summary>
        ///     GET: users/{userId}/photo
        /// </summary>
        [CymeVikAuthorize(Secure = false)]
        [Route("users/{userId:int}/photo")]
        public HttpResponseMessage Get(int userId)
        {
            var service = ServiceLocator<IDocumentServices>.Instance;

            // The content factory below captures this context, which stays usable only while this
            // using block is open.
            using (var context = new SqlContext())
            {
                ValidateGetPermissions(userId, context);
                var photo = service.GetUserPhoto(userId, context);
                // A missing photo and a photo without LastUpdateDate are both reported as not
                // found, because the date is needed for the cache handling.
                if (photo?.LastUpdateDate == null) throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"UserID: {userId}"));

                // The document stream is opened only inside the factory handed to the cache
                // helper.
                return HttpUtils.HandleCacheableResource(Request, photo.LastUpdateDate.Value, photo.FileName,
                    response => new StreamContent(service.GetDocumentWithStream(photo.DocumentGlobalId, context)?.Stream));
            }
        }

        /// <summary>
        ///     GET: users/photo
        /// </summary>
        [CymeVikAuthorize(AuthorizeThread = true, AllowAuthorizeToFail = true, Secure = false, Validate = false)]
        [Route("users/photo")]
        public HttpResponseMessage GetSubjectsPhoto(int subjectId, string username = null, string password = null,
            string authenticationCode = null)
        {
            var service = ServiceLocator<IDocumentServices>.Instance;
            // The attribute lets authorization fail, so the principal may be absent; credentials
            // are resolved before any context is opened, and a failed login throws first.
            var securityContext = GetUserSecurityContext(username, password, authenticationCode);

            using (var context = new SqlContext())
            {
                // Both lookups throw KeyNotFound when the subject has no linked user or no
                // customer, so the permission check receives real ids.
                var userId = GetUserIdFromSubjectId(subjectId, context);
                var customerId = GetSubjectsCustomerId(subjectId, context);
                ValidateGetSubjectsPhotoPermissions(securityContext, customerId, userId);
                var photo = service.GetUserPhoto(userId, context);
                if (photo?.LastUpdateDate == null) throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"No photo for Subject Id: {subjectId}"));

                return HttpUtils.HandleCacheableResource(Request, photo.LastUpdateDate.Value, photo.FileName,
                    response => new StreamContent(service.GetDocumentWithStream(photo.DocumentGlobalId, context)?.Stream));
            }
        }



        [CymeVikAuthorize(Secure = false)]
        [Route("users/{userId:int}/photo")]
        public void Put(int userId, UserPhotoPutModel model)
        {
            // model.DocumentId is the global id of the document to attach as the photo.
            ValidateModifyPhotoPermission(nameof(Put), userId);
            Save(userId, model.DocumentId);
        }

        /// <summary>
        /// Builds a document from the global id and tags it with the user. If the user already has
        /// a photo, the save targets its DocumentId. The save is attributed to the current
        /// principal and to the user's primary customer, or 0 when that is null.
        /// </summary>
        private static void Save(int userId, Guid documentGlobalId)
        {
            var services = ServiceLocator<IDocumentServices>.Instance;
            var document = new DataEntryDocument(documentGlobalId) { UserId = userId };

            using (var context = new SqlContext(true))
            {
                // The user lookup, the existing-photo lookup and the save all share this one
                // context.
                var user = ServiceLocator<IUserServices>.Instance.Get(userId, context: context);

                var existingPhoto = services.GetUserPhoto(userId, context);
                if (existingPhoto != null)
                {
                    document.DocumentId = existingPhoto.DocumentId;
                }

                try
                {
                    services.Save(CymeVikPrincipal.Current.UserId, user.PrimaryCustomerId.GetValueOrDefault(), document, context);
                }
                catch (Exception exception)
                {
                    // Failures from the save are passed to the context's HandleException.
                    context.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// True when the caller is the target user. Otherwise it is true only if the caller holds
        /// Administer and ModifyUsers, as checked by HasPermissions, for at least one of the target
        /// user's customers. The first match ends the loop, and an empty customer list yields
        /// false.
        /// </summary>
        private static bool CanModifyUserRecord(int photoRequestUserId, SqlContext context)
        {
            var principle = CymeVikPrincipal.Current;
            if (photoRequestUserId == principle.UserId)
            {
                return true;
            }

            var customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers(photoRequestUserId, context);
            foreach (var customer in customers)
            {
                var hasPermissions = principle.SecurityContext.HasPermissions(customer.EntityId, null, null, new[]{UserPermission.Administer, UserPermission.ModifyUsers});
                if (hasPermissions)
                {
                    return true;
                }
            }

            return false;
        }
        
        private static int GetSubjectsCustomerId(int subjectId, SqlContext context)
        {
            // A subject with no customer becomes a KeyNotFound error naming the subject id.
            var customerId = ServiceLocator<ISubjectServices>.Instance.GetSubjectsCustomerId(subjectId, context);
            if (customerId == null)
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"SubjectId: {subjectId}"));
            }

            return customerId.Value;
        }

        private static int GetUserIdFromSubjectId(int subjectId, SqlContext context)
        {
            // A subject with no linked user becomes a KeyNotFound error naming the subject id.
            var userId = ServiceLocator<IUserServices>.Instance.GetUserIdFromSubjectId(subjectId, true, context);
            if (userId == null)
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"SubjectId: {subjectId}"));
            }

            return userId.Value;
        }

        /// <summary>
        /// A signed-in principal's context always wins, and any supplied credentials are then
        /// ignored. Without one, username and password are both required, while authenticationCode
        /// may be null and is passed through to the temporary login.
        /// </summary>
        private UserSecurityContext GetUserSecurityContext(string username, string password, string authenticationCode)
        {
            var securityContext = CymeVikPrincipal.Current?.SecurityContext;
            if (securityContext != null)
            {
                return securityContext;
            }

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());
            }

            var loginResult = SecurityUtils.LoginTemporary(Request, username, password, authenticationCode).LoginResult;
            return new UserSecurityContext(loginResult);
        }
    }
}
