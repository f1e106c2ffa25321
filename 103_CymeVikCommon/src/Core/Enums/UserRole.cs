/*
 * Defines the fixed set of user roles, each built from a UserPermission value and registered by
 * its integer id in a static dictionary as the static fields initialise. GetSystemRole finds a
 * role by id, and GetRoleFromCode finds it by the id's decimal text, which is also what ToString
 * returns. AllRoles lists only entries created with the role flag set. CreateLocalizedRole makes
 * unregistered copies that share id and type but carry a different Name.
 */
namespace CymeVik.Common.Core.Enums
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public sealed class UserRole
    {
        public const string WorkspaceRoleCode = "Workspace";
        /// <summary>
        /// Must stay above the instance fields, since constructors add to it during static
        /// initialisation; two roles built from the same UserPermission value would make Add throw
        /// and break type initialisation.
        /// </summary>
        private static readonly IDictionary<int, UserRole> RolesDictionary = new Dictionary<int, UserRole>();
        public static readonly UserRole DatasetManagement = new UserRole(UserPermission.DataSetManagement, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole MedicationManagement = new UserRole(UserPermission.MedicationManagement, RoleType.Customer, true, true, new UserPermission[0]);
        public static readonly UserRole ProjectCreation = new UserRole(UserPermission.ProjectCreation, RoleType.Customer, true, true, new UserPermission[0]);
        public static readonly UserRole ProjectManagement = new UserRole(UserPermission.ProjectManagement, RoleType.Project, true, true, new UserPermission[0]);
        public static readonly UserRole ProjectUserAdministration = new UserRole(UserPermission.ProjectUserAdministration, RoleType.Customer, true, true, new UserPermission[0]);
        public static readonly UserRole PublishReports = new UserRole(UserPermission.PublishReports, RoleType.Project, true, true, new UserPermission[0]);
        public static readonly UserRole QueryManagement = new UserRole(UserPermission.QueryManagement, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole Randomize = new UserRole(UserPermission.Randomize, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole Reports = new UserRole(UserPermission.Reports, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole Signing = new UserRole(UserPermission.Signing, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole SubjectAdministration = new UserRole(UserPermission.SubjectAdministration, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole SubjectManagement = new UserRole(UserPermission.SubjectManagement, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole SubjectManagementReader = new UserRole(UserPermission.SubjectManagementReader, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole SubjectManagementSecondary = new UserRole(UserPermission.SubjectManagementSecondary, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole SystemAdministration = new UserRole(UserPermission.SystemAdministration, RoleType.Global, true, true, new UserPermission[0]);
        public static readonly UserRole SystemSetup = new UserRole(UserPermission.SystemSetup, RoleType.Customer, true, true, new UserPermission[0]);
        public static readonly UserRole Unsigning = new UserRole(UserPermission.Unsigning, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole UserAdministration = new UserRole(UserPermission.UserAdministration, RoleType.Global, true, true, new UserPermission[0]);
        public static readonly UserRole ViewSubjectsTreatment = new UserRole(UserPermission.ViewSubjectsTreatment, RoleType.ProjectSite, true, true, new UserPermission[0]);
        public static readonly UserRole AuthenticatedUser = new UserRole(UserPermission.AuthenticatedUser, RoleType.ProjectSite, false, true, new UserPermission[0]);
        public static readonly UserRole AnyCustomerRole = new UserRole(UserPermission.AnyCustomerRole, RoleType.ProjectSite, false, true, new UserPermission[0]);
        public static readonly UserRole AnyProjectRole = new UserRole(UserPermission.AnyProjectRole, RoleType.ProjectSite, false, true, new UserPermission[0]);
        public static readonly UserRole SystemConfiguration = new UserRole(UserPermission.SystemConfiguration, RoleType.ProjectSite, false, true, new UserPermission[0]);
        public static readonly UserRole Subject = new UserRole(UserPermission.Subject, RoleType.ProjectSite, false, true, new UserPermission[0]);
        private readonly bool _isRole;

        /// <summary>
        /// Localisation copy: passes addToDictionary false so it does not clash with the registered
        /// original on the same RoleId, and takes no extra permissions, so its Permissions list
        /// holds only its own permission.
        /// </summary>
        private UserRole(UserRole role, string name) : this((UserPermission) role.RoleId, role.RoleType, role._isRole, false, new UserPermission[0])
        {
            this.Name = name;
        }

        /// <summary>
        /// RoleId is the numeric value of the permission and Name is its enum member name.
        /// Permissions starts with the role's own permission followed by any extras; every field
        /// here passes an empty array, so each list has exactly one entry.
        /// </summary>
        private UserRole(UserPermission role, RoleType roleType, bool isRole, bool addToDictionary = true, params UserPermission[] permissions)
        {
            this.RoleId = (int) role;
            this.Name = role.ToString();
            this.RoleType = roleType;
            this._isRole = isRole;
            if (addToDictionary)
            {
                RolesDictionary.Add(this.RoleId, this);
            }
            this.Permissions = new List<UserPermission>();
            this.Permissions.Add((UserPermission) this.RoleId);
            this.Permissions.AddRange(permissions);
        }

        /// <summary>
        /// A null or empty name still yields a copy, named "NO RESOURCE KEY FOR " plus the enum
        /// name, e.g. "NO RESOURCE KEY FOR Signing".
        /// </summary>
        public UserRole CreateLocalizedRole(string name) => 
            !string.IsNullOrEmpty(name) ? new UserRole(this, name) : new UserRole(this, "NO RESOURCE KEY FOR " + this.Name);

        /// <summary>
        /// Identity only: a localized copy is not Equal to the role it came from, though both
        /// return the same hash code.
        /// </summary>
        public override bool Equals(object compareObject) => 
            ReferenceEquals(this, compareObject);

        public override int GetHashCode() => 
            this.RoleId;

        /// <summary>
        /// Linear scan comparing the id's text by ordinal equality, so only the exact digits match:
        /// for an id of 12, "12" finds it but "012" or " 12" do not. Unknown or null codes give
        /// null, and localized copies are never found because they are not registered.
        /// </summary>
        public static UserRole GetRoleFromCode(string roleCode)
        {
            foreach (UserRole role in RolesDictionary.Values)
            {
                if (role.RoleId.ToString() == roleCode)
                {
                    return role;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetRoleFromCode, an unknown id raises a plain Exception instead of returning
        /// null.
        /// </summary>
        public static UserRole GetSystemRole(int roleId)
        {
            UserRole role;
            if (!RolesDictionary.TryGetValue(roleId, out role))
            {
                throw new Exception("Unknown User Role: " + roleId);
            }
            return role;
        }

        public override string ToString() => 
            this.RoleId.ToString();

        public int RoleId { get; }

        /// <summary>
        /// The same list is returned on every read, so changes made through it are seen by every
        /// holder of that role.
        /// </summary>
        public List<UserPermission> Permissions { get; }

        /// <summary>
        /// Deferred query, re-run on each enumeration; it leaves out the five entries built with
        /// isRole false (AuthenticatedUser, AnyCustomerRole, AnyProjectRole, SystemConfiguration,
        /// Subject), which GetSystemRole still finds.
        /// </summary>
        public static IEnumerable<UserRole> AllRoles =>
            from r in RolesDictionary.Values
            where r._isRole
            select r;

        public string Name { get; }

        public RoleType RoleType { get; }
    }
}
