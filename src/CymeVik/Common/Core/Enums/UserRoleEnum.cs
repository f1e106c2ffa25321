/*
 * Defines a closed set of user roles as static instances of a sealed class. Each role has an id, a
 * code, a display name, a RoleType scope and an IsRole flag. During type initialization, each
 * instance from the primary constructor registers itself by id in a shared static dictionary,
 * which the id and code lookups read. Localized copies keep every field but the name and are not
 * registered.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Enums
{
	public sealed class UserRoleEnum
	{
		private readonly int _intValue;
		private readonly string _code;
		private readonly RoleType _roleType;
		private readonly string _name;
		private readonly bool _isRole;
		/// <summary>
		/// Declared before the role fields so static initialization creates it first; the role
		/// constructors add to it.
		/// </summary>
		private static readonly IDictionary<int, UserRoleEnum> _rolesDictionary = new Dictionary<int, UserRoleEnum>();

		/// <summary>
		/// Uses a negative id and IsRole false, unlike the numbered roles.
		/// </summary>
		public static readonly UserRoleEnum ANY_PROJECT_ROLE = new UserRoleEnum(-99, "AnyProjectRole", RoleType.ProjectSite, false);
		public static readonly UserRoleEnum SYSTEM_SETUP = new UserRoleEnum(1, "SystemSetup", RoleType.Customer, true);
		public static readonly UserRoleEnum SUBJECT_MANAGEMENT = new UserRoleEnum(2, "SubjectManagement", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum DATASET_MANAGEMENT = new UserRoleEnum(3, "DataSetManagement", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum REPORTS = new UserRoleEnum(4, "Reports", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum PROJECT_CREATION = new UserRoleEnum(5, "ProjectCreation", RoleType.Customer, true);
		public static readonly UserRoleEnum MEDICATION_MANAGEMENT = new UserRoleEnum(6, "MedicationManagement", RoleType.Customer, true);
		public static readonly UserRoleEnum SUBJECT_ADMINISTRATION = new UserRoleEnum(7, "SubjectAdministration", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum SIGNING = new UserRoleEnum(8, "Signing", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum UNSIGNING = new UserRoleEnum(9, "Unsigning", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum RANDOMIZE = new UserRoleEnum(10, "Randomize", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum PUBLISH_REPORTS = new UserRoleEnum(11, "PublishReports", RoleType.Project, true);
		public static readonly UserRoleEnum VIEW_SUBJECTS_TREATMENT = new UserRoleEnum(12, "ViewSubjectsTreatment", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum SUBJECT_MANAGEMENT_SECONDARY = new UserRoleEnum(13, "SubjectManagementSecondary", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum SUBJECT_MANAGEMENT_READER = new UserRoleEnum(14, "SubjectManagementReader", RoleType.ProjectSite, true);
		public static readonly UserRoleEnum SYSTEM_ADMINISTRATION = new UserRoleEnum(15, "SystemAdministration", RoleType.Global, true);
        public static readonly UserRoleEnum PROJECT_MANAGEMENT = new UserRoleEnum(16, "ProjectManagement", RoleType.Project, true);

        public static IDictionary<int, UserRoleEnum> RolesDictionary
		{
			get { return _rolesDictionary; }
		}

		public string Code
		{
			get { return _code; }
		}

		public int IntValue
		{
			get { return _intValue; }
		}

		public bool IsRole
		{
			get { return _isRole; }
		}

		public string Name
		{
			get { return _name; }
		}

		public int RoleId
		{
			get { return IntValue; }
		}

		public RoleType RoleType
		{
			get { return _roleType; }
		}

		public static UserRoleEnum GetRoleFromCode(string roleCode)
		{
			// Linear, case-insensitive scan over the registered roles; returns null when no code
			// matches.
			foreach (UserRoleEnum role in _rolesDictionary.Values)
			{
				if (StringUtils.IsEqualIgnoreCase(role.Code, roleCode))
				{
					return role;
				}
			}
			return null;
		}

		public static UserRoleEnum GetRoleFromId(int roleId)
		{
			// The dictionary indexer throws KeyNotFoundException for an unregistered id such as 0.
			return _rolesDictionary[roleId];
		}

		public static void GetRoles(RoleType type)
		{
		}

		public override bool Equals(object compareObject)
		{
			// Reference comparison, so a localized copy is not equal to the registered instance
			// even though both share the same hash code.
			if (this == compareObject)
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return IntValue;
		}

		public override string ToString()
		{
			return Code;
		}

		public UserRoleEnum CreateLocalizedRole(string name)
		{
			// A null or empty name falls back to a marker text, e.g. REPORTS gives "NO RESOURCE
			// KEY FOR Reports".
			if (!string.IsNullOrEmpty(name))
			{
				return new UserRoleEnum(this, name);
			}
			return new UserRoleEnum(this, "NO RESOURCE KEY FOR " + _name);
		}

		private UserRoleEnum(UserRoleEnum role, string name)
		{
			// Copies without registering, so RolesDictionary keeps only the canonical instances.
			_intValue = role._intValue;
			_code = role._code;
			_name = name;
			_roleType = role._roleType;
			_isRole = role._isRole;
		}

		private UserRoleEnum(int intValue, string code, RoleType roleType, bool isRole)
		{
			// A repeated id would make Add throw during type initialization, leaving the class
			// unusable.
			_rolesDictionary.Add(intValue, this);
			_intValue = intValue;
			_code = code;
			_name = code;
			_roleType = roleType;
			_isRole = isRole;
		}
	}
}
