/*
 * Declares user administration: add, update, delete, lookup by name, or with updating user and
 * project, login status, user listing by customer/project/type, and unlocking a user.
 */
using System.Collections.Generic;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Services {
	public interface IUserServices {
		void Add(User user);
		void Delete(int userId);
		User Get(string username);
		User Get(int updatingUserId, int? projectId, string username);
		LoginResult GetLoginResult(string username);
		List<Users> GetUsers(int? customerId, int? projectId, UserType userType);
		void Unlock(string username);
		void Update(User user);
	}
}
