/*
 * Manages user accounts. Most methods hand straight off to static DAOs or the UserFacade, while
 * password changes, user saves and email verification also validate input and send follow-up
 * emails. Validation always runs before a write. When it reports problems, the password methods
 * return the messages and Update throws them as a WebApiException. ChangePassword and Update wrap
 * the caller's SqlContext in a new one for the whole call, and exceptions from the write steps go
 * to that context's HandleException. New users saved through Update or UpdateLegacy get their
 * account-lockout state reset by username after the save.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Customers;
using CymeVik.Business.Data.Dao.Customers;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.Portals;
using CymeVik.Business.Users;
using CymeVik.Business.UserNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Data.Dao.Users;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using User = CymeVik.Business.Security.User;
using SubjectDAO = CymeVik.Business.Data.Dao.Subjects.SubjectDAO;
using CustomerDAO = CymeVik.Business.Data.Dao.Customers.CustomerDAO;
using Constants = CymeVik.Common.Core.Constants;

#endregion

namespace CymeVik.Business.Services.Impl
{
	public class UserServices : IUserServices
	{
		#region IUserServices Members

		/// <summary>
		/// Returns a new random GUID in its default text form, 32 hex digits and four hyphens (36
		/// characters). CreateDefaultUser hashes it and immediately expires it, so it is never
		/// meant to be used as a real password.
		/// </summary>
		public static string GenerateDefaultPassword()
		{
			return Guid.NewGuid().ToString();
		}

		public bool CanContact(int callerUserId, int recipientUserId, SqlContext context)
		{
			return UsersDAO.CanContact(callerUserId, recipientUserId, context);
		}

		public bool CanSubjectGetUserPhoto(int callerUserId, int callerSubjectId, int photoRequestUserId, SqlContext context)
		{
			return UsersDAO.CanSubjectGetUserPhoto(callerUserId, callerSubjectId, photoRequestUserId, context);
		}

		/// <summary>
		/// Self-service password change for the legacy user model. It loads setup data with the
		/// user as both updater and target and no project, then checks the new password against the
		/// primary customer's rules and the current hash. It writes only when no messages come
		/// back, so an empty list means success.
		/// </summary>
		public IList<ValidationMessage> ChangePasswordLegacy(int userId, string newPassword)
		{
			CymeVik.Business.UserNS.User user = UserFacade.SelectSetupData(userId, null, userId);

			IList<ValidationMessage> messages = VerifyPasswordRulesLegacy(user.PrimaryCustomer, user.UserId, newPassword, user.Password);

			if (messages.Count > 0)
			{
				return messages;
			}

			// The user is recorded as their own last updater. A null context is passed, so this
			// write runs outside any caller transaction.
			UsersDAO.ChangePassword(userId, userId, PasswordHash.CreatePassword(newPassword), null);

			return messages;
		}

		/// <summary>
		/// Changes a password on behalf of lastUpdateUserId without asking for the current
		/// password. The stored hash is read through the same context that validation uses, so the
		/// not-the-same and history checks compare against the current value.
		/// </summary>
		public IList<CymeVikError> ChangePassword(int lastUpdateUserId, int userId, string newPassword, SqlContext context)
		{
			using (SqlContext sqlContext = new SqlContext(context))
			{
				string originalPasswordHash = UsersDAO.GetPasswordHash(userId, sqlContext);

				IList<CymeVikError> messages = ValidatePasswordChange(userId, newPassword, originalPasswordHash, sqlContext);
				if (messages.Count > 0)
				{
					return messages;
				}

				string passwordHash = PasswordHash.CreatePassword(newPassword);
				try
				{
					UsersDAO.ChangePassword(lastUpdateUserId, userId, passwordHash, sqlContext);
				}
				catch (Exception e)
				{
					// If HandleException returns normally, the method falls through and returns
					// the empty list as if the change succeeded.
					sqlContext.HandleException(e);
				}

				return messages; // no errors
			}
		}

		/// <summary>
		/// Self-service change that requires the current password. When it does not match the
		/// stored hash, a single InvalidPassword error is returned and none of the password rules
		/// are checked.
		/// </summary>
		public IList<CymeVikError> ChangePassword(int userId, string currentPasswordHash, string newPassword, SqlContext context)
		{
			using (SqlContext sqlContext = new SqlContext(context))
			{
				string originalPasswordHash = UsersDAO.GetPasswordHash(userId, sqlContext);
				if (!PasswordHash.DoesPasswordMatch(currentPasswordHash, originalPasswordHash))
				{
					return new CymeVikError[] { ErrorDefinition.Legacy.InvalidPassword.ToError() };
				}

				IList<CymeVikError> messages = ValidatePasswordChange(userId, newPassword, originalPasswordHash, sqlContext);
				if (messages.Count > 0)
				{
					return messages;
				}

				string passwordHash = PasswordHash.CreatePassword(newPassword);
				try
				{
					UsersDAO.ChangePassword(userId, userId, passwordHash, sqlContext);
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}

				return messages; // no errors
			}
		}

		/// <summary>
		/// Builds a new user that is not saved here. The username is a short GUID that the DAO
		/// makes unique, the password is a random GUID that is hashed and immediately expired, and
		/// the account starts unverified. The caller still has to save the user, for example
		/// through Update.
		/// </summary>
		public CymeVik.Business.UserNS.User CreateDefaultUser(int customerId, int updatingUserId, UserType userType, SqlContext context = null)
		{
			CymeVik.Business.UserNS.User user = new CymeVik.Business.UserNS.User(updatingUserId, customerId, userType);
			// SqlContext.Execute receives the optional caller context, which may be null, and the
			// lambda only assigns the username.
			SqlContext.Execute(context, sqlContext => user.Username = UserDAO.EnsureUsernameIsUnique(sqlContext, GuidUtils.ShortGuid()));
			user.SetAndHashPassword(GenerateDefaultPassword());
			user.ExpirePassword();
			user.IsVerified = false;
			return user;
		}

		public void Delete(int userId, SqlContext context)
		{
			UserDAO.Delete(userId, context);
		}

		public void DeleteFavorite(int favoritePageId)
		{
			FavoritePageDAO.Delete(favoritePageId);
		}

		public bool DoUsersHaveCommonProject(int userId1, int userId2, SqlContext context)
		{
			return SecurityDAO.DoUsersHaveCommonProject(userId1, userId2, context);

		}

		public bool DoesUsernameExist(string userName, int? userIdToIgnore, SqlContext context)
		{
			return UserDAO.DoesUsernameExist(userName, userIdToIgnore, context);
		}

		public void ExpirePassword(int userId, SqlContext context)
		{
			UsersDAO.ExpirePassword(userId, context);
		}

		public User Get(int userId, bool includeRoles, SqlContext context = null)
		{
			return UsersDAO.Get(userId, includeRoles, context);
		}

		public IList<User> GetForProject(int customerId, int projectId)
		{
			return UsersDAO.GetUsers(customerId, projectId);
		}

		public IList<User> GetForCustomer(int customerId)
		{
			return UsersDAO.GetUsers(customerId);
		}

		public CymeVik.Business.UserNS.User GetSetupUser(int updatingUserId, int? projectId, int userId)
		{
			return UserFacade.SelectSetupData(updatingUserId, projectId, userId);
		}

		public User Get(string username, bool includeRoles, bool includeInternal = false, bool includeDeleted = false)
		{
			return UsersDAO.Get(username, includeRoles, includeInternal, includeDeleted);
		}

		public IList<FavoritePage> GetFavoritePages(int userId)
		{
			return FavoritePageDAO.GetList(userId);
		}

		public UserSearchPreference GetSearchPreference(int userId, int projectId)
		{
			return UserSearchPreferenceDAO.Get(userId, projectId);
		}

		public IList<UserProject> GetUserProjects(int projectId)
		{
			return UserProjectDAO.GetForProject(projectId);
		}

		public IEnumerable<int> GetUnlockedByLastLoginDate(int primaryCustomerId, DateTime loginDateThreshold, SqlContext context)
		{
			return UsersDAO.GetUnlockedByLastLoginDate(primaryCustomerId, loginDateThreshold, context);
		}

		public int? GetSessionTimeoutMinutes(int userId, SqlContext sqlContext)
		{
			return UsersDAO.GetSessionTimeoutMinutes(userId, sqlContext);
		}

		/// <summary>
		/// The DAO returns every contact for the subject, and filtering, sorting and paging all
		/// happen in memory in FilterAndSortContacts.
		/// </summary>
		public PartialList<Contact> GetSubjectContacts(int customerId, int projectId, int subjectId, string query, string queryField,
			PagingParameters pagingParameters, SqlContext sqlContext = null)
		{
			var all = UsersDAO.GetSubjectContacts(customerId, projectId, subjectId, sqlContext);
			return FilterAndSortContacts(query, queryField, pagingParameters, all);
		}

		public PartialList<Contact> GetUserContacts(int customerId, int projectId, int userId, string query,
			string queryField, PagingParameters pagingParameters, SqlContext sqlContext = null)
		{
			var all = UsersDAO.GetUserContacts(customerId, projectId, userId, sqlContext);
			return FilterAndSortContacts(query, queryField, pagingParameters, all);
		}

		public int? GetUserIdFromSubjectId(int subjectId, bool includeInternalAccounts, SqlContext sqlContext)
		{
			return UsersDAO.GetUserIdFromSubjectId(subjectId, includeInternalAccounts, sqlContext);
		}

		/// <summary>
		/// Passes includeInternalAccounts = true so that an existing internal account is found and
		/// reused. Without it, every call for that subject would create another internal user.
		/// </summary>
		public int GetSubjectsUserIdCreateInternalAccountIfNoneExists(int customerId, int subjectId, SqlContext sqlContext)
		{
			var userId = GetUserIdFromSubjectId(subjectId, true, sqlContext);
			if (userId != null)
			{
				return userId.Value;
			}

			var user = UsersDAO.CreateInternalUser(customerId, subjectId, sqlContext);
			return user.UserId;
		}

		public int? GetSubjectIdFromUserId(int userId, SqlContext context)
		{
			return UsersDAO.GetSubjectIdFromUserId(userId, context);
		}

		public void LockAccount(int userId, SqlContext context)
		{
			UsersDAO.Lock(userId, context);
		}

		public void Save(FavoritePage favoritePage)
		{
			FavoritePageDAO.Save(favoritePage);
		}

		public void SaveOrDeleteSearchPreference(UserSearchPreference preference)
		{
			UserSearchPreferenceDAO.SaveOrDelete(preference);
		}

		public void SetSelectedCustomer(int userId, int? sessionId, int customerId, SqlContext context)
		{
			UsersDAO.SetSelectedCustomer(userId, sessionId, customerId, context);
		}

		public void UnlockAccount(int userId, SqlContext context)
		{
			UsersDAO.Unlock(userId, context);
		}

		/// <summary>
		/// Saves a user and runs follow-up actions. Password defaults for new users are set on the
		/// object before validation, and validation errors are thrown rather than returned. After
		/// the save, existing users may have their password expired through the DAO, then either
		/// subject welcome emails or a verification email is sent.
		/// </summary>
		public void Update(int lastUpdateUserId, User user, bool allowSubjectEmail, bool expirePassword, bool subjectNameRequired,
			int? subjectsProjectId, bool updateRoles, SqlContext context)
		{
			// New users can have passwords pre-set on them via a wizard or similar. If one is already set, we will use it instead of a default password.
			bool isNewUser = user.IsInsert();
			if (isNewUser)
			{
				// A new user with no password gets one from SetPasswordForNewUser. The
				// expirePassword flag is applied here only to a preset password, and it is set on
				// the object so that the following save stores it.
				if (String.IsNullOrEmpty(user.Password))
				{
					user.SetPasswordForNewUser();
				}
				else if (expirePassword)
				{
					user.ExpirePassword();
				}
			}

			using (SqlContext sqlContext = new SqlContext(context))
			{
				var messages = Validate(user, isNewUser, subjectsProjectId, subjectNameRequired, sqlContext);
				if (messages.Count > 0)
				{
					throw new WebApiException(messages);
				}

				// Decided before the save, from the pre-save isNewUser flag. Example:
				// allowSubjectEmail true with a new, active Subject user that has an email gives
				// true. A subject that lacks subjectsProjectId or SubjectId then falls to the
				// else-if below, which requires UserType.Normal, so that subject gets no email at
				// all.
				bool sendSubjectEmails = allowSubjectEmail && ShouldSendSubjectEmails(user, isNewUser);

				try
				{
					UsersDAO.Save(lastUpdateUserId, user, updateRoles, sqlContext);

					// New users had expiry applied to the object before the save, so only existing
					// users need this separate DAO call.
					if (!isNewUser && expirePassword)
					{
						UsersDAO.ExpirePassword(user.UserId, sqlContext);
					}

					if (sendSubjectEmails && subjectsProjectId.HasValue && user.SubjectId != null)
					{
						SendEmailsForSubjectAccount(subjectsProjectId.Value, user.SubjectId.Value, user, sqlContext);
					}
					else if (isNewUser && user.IsActive && !user.IsVerified && user.UserType == UserType.Normal)
					{
						// With no subjectsProjectId, the verification email is sent with a null
						// project and always a null portal.
						var project = (subjectsProjectId == null) ? null : ServiceLocator<ICacheServices>.Instance.GetProjectValue(subjectsProjectId.Value);
						ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(project, null, user, sqlContext);
					}
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
			}

			if (isNewUser)
			{
				// Runs after the SqlContext has been disposed, and only if no exception escaped
				// the block above.
				AccountLockoutManager.Instance.ResetForUsername(user.Username);
			}
		}

		public void UpdateLegacy(CymeVik.Business.UserNS.User user, SqlContext context = null)
		{
			bool isNewUser = user.IsNew;

			UserFacade.UpdateData(user, context);

			if (isNewUser)
			{
				AccountLockoutManager.Instance.ResetForUsername(user.Username);
			}
		}

		/// <summary>
		/// Collects every problem found and returns them together. Two things end the checks early:
		/// an Unknown user type throws, and an invalid email format returns only that one error,
		/// dropping any found before it. A side effect is that valid IP filter strings are
		/// rewritten on the user in normalized form.
		/// </summary>
		public IList<CymeVikError> Validate(IUser user, bool isNew, int? subjectsProjectId, bool subjectNameRequired, SqlContext context)
		{
			List<CymeVikError> messages = new List<CymeVikError>();

			bool isSubject = (user.UserType == UserType.Subject);
			if (user.UserType == UserType.Unknown)
			{
				throw new Exception("User Type cannot be Unknown.");
			}

			// Disallow turning off user MFA if it is required
			if (!isNew && !user.MultiFactorAuthentication)
			{
				// Checked only for existing users who are turning MFA off. The stored user is
				// loaded to see whether MFA is on now, and this assumes Get finds the user.
				bool isAlreadyMfa = ServiceLocator<IUserServices>.Instance.Get(user.UserId, false, context).MultiFactorAuthentication;
				if (isAlreadyMfa)
				{
					var customerIds = ServiceLocator<ICustomerServices>.Instance.GetCustomers(user.UserId, context).Select(c => c.EntityId);
					var customers = ServiceLocator<ICacheServices>.Instance.GetCustomerValues(customerIds).ToList();
					// Subjects are checked against the customer's subject MFA flag and everyone
					// else against the user MFA flag. If any one of the user's customers requires
					// MFA, the change is refused.
					bool requiredByCustomer = customers.Any(custVal => isSubject ? custVal.SubjectMultiFactorAuthenticationRequired
																				 : custVal.UserMultiFactorAuthenticationRequired);
					if (requiredByCustomer)
					{
						messages.Add(ErrorDefinition.User.CannotModifyMultiFactorAuthentication.ToError());
					}
				}
			}

			if (isSubject)
			{
				if (isNew && (subjectsProjectId == null || user.SubjectId == null))
				{
					messages.Add(ErrorDefinition.Entity.RequiredDataMissing.ToError("ProjectId and SubjectId", String.Format("{0} and {1}", subjectsProjectId, user.SubjectId)));
				}

				if (user.ReceiveEmailNotifications && String.IsNullOrEmpty(user.EmailAddress))
				{
					messages.Add(ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError("EmailAddress"));
				}
			}

			// Names and email are required for non-subjects. For subjects they are required only
			// when subjectNameRequired is set.
			if (!isSubject || subjectNameRequired)
			{
				if (String.IsNullOrEmpty(user.EmailAddress))
				{
					messages.Add(ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError("EmailAddress"));
				}

				if (String.IsNullOrEmpty(user.FirstName))
				{
					messages.Add(ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError("FirstName"));
				}

				if (String.IsNullOrEmpty(user.LastName))
				{
					messages.Add(ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError("LastName"));
				}
			}

			// A service account cannot be a subject or have MFA. Only one of these errors is
			// added, because a subject service account is never checked for MFA.
			if (user.IsServiceAccount)
			{
				if (isSubject)
				{
					messages.Add(ErrorDefinition.Entity.InvalidValue.ToError(new ErrorDetailEntity(EntityType.User, EntityType.User.ToString()), "AccountType", "Service"));
				}
				else if (user.MultiFactorAuthentication)
				{
					messages.Add(ErrorDefinition.Entity.InvalidValue.ToError(new ErrorDetailEntity(EntityType.User, EntityType.User.ToString()), "MultiFactorAuthentication", "1"));
				}
			}

			if (!String.IsNullOrEmpty(user.EmailAddress))
			{
				CymeVikError emailError = EmailAddressValidator.Validate(user.EmailAddress);
				if (emailError != null)
				{
					// Returning here discards the errors already collected and skips the IP filter
					// and username checks.
					return new[] { emailError };
				}
			}

			if (!String.IsNullOrEmpty(user.IpInclusionFilter))
			{
				var parsedIps = IpFilterUtils.ParseIpAddressFilterString(user.IpInclusionFilter);
				var errors = IpFilterUtils.ValidateIpAddresses(parsedIps, "IpInclusionFilter");

				if (errors.Count > 0)
				{
					messages.AddRange(errors);
				}
				else
				{
					// The filter is replaced with the string rebuilt from the parsed addresses
					// only when every entry is valid. Otherwise the original text is left as it
					// was.
					user.IpInclusionFilter = IpFilterUtils.CreateStringFromIpAddressList(parsedIps);
				}
			}

			if (!String.IsNullOrEmpty(user.IpExclusionFilter))
			{
				var parsedIps = IpFilterUtils.ParseIpAddressFilterString(user.IpExclusionFilter);
				var errors = IpFilterUtils.ValidateIpAddresses(parsedIps, "IpExclusionFilter");

				if (errors.Count > 0)
				{
					messages.AddRange(errors);
				}
				else
				{
					user.IpExclusionFilter = IpFilterUtils.CreateStringFromIpAddressList(parsedIps);
				}
			}

			if (String.IsNullOrWhiteSpace(user.Username))
			{
				messages.Add(ErrorDefinition.Entity.RequiredFieldWithNoValue.ToError("Username"));
			}
			else
			{
				if (user.Username.Contains(" "))
				{
					messages.Add(ErrorDefinition.Entity.SpacesNotAllowed.ToError("Username"));
				}
			}

			// Goes through the service locator rather than this instance, and ignores the user's
			// own id so that saving an existing user does not clash with itself. This check also
			// runs when the username is empty.
			if (ServiceLocator<IUserServices>.Instance.DoesUsernameExist(user.Username, user.UserId, context))
			{
				messages.Add(ErrorDefinition.Legacy.UsernameExist.ToError(user.Username, "Username"));
			}

			return messages;
		}

		public void VerifyEmailAddress(int userId, SqlContext context = null)
		{
			UsersDAO.VerifyEmail(userId, context);
		}

		/// <summary>
		/// Marks the legacy user as verified and saves it through UpdateLegacy inside a
		/// transaction, then returns the updated user. It throws if the user is missing, has no
		/// SubjectId or is already verified, so it works only for subject-linked accounts that have
		/// not been verified yet.
		/// </summary>
		public CymeVik.Business.UserNS.User VerifyEmailAddress(int userId, Portal portal, PortalUrlType urlType)
		{
			CymeVik.Business.UserNS.User user = GetSetupUser(userId, null, userId);
			if (user == null)
			{
				throw new Exception("User not found.");
			}

			int? customerId = user.SubjectId;
			if (!customerId.HasValue)
			{
				throw new Exception("SubjectId is null.");
			}

			if (user.IsVerified)
			{
				throw new Exception("Account has already been verified.");
			}

			user.IsVerified = true;
			SqlContext.ExecuteTransaction(context => UpdateLegacy(user));

			return user;
		}

		/// <summary>
		/// Checks a password against a customer's rules, loading the customer from the cache when
		/// none is given. Each failed rule adds its own message. Example: with MinimumLength 8 and
		/// a required number, "abc" yields PasswordMinLength with 8 and then
		/// PasswordRequiresNumber. The password must not be null, because its Length is read.
		/// </summary>
		public IList<ValidationMessage> VerifyPasswordRulesLegacy(int customerId, string password, CustomerValue customer = null)
		{
			var result = new List<ValidationMessage>();

			if (customer == null)
			{
				customer = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId);
			}

			if (password.Length < customer.PasswordRules.MinimumLength)
			{
				result.Add(new ValidationMessage(Constants.ErrorCode.PasswordMinLength, customer.PasswordRules.MinimumLength));
			}

			if (customer.PasswordRules.RequiresLowerCase && !(PasswordValidator.IsLowerCase(password)))
			{
				result.Add(new ValidationMessage(Constants.ErrorCode.PasswordRequiresLowerCase));
			}

			if (customer.PasswordRules.RequiresUpperCase && !(PasswordValidator.IsUpperCase(password)))
			{
				result.Add(new ValidationMessage(Constants.ErrorCode.PasswordRequiresUpperCase));
			}

			if (customer.PasswordRules.RequiresNumber && !(PasswordValidator.ContainsNumber(password)))
			{
				result.Add(new ValidationMessage(Constants.ErrorCode.PasswordRequiresNumber));
			}

			if (customer.PasswordRules.RequiresSymbol && !(PasswordValidator.ContainsSymbol(password)))
			{
				result.Add(new ValidationMessage(Constants.ErrorCode.PasswordRequiresSymbol));
			}

			return result;
		}

		/// <summary>
		/// A new password that matches the current hash short-circuits with PasswordNotDifferent
		/// alone. Otherwise the rule messages come first and a history match adds
		/// PasswordCannotReuse, reporting the customer's NonRepeatCount.
		/// </summary>
		public IList<ValidationMessage> VerifyPasswordRulesLegacy(int customerId, int userId, string newPassword, string originalPasswordHash)
		{
			if (PasswordHash.DoesPasswordMatch(newPassword, originalPasswordHash))
			{
				return new[] { new ValidationMessage(Constants.ErrorCode.PasswordNotDifferent) };
			}

			var customerValue = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId);
			var result = new List<ValidationMessage>();
			var issues = VerifyPasswordRulesLegacy(customerId, newPassword, customerValue);
			if (issues.Count > 0)
			{
				result.AddRange(issues);
			}

			// Reads the history with a null context, outside any caller transaction.
			if (IsPasswordInHistory(userId, newPassword, null))
			{
				result.Add(new ValidationMessage(Constants.ErrorCode.PasswordCannotReuse, customerValue.PasswordRules.NonRepeatCount));
			}

			return result;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The total count is taken before paging so the caller can show the full result size.
		/// Example: 45 matches with Start 20 and MaxItems 10 give items 21 to 30 with a total of
		/// 45.
		/// </summary>
		private static PartialList<Contact> FilterAndSortContacts(string query, string queryField, PagingParameters pagingParameters,
			IList<Contact> contacts)
		{
			var filtered = ContactUtils.FilterAndSort(contacts, query, queryField, pagingParameters);
			var paged = filtered.Skip(pagingParameters.Start).Take(pagingParameters.MaxItems);
			return new PartialList<Contact>(filtered.Count(), paged);			
		}

		/// <summary>
		/// Compares the plain new password against each stored history hash. Any single match
		/// counts as reuse.
		/// </summary>
		private static bool IsPasswordInHistory(int userId, string newPassword, SqlContext context)
		{
			var passwordHistory = UserDAO.GetPasswordHistory(userId, context);
			return PasswordHash.DoesPasswordMatchAny(newPassword, passwordHistory);
		}

		/// <summary>
		/// Sends the welcome email and, for unverified users, the verification email to a newly
		/// saved subject account, and silently does nothing for inactive users or users without an
		/// email. Empty name parts on the user are filled from the subject record after the save,
		/// so they reach the emails but are not stored by this method.
		/// </summary>
		private static void SendEmailsForSubjectAccount(int projectId, int subjectId, User user, SqlContext sqlContext)
		{
			if (!user.IsActive || String.IsNullOrEmpty(user.EmailAddress))
			{
				return;
			}

			ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			var emailServices = ServiceLocator<IEmailServices>.Instance;

			Subject subject = SubjectDAO.Get(subjectId, sqlContext);
			user.FirstName = String.IsNullOrEmpty(user.FirstName) ? subject.FirstName : user.FirstName;
			user.MiddleInitial = String.IsNullOrEmpty(user.MiddleInitial) ? subject.MiddleInitial : user.MiddleInitial;
			user.LastName = String.IsNullOrEmpty(user.LastName) ? subject.LastName : user.LastName;

			Portal defaultPortal = null;
			// For projects with a portal, the subject's site must exist and resolve to a site
			// portal or the default portal. If either lookup fails, an exception is thrown before
			// any email is sent.
			if (projectValue.HasPortal)
			{
				int? siteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(projectId, subjectId, sqlContext);
				if (siteId == null)
				{
					throw new Exception(String.Format("No Project Subject record found for ProjectId {0} and SubjectId {1}",
													  projectId, subjectId));
				}

				var portalServices = ServiceLocator<IPortalServices>.Instance;
				int? portalId = portalServices.GetPortalIdForSiteOrDefault(projectValue.ProjectId, siteId.Value, sqlContext);
				if (portalId == null)
				{
					throw new Exception(String.Format("Could not find portal or default portal for ProjectId {0} and SiteId {1}",
													  projectId, siteId));
				}

				defaultPortal = portalServices.Get(portalId.Value, false, sqlContext);
			}

			emailServices.SendWelcomeMessage(projectValue, defaultPortal, subject, user, sqlContext);

			if (!user.IsVerified)
			{
				emailServices.SendEmailAddressVerificationEmail(projectValue, defaultPortal, user, sqlContext);
			}
		}

		/// <summary>
		/// Requires a new, active Subject user with a non-empty email. Update also requires
		/// allowSubjectEmail before it acts on this.
		/// </summary>
		private static bool ShouldSendSubjectEmails(User user, bool isNewUser)
		{
			return isNewUser && user.UserType == UserType.Subject && user.IsActive && !String.IsNullOrEmpty(user.EmailAddress);
		}

		/// <summary>
		/// Gathers the password rules from every customer the user belongs to and validates against
		/// all of them together, along with the original hash and the password history, so the
		/// strictest combination applies.
		/// </summary>
		private static IList<CymeVikError> ValidatePasswordChange(int userId, string newPassword, string originalPasswordHash, SqlContext context)
		{
			List<string> passwordHistory = UserDAO.GetPasswordHistory(userId, context);

			// Get password rules from all user's customers.
			var customerIds = CustomerDAO.GetCustomers(userId, context).Select(c => c.EntityId);
			var customers = ServiceLocator<ICacheServices>.Instance.GetCustomerValues(customerIds);

			var validator = new ChangePasswordValidator(originalPasswordHash, passwordHistory, customers.Select(c => c.PasswordRules).ToArray());
			return validator.Validate(userId, newPassword);
		}

		#endregion
	}
}
