/*
 * Adds a HasAnyRole overload that takes a required project id and passes null as the site id.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Services {
	public static class UserRoleServicesExtensions {
		public static bool HasAnyRole(this IUserRoleServices services, int projectId, params UserRole[] userRoles) {
			return services.HasAnyRole(projectId, null, userRoles);
		}
	}
}
