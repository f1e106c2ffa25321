/*
 * Defines the fixed set of user roles as static instances keyed by their UserPermission value.
 * Each role carries a role type, a flag that separates real roles from pseudo-roles, and a
 * permission list that begins with its own permission. Each static instance registers itself in
 * RolesDictionary, which backs AllRoles, GetRoleFromCode and GetSystemRole. CreateLocalizedRole
 * makes unregistered copies that differ only in display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Common.Core.Enums
{
	public sealed class UserRole
	{
		public const string WorkspaceRoleCode = "Workspace";
		public int RoleId { get; }
		public string Name { get; }
		public RoleType RoleType { get; }
		public List<UserPermission> Permissions { get; }
		private readonly bool _isRole;

		/// <summary>
		/// This field must stay above the static role fields, because initializers run in textual
		/// order and each constructor adds to it; declared lower, it would still be null. Add
		/// throws if two roles share a RoleId.
		/// </summary>
		private static readonly IDictionary<int, UserRole> RolesDictionary = new Dictionary<int, UserRole>();

		/// <summary>
		/// Every static role is registered. The ones that pass permissions rely on addToDictionary
		/// defaulting to true. All the arrays passed here are empty, so each Permissions list holds
		/// just the role's own permission.
		/// </summary>
		public static readonly UserRole DatasetManagement = new UserRole(UserPermission.DataSetManagement, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole MedicationManagement = new UserRole(UserPermission.MedicationManagement, RoleType.Customer, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole ProjectCreation = new UserRole(UserPermission.ProjectCreation, RoleType.Customer, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole ProjectManagement = new UserRole(UserPermission.ProjectManagement, RoleType.Project, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole ProjectUserAdministration = new UserRole(UserPermission.ProjectUserAdministration, RoleType.Customer, isRole: true, addToDictionary: true);
		public static readonly UserRole PublishReports = new UserRole(UserPermission.PublishReports, RoleType.Project, isRole: true, addToDictionary: true);
		public static readonly UserRole QueryManagement = new UserRole(UserPermission.QueryManagement, RoleType.ProjectSite, isRole: true, addToDictionary: true);
		public static readonly UserRole Randomize = new UserRole(UserPermission.Randomize, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole Reports = new UserRole(UserPermission.Reports, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole Signing = new UserRole(UserPermission.Signing, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole SubjectAdministration = new UserRole(UserPermission.SubjectAdministration, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole SubjectManagement = new UserRole(UserPermission.SubjectManagement, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole SubjectManagementReader = new UserRole(UserPermission.SubjectManagementReader, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole SubjectManagementSecondary = new UserRole(UserPermission.SubjectManagementSecondary, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole SubjectMessaging = new UserRole(UserPermission.SubjectMessaging, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole SystemAdministration = new UserRole(UserPermission.SystemAdministration, RoleType.Global, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole SystemSetup = new UserRole(UserPermission.SystemSetup, RoleType.Customer, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole Unsigning = new UserRole(UserPermission.Unsigning, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole UserAdministration = new UserRole(UserPermission.UserAdministration, RoleType.Global, isRole: true, permissions: new UserPermission[] { });
		public static readonly UserRole ViewSubjectsTreatment = new UserRole(UserPermission.ViewSubjectsTreatment, RoleType.ProjectSite, isRole: true, permissions: new UserPermission[] { });
		/// <summary>
		/// These five roles have isRole false, so AllRoles leaves them out. They stay in
		/// RolesDictionary, so GetRoleFromCode and GetSystemRole can still find them.
		/// </summary>
		public static readonly UserRole AuthenticatedUser = new UserRole(UserPermission.AuthenticatedUser, RoleType.ProjectSite, isRole: false, permissions: new UserPermission[] { });
		public static readonly UserRole AnyCustomerRole = new UserRole(UserPermission.AnyCustomerRole, RoleType.ProjectSite, isRole: false, permissions: new UserPermission[] { });
		public static readonly UserRole AnyProjectRole = new UserRole(UserPermission.AnyProjectRole, RoleType.ProjectSite, isRole: false, permissions: new UserPermission[] { });
		public static readonly UserRole SystemConfiguration = new UserRole(UserPermission.SystemConfiguration, RoleType.Global, isRole: false, permissions: new UserPermission[] { });
		public static readonly UserRole Subject = new UserRole(UserPermission.Subject, RoleType.ProjectSite, isRole: false, permissions: new UserPermission[] { });

		public static IEnumerable<UserRole> AllRoles => RolesDictionary.Values.Where(r => r._isRole);

		/// <summary>
		/// Copy used for localization. It keeps RoleId, RoleType and the isRole flag but is not
		/// registered. Because no permissions are passed, its Permissions list holds only its own
		/// permission.
		/// </summary>
		private UserRole(UserRole role, string name)
			: this((UserPermission) role.RoleId, role.RoleType, role._isRole, addToDictionary: false)
		{
			Name = name;
		}

		private UserRole(
			UserPermission role,
			RoleType roleType,
			bool isRole,
			bool addToDictionary = true,
			params UserPermission[] permissions)
		{
			RoleId = (int) role;
			Name = role.ToString();
			RoleType = roleType;
			_isRole = isRole;

			if (addToDictionary)
				RolesDictionary.Add(RoleId, this);

			Permissions = new List<UserPermission> { (UserPermission) RoleId };
			Permissions.AddRange(permissions ?? new UserPermission[] { });
		}

		public UserRole CreateLocalizedRole(string name)
		{
			// A null or empty name yields a copy named "NO RESOURCE KEY FOR " followed by the
			// source role's Name.
			return !string.IsNullOrEmpty(name) ? new UserRole(this, name) : new UserRole(this, "NO RESOURCE KEY FOR " + Name);
		}

		/// <summary>
		/// Compares by identity, so a localized copy is never equal to the static role it came
		/// from, even though both return the same hash code.
		/// </summary>
		public override bool Equals(object compareObject)
		{
			return ReferenceEquals(this, compareObject);
		}

		public override int GetHashCode()
		{
			return RoleId;
		}

		/// <summary>
		/// Scans the registered roles, comparing each RoleId's decimal text to the code. For
		/// example, "12" matches the role whose RoleId is 12, but "012" or a permission name does
		/// not. No match, including a null code, returns null.
		/// </summary>
		public static UserRole GetRoleFromCode(string roleCode)
		{
			foreach (var role in RolesDictionary.Values)
			{
				if (role.RoleId.ToString() == roleCode)
					return role;
			}

			return null;
		}

		/// <summary>
		/// Unlike GetRoleFromCode, an unregistered id throws a plain Exception instead of returning
		/// null.
		/// </summary>
		public static UserRole GetSystemRole(int roleId)
		{
			if (RolesDictionary.TryGetValue(roleId, out var role))
				return role;

			throw new Exception("Unknown User Role: " + roleId);
		}

		/// <summary>
		/// Prints the UserPermission name for RoleId, not Name, so a localized copy still prints
		/// the enum name. An id with no enum member prints an empty string.
		/// </summary>
		public override string ToString()
		{
			return Enum.GetName(typeof(UserPermission), (UserPermission) RoleId) ?? "";
		}
	}
}
