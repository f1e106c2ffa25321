/*
 * Exposes user accounts over the API with delete, get, patch, create and update actions. The
 * attribute is marked Secure = false, and each action calls its own permission check in its body
 * before going through the user service. Create and delete are allowed to holders of
 * ManageAllCustomers or of DefineSubjects for the customer concerned. Put also clears the cached
 * login result for the edited user after saving.
 */
using System;
using System.Web.Http;
using CymeVik.Business.Config;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using AccountPatchModel = CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts.AccountPatchModel;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public partial class UserAccountsController : ApiController
    {
        [CymeVikAuthorize(Secure = false)]
        [Route("userAccounts/{userId:int}")]
        public void Delete(int userId)
        {
            VerifyDeletePermission(userId);

            ServiceLocator<IUserServices>.Instance.Delete(userId);
        }

        [CymeVikAuthorize(Secure = false)]
        [Route("userAccounts/{userId:int}")]
        public UserAccountModel Get(int userId)
        {
            var user = ServiceLocator<IUserServices>.Instance.Get(userId);

            VerifyGetPermission(userId);

            return new UserAccountModel(user);
        }

        [CymeVikAuthorize(Secure = false)]
        [Route("userAccounts/{userId:int}")]
        public UserAccountModel Patch(int userId, AccountPatchModel patchModel)
        {
            var userServices = ServiceLocator<IUserServices>.Instance;
            var user = userServices.Get(userId);

            VerifyPutAndPatchPermissions(user);

            // Only unlocking is supported: Locked set to false unlocks the account, while true or
            // null throws. The returned model is built from the user read before the unlock.
            if (patchModel.Locked == false)
                userServices.UnlockAccount(userId);
            else
                throw new Exception("Unsupported patch");

            return new UserAccountModel(user);
        }

        [CymeVikAuthorize(Secure = false)]
        [Route("userAccounts")]
        public NewEntityModel Post(UserAccountModel userAccount)
        {
            // The check uses the customer named in the posted account, so rights are judged
            // against the customer the new account is assigned to.
            VerifyPostPermissions(userAccount.Account.PrimaryCustomerId);

            var user = userAccount.ToBusinessObject();

            ServiceLocator<IUserServices>.Instance.Update(CymeVikPrincipal.Current.UserId, user);

            // The id and update date returned are read from the same user object after Update has
            // run.
            return new NewEntityModel(user.UserId, user.LastUpdateDate);
        }

        [CymeVikAuthorize(Secure = false)]
        [Route("userAccounts/{userId:int}")]
        public UpdatedEntityModel Put(int userId, UserAccountModel userAccount)
        {
            var userServices = ServiceLocator<IUserServices>.Instance;
            var user = userServices.Get(userId);

            VerifyPutAndPatchPermissions(user);

            // The route id overrides any id in the body, so the update applies to the user that
            // passed the permission check.
            userAccount.Account.Id = userId;
            var updatedUser = userAccount.ToBusinessObject();

            userServices.Update(CymeVikPrincipal.Current.UserId, updatedUser, userAccount.Account.ExpirePassword);

            var model = new UpdatedEntityModel(updatedUser.LastUpdateDate);

            // The cache is cleared only after Update returns; if Update throws, the cached login
            // result stays.
            CymeVikWebApiCache.Instance.ClearLoginResultCache(userId);

            return model;
        }

        private void VerifyDeletePermission(int userId)
        {
            var context = CymeVikPrincipal.Current.SecurityContext;

            // Holders of ManageAllCustomers may delete any user without the user being loaded.
            // Everyone else needs DefineSubjects on the user's primary customer, and 0 is used
            // when that customer is unset.
            if (context.HasAnyAccess(permissions: UserPermission.ManageAllCustomers))
                return;

            var user = ServiceLocator<IUserServices>.Instance.Get(userId);

            if (!context.HasAnyAccess(customerId: user.PrimaryCustomerId.GetValueOrDefault(), permissions: UserPermission.DefineSubjects))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), UserPermission.DefineSubjects, UserPermission.ManageAllCustomers);
        }

        private void VerifyPostPermissions(int customerId)
        {
            // Holding either permission in the list for the given customer is enough to pass.
            if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(true, false, false, customerId: customerId, permissions: new[] { UserPermission.DefineSubjects, UserPermission.ManageAllCustomers }))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), UserPermission.DefineSubjects, UserPermission.ManageAllCustomers);
        }
    }
}
