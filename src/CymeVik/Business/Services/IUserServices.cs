/*
 * Contract for user account work: password changes and rules, lookups by id or username, locking,
 * expiry, email verification, contacts, favorites and search preferences. Members differ in how
 * they take CymeVik.Data.Core.SqlContext. Some require it, some default it to null, and some have
 * no such parameter. The legacy password members report ValidationMessage lists, while
 * ChangePassword and Validate report CymeVikError lists. Users come back as either
 * Business.Security.User or Business.UserNS.User, depending on the member.
 */
namespace CymeVik.Business.Services
{
    public interface IUserServices
    {
        /// <summary>
        /// Both ids are user ids, and the context is required rather than optional.
        /// </summary>
        bool CanContact(int callerUserId, int recipientUserId, CymeVik.Data.Core.SqlContext context);
        bool CanSubjectGetUserPhoto(int callerUserId, int callerSubjectId, int photoRequestUserId, CymeVik.Data.Core.SqlContext context);
        /// <summary>
        /// Legacy password change that reports problems as validation messages instead of CymeVik
        /// errors.
        /// </summary>
        System.Collections.Generic.IList<CymeVik.Common.Core.Validation.ValidationMessage> ChangePasswordLegacy(int userId, string newPassword);
        /// <summary>
        /// The first id is the user making the change and the second is the user being changed. The
        /// compiler tells this overload from the next one by whether the second argument is an int
        /// or a string.
        /// </summary>
        System.Collections.Generic.IList<CymeVik.Common.Core.Errors.CymeVikError> ChangePassword(int lastUpdateUserId, int userId, string newPassword, CymeVik.Data.Core.SqlContext context);
        /// <summary>
        /// Takes the current password as a hash and the new password as given, for the user
        /// identified by the first argument.
        /// </summary>
        System.Collections.Generic.IList<CymeVik.Common.Core.Errors.CymeVikError> ChangePassword(int userId, string currentPasswordHash, string newPassword, CymeVik.Data.Core.SqlContext context);
        /// <summary>
        /// Returns the UserNS.User type, not the Security.User returned by Get, and the context
        /// defaults to null.
        /// </summary>
        CymeVik.Business.UserNS.User CreateDefaultUser(int customerId, int updatingUserId, CymeVik.Common.Core.Enums.UserType userType, CymeVik.Data.Core.SqlContext context = null);
        void Delete(int userId, CymeVik.Data.Core.SqlContext context = null);
        void DeleteFavorite(int favoritePageId);
        bool DoUsersHaveCommonProject(int userId1, int userId2, CymeVik.Data.Core.SqlContext context);
        bool DoesUsernameExist(string userName, int? userIdToIgnore, CymeVik.Data.Core.SqlContext context);
        void ExpirePassword(int userId, CymeVik.Data.Core.SqlContext context);
        /// <summary>
        /// The lookup by id accepts an optional context. The overload by username below takes none
        /// but has two flags, both off by default, that widen the search to internal or deleted
        /// users.
        /// </summary>
        CymeVik.Business.Security.User Get(int userId, bool includeRoles, CymeVik.Data.Core.SqlContext context = null);
        CymeVik.Business.Security.User Get(string username, bool includeRoles, bool includeInternal = false, bool includeDeleted = false);
        /// <summary>
        /// Returns only user ids for one customer, with the login-date threshold supplied by the
        /// caller.
        /// </summary>
        System.Collections.Generic.IEnumerable<int> GetUnlockedByLastLoginDate(int primaryCustomerId, System.DateTime loginDateThreshold, CymeVik.Data.Core.SqlContext context);
        System.Collections.Generic.IList<CymeVik.Business.Security.User> GetForCustomer(int customerId);
        System.Collections.Generic.IList<CymeVik.Business.Security.User> GetForProject(int customerId, int projectId);
        System.Collections.Generic.IList<CymeVik.Business.Users.FavoritePage> GetFavoritePages(int userId);
        CymeVik.Business.UserNS.User GetSetupUser(int updatingUserId, int? projectId, int userId);
        CymeVik.Business.Users.UserSearchPreference GetSearchPreference(int userId, int projectId);
        System.Collections.Generic.IList<CymeVik.Business.Security.UserProject> GetUserProjects(int projectId);
        /// <summary>
        /// The result is nullable, so callers must handle null.
        /// </summary>
        int? GetSessionTimeoutMinutes(int userId, CymeVik.Data.Core.SqlContext sqlContext);
        /// <summary>
        /// The session id may be null, and the context is optional.
        /// </summary>
        void SetSelectedCustomer(int userId, int? sessionId, int customerId, CymeVik.Data.Core.SqlContext context = null);
        /// <summary>
        /// Returns one page of contacts as a PartialList, narrowed by query against the field named
        /// in queryField. The subject version below has the same shape but is keyed by subject id.
        /// </summary>
        CymeVik.Common.Core.PartialList<CymeVik.Business.Security.Contact> GetUserContacts(int customerId, int projectId, int userId, string query, string queryField, CymeVik.Common.Core.PagingParameters pagingParameters, CymeVik.Data.Core.SqlContext sqlContext = null);
        CymeVik.Common.Core.PartialList<CymeVik.Business.Security.Contact> GetSubjectContacts(int customerId, int projectId, int subjectId, string query, string queryField, CymeVik.Common.Core.PagingParameters pagingParameters, CymeVik.Data.Core.SqlContext sqlContext = null);
        /// <summary>
        /// This method and the next map between subject and user ids in both directions. Each
        /// returns null when there is no mapping, and the reverse lookup can include internal
        /// accounts.
        /// </summary>
        int? GetSubjectIdFromUserId(int userId, CymeVik.Data.Core.SqlContext context);
        int? GetUserIdFromSubjectId(int subjectId, bool includeInternalAccounts, CymeVik.Data.Core.SqlContext sqlContext);
        /// <summary>
        /// Unlike GetUserIdFromSubjectId, this returns a plain int, never null.
        /// </summary>
        int GetSubjectsUserIdCreateInternalAccountIfNoneExists(int customerId, int subjectId, CymeVik.Data.Core.SqlContext sqlContext);
        void LockAccount(int userId, CymeVik.Data.Core.SqlContext context);
        void Save(CymeVik.Business.Users.FavoritePage favoritePage);
        void SaveOrDeleteSearchPreference(CymeVik.Business.Users.UserSearchPreference preference);
        /// <summary>
        /// Several flags control the update, including whether to expire the password and whether
        /// to update roles. The subject's project id may be null.
        /// </summary>
        void Update(int lastUpdateUserId, CymeVik.Business.Security.User user, bool allowSubjectEmail, bool expirePassword, bool subjectNameRequired, int? subjectsProjectId, bool updateRoles, CymeVik.Data.Core.SqlContext context);
        void UpdateLegacy(CymeVik.Business.UserNS.User user, CymeVik.Data.Core.SqlContext context = null);
        void UnlockAccount(int userId, CymeVik.Data.Core.SqlContext context = null);
        /// <summary>
        /// isNew and a nullable project id shape the checks. Problems are returned as a list of
        /// CymeVikError.
        /// </summary>
        System.Collections.Generic.IList<CymeVik.Common.Core.Errors.CymeVikError> Validate(CymeVik.Business.UserNS.IUser user, bool isNew, int? projectId, bool subjectNameRequired, CymeVik.Data.Core.SqlContext context);
        /// <summary>
        /// One overload returns nothing and takes an optional context. The other takes a portal and
        /// its URL type, returns a UserNS.User, and has no context parameter.
        /// </summary>
        void VerifyEmailAddress(int userId, CymeVik.Data.Core.SqlContext context = null);
        CymeVik.Business.UserNS.User VerifyEmailAddress(int userId, CymeVik.Business.Portals.Portal portal, CymeVik.Business.Portals.PortalUrlType urlType);
        /// <summary>
        /// One overload checks a password for a customer, with an optional customer value
        /// defaulting to null. The other also takes a user id and the original password hash.
        /// </summary>
        System.Collections.Generic.IList<CymeVik.Common.Core.Validation.ValidationMessage> VerifyPasswordRulesLegacy(int customerId, string password, CymeVik.Business.Customers.CustomerValue customer = null);
        System.Collections.Generic.IList<CymeVik.Common.Core.Validation.ValidationMessage> VerifyPasswordRulesLegacy(int customerId, int userId, string newPassword, string originalPasswordHash);
    }
}
