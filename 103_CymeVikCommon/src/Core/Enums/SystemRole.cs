/*
 * Defines a fixed set of role objects, one per UserRole value, each tagged with a RoleType and a
 * flag saying whether it counts as an assignable role. The static constructor builds every
 * instance, and the private constructor registers each one in a shared dictionary keyed by
 * UserRole. Lookups by enum value or by enum name therefore return those same instances. AllRoles,
 * GetRoleFromCode and GetSystemRole all read that dictionary, which is filled once during type
 * initialization and not changed afterwards. CreateLocalizedRole makes unregistered copies that
 * keep a role's identity fields but carry a display name.
 */
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// System roles are used to manage permissions using role definition tables.
    /// 
    /// NOTE: The values below also appear in the Role Code in
    ///       C:\Project\Source\NET\CymeVik\Web\Documents\RoleUserDefinition.xlsx
    /// </summary>
    public sealed class SystemRole
    {
        #region ROLE VALUES
        // Role names, used by the code
        public static readonly SystemRole AnyProjectRole;
        public static readonly SystemRole DatasetManagement;
        public static readonly SystemRole MedicationManagement;
        public static readonly SystemRole ProjectCreation;
        public static readonly SystemRole ProjectManagement;
        public static readonly SystemRole PublishReports;
        public static readonly SystemRole Randomize;
        public static readonly SystemRole Reports;
        public static readonly SystemRole QueryManagement;
        public static readonly SystemRole Signing;
        public static readonly SystemRole SubjectAdministration;
        public static readonly SystemRole SubjectManagement;
        public static readonly SystemRole SubjectManagementReader;
        public static readonly SystemRole SubjectManagementSecondary;
        public static readonly SystemRole SystemAdministration;
        public static readonly SystemRole SystemSetup;
        public static readonly SystemRole Unsigning;
        public static readonly SystemRole ViewSubjectsTreatment; 
        #endregion

        #region Private Static Variables
        /// <summary>
        /// Created by its field initializer before the static constructor body runs, so it already
        /// exists when the role constructors add to it.
        /// </summary>
        private static readonly IDictionary<UserRole, SystemRole> RolesDictionary = new Dictionary<UserRole, SystemRole>();

        /// <summary>
        /// This is here to get VDG to give us the correct RoleCode.  We wouldn't have to worry about RoleCode if we didn't load from a database because the RoleCode would
        /// be the enum value as a string.  The below is the role in the Workspace system role value that is used before the @ to get the chained role.
        /// </summary>
        public const string WorkspaceRoleCode = "Workspace";
        #endregion


        #region Public Properties
        public static IEnumerable<SystemRole> AllRoles
        {
            get
            {
                // Skips roles built with isRole false, so AnyProjectRole is left out here even
                // though GetSystemRole and GetRoleFromCode still return it; the query is evaluated
                // again each time it is enumerated.
                return RolesDictionary.Values.Where(r => r._isRole); 
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public int RoleId
        {
            // The numeric value of the UserRole enum, which GetHashCode also returns.
            get { return (int) UserRole; }
        }

        public RoleType RoleType
        {
            get { return _roleType; }
        }

        public UserRole UserRole
        {
            get { return _userRole; }
        }
        #endregion  

        #region Public functions
        /// <summary>
        /// Matches the enum name exactly and case-sensitively, not the field name:
        /// DatasetManagement is found with "DataSetManagement", while "DatasetManagement" returns
        /// null. Localized copies are never returned because they are not in the dictionary.
        /// </summary>
        public static SystemRole GetRoleFromCode(string roleCode)
        {
            foreach (var role in RolesDictionary.Values)
            {
                if (role.UserRole.ToString() == roleCode)
                {
                    return role;
                }
            }

            return null;
        }

        public static SystemRole GetSystemRole(UserRole userRole)
        {
            // The dictionary indexer throws KeyNotFoundException for a UserRole that the static
            // constructor did not register.
            return RolesDictionary[userRole];
        }
        #endregion

        #region Public Override Functions
        public override bool Equals(object compareObject)
        {
            /* This should always be ok, since the constructor is private and only the roles defined here can exist */
            return this == compareObject;
        }

        public override int GetHashCode()
        {
            return RoleId;
        }

        public override string ToString()
        {
            return UserRole.ToString();
        }
        #endregion

        public SystemRole CreateLocalizedRole(string name)
        {
            // A null or empty name falls back to a marker built from the role's own name, for
            // example "NO RESOURCE KEY FOR Reports" when called on Reports.
            return !string.IsNullOrEmpty(name)
                ? new SystemRole(this, name)
                : new SystemRole(this, "NO RESOURCE KEY FOR " + _name);
        }

        #region Private Constructors
        /// <summary>
        /// Copy used for localization: it takes every field from the source role except the name
        /// and, unlike the other constructor, does not register itself in the dictionary.
        /// </summary>
        private SystemRole(SystemRole role, string name)
        {
            _intValue = role._intValue;
            _userRole = role.UserRole;
            _name = name;
            _roleType = role._roleType;
            _isRole = role._isRole;
        }

        /// <summary>
        /// Creates and stores the specified RoleType
        /// </summary>
        /// <param name="userRole"></param>
        /// <param name="roleType"></param>
        private SystemRole(UserRole userRole, RoleType roleType, bool isRole)
        {
            // Dictionary.Add throws on a repeated key, so registering the same UserRole twice
            // would make type initialization of SystemRole fail.
            RolesDictionary.Add(userRole, this);
            _userRole = userRole;
            // Registered roles use the enum name as their Name until a localized copy supplies
            // another.
            _name = userRole.ToString();
            _roleType = roleType;
            _isRole = isRole;
        }
        #endregion

        #region Private Variables
        private readonly int _intValue;
        private readonly bool _isRole;
        private readonly string _name;
        private readonly RoleType _roleType;
        private readonly UserRole _userRole;
        #endregion

        /// <summary>
        /// Each call registers its role in RolesDictionary; the RoleType tags it as Global, System,
        /// Project or ProjectSite, and the third argument decides whether AllRoles includes it.
        /// </summary>
        static SystemRole()
        {
            AnyProjectRole = new SystemRole(UserRole.AnyProjectRole, RoleType.ProjectSite, false);
            DatasetManagement = new SystemRole(UserRole.DataSetManagement, RoleType.ProjectSite, true);
            MedicationManagement = new SystemRole(UserRole.MedicationManagement, RoleType.System, true);
            ProjectCreation = new SystemRole(UserRole.ProjectCreation, RoleType.System, true);
            ProjectManagement = new SystemRole(UserRole.ProjectManagement, RoleType.Project, true);
            PublishReports = new SystemRole(UserRole.PublishReports, RoleType.Project, true);
            QueryManagement = new SystemRole(UserRole.QueryManagement, RoleType.ProjectSite, true);
            Randomize = new SystemRole(UserRole.Randomize, RoleType.ProjectSite, true);
            Reports = new SystemRole(UserRole.Reports, RoleType.ProjectSite, true);
            Signing = new SystemRole(UserRole.Signing, RoleType.ProjectSite, true);
            SubjectAdministration = new SystemRole(UserRole.SubjectAdministration, RoleType.ProjectSite, true);
            SubjectManagement = new SystemRole(UserRole.SubjectManagement, RoleType.ProjectSite, true);
            SubjectManagementReader = new SystemRole(UserRole.SubjectManagementReader, RoleType.ProjectSite, true);
            SubjectManagementSecondary = new SystemRole(UserRole.SubjectManagementSecondary, RoleType.ProjectSite, true);
            SystemAdministration = new SystemRole(UserRole.SystemAdministration, RoleType.Global, true);
            SystemSetup = new SystemRole(UserRole.SystemSetup, RoleType.System, true);
            Unsigning = new SystemRole(UserRole.Unsigning, RoleType.ProjectSite, true);
            ViewSubjectsTreatment = new SystemRole(UserRole.ViewSubjectsTreatment, RoleType.ProjectSite, true);
        }
    }
}
