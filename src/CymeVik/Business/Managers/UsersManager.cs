using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Security;


namespace CymeVik.Business.Managers
{
	using Users = CymeVik.Business.Security;

	/// <summary>
	/// Interface for calling business layer of CymeVik.NET, regarding Users
	/// </summary>
	public static class UsersManager
	{
		/// <summary>
		/// Returns users that are configured as System administrator (i.e. those in the SystemAdmin organizational unit)
		/// </summary>
		/// <returns></returns>
		public static List<Users.DisplayUser> GetSystemAdminUsers() =>
			UsersDAO.GetSystemAdminUsers();

		/// <summary>
		/// Returns all the users for a particular customer
		/// </summary>
		/// <param name="customerId"></param>
		/// <returns></returns>
		public static List<Users.User> GetUsersForCustomer(int customerId) =>
			UsersDAO.GetUsers(customerId);

		/// <summary>
		/// Retrieves the users for this customer that are also associated with the specified project.
		/// </summary>
		/// <param name="customerId"></param>
		/// <param name="projectId">Associated project for filtering users</param>
		/// <returns></returns>
		public static List<Users.User> GetUsersForProject(int customerId, int projectId) =>
			UsersDAO.GetUsers(customerId, projectId);

		/// <summary>
		/// Gets a list of the project users (customer is taken from project)
		/// </summary>
		/// <param name="projectId"></param>
		/// <returns></returns>
		public static List<Users.DisplayUser> GetProjectUsers(int projectId) =>
			CymeVik.Business.Data.Dao.Security.UsersDAO.GetProjectUsers(projectId);

		/// <summary>
		/// Gets a list of all the users in the entire system regardless of customer or project
		/// </summary>
		/// <returns></returns>
		public static List<Users.User> GetAllUsersInSystem() =>
			UsersDAO.GetAllUsersInSystem();

		/// <summary>
		/// Retrieves users for a particular customer that are not associated with a specified project.
		/// </summary>
		/// <param name="customerId"></param>
		/// <param name="projectId"></param>
		/// <returns></returns>
		public static List<Users.DisplayUser> GetUsersNotInProject(int customerId, int projectId) =>
			UsersDAO.GetUsersNotInProject(customerId, projectId);
	}
}
