/*
 * Implements IUserServices over UserFacade, UserDAO, UserManager, UsersManager and
 * SecurityManager. GetLoginResult and Unlock first resolve the username to a UserLogin and then
 * act on its UserId.
 */
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Security;
using CymeVik.Data.Dao;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Facade;
using CymeVik.Business.Managers;

namespace CymeVik.Business.Services.Impl {

	public class UserServices : IUserServices {

		public void Add(User user) {
			// Add and Update both call UserFacade.UpdateData.
			UserFacade.UpdateData(user);
		}

		public void Delete(int userId) {
			UserDAO.Delete(userId);
		}

		public User Get(string username) {
			// Looks up by name alone, passing -1 as the updating user id and no project.
			return Get(-1, null, username);
		}

		public User Get(int updatingUserId, int? projectId, string username) {
			return UserManager.SelectSetupDataByLoginName(updatingUserId, projectId, username);
		}

		public LoginResult GetLoginResult(string username) {
			var userLogin = UserManager.GetUserCustomer(null, username, true);
			// The login information is fetched by the UserId resolved above, not by name.
			return SecurityManager.GetLoginInformation(userLogin.UserId);
		}

		public List<Users> GetUsers(int? customerId, int? projectId, UserType userType) {
			// With no customerId, every user in the system is returned, and projectId and userType
			// are not used.
			if (!customerId.HasValue) {
				return UsersManager.GetAllUsersInSystem();
			}
			return UsersManager.GetUsers(customerId.Value, projectId, userType);
		}

		public void Unlock(string username) {
			// At this level we have to get the username/customerId specific to this installation.
			UserLogin userLogin = UserManager.GetUserCustomer(null, username, true);
			UserManager.ResetFailedLoginAttempts(userLogin.UserId, false);
		}

		public void Update(User user) {
			UserFacade.UpdateData(user);
		}

	}
}
