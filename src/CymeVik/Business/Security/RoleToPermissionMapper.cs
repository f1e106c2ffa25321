/*
 * Expands legacy role assignments into per-entity permission assignments. The static constructor
 * fills a lookup from each role to a fixed list of UserPermission2 grants. Convert walks the role
 * assignments and builds one assignment per grant, copying the role's customer, project and site
 * scope onto it, then appends one shared MyUser assignment. Lookups go through GetPermissions,
 * which throws for any role without an entry, so every role that can reach Convert must be
 * registered in the static constructor.
 */
namespace CymeVik.Business.Security
{
	using System;
	using System.Collections.Generic;
	using Common.Core.Enums;
	using Common.Core.Security;

	/// <summary>
	/// This class is intended to be a temporary shim between our existing code that uses Roles and the new permissions system.
	/// Mapping Roles to Permissions is not always clear cut, so this class will be useful until the dependency on the legacy
	/// Roles system is removed.
	/// </summary>
	public static class RoleToPermissionMapper
	{
		/// <summary>
		/// Filled once by the static constructor and only read afterwards. The stored lists are
		/// handed out as-is, so every assignment built for a role shares the same UserPermission2
		/// instances, and changing one changes it for all later callers.
		/// </summary>
		private static readonly IDictionary<Common.Core.Enums.UserRole, IList<UserPermission2>> Map = new Dictionary<Common.Core.Enums.UserRole, IList<UserPermission2>>();
		/// <summary>
		/// One static instance with no scope, added to every Convert result. "CRUX" sets the
		/// Create, Read, Update and Execute flags but not Delete. Because it is shared, setting its
		/// scope or expiry would affect every caller.
		/// </summary>
		private static readonly UserPermissionAssignment MyUserPermissionAssignment = new UserPermissionAssignment { Permission = new UserPermission2(EntityType.MyUser, "CRUX") };

		/// <summary>
		/// Output keeps input order: the grants for each role assignment in list order, then the
		/// MyUser assignment once at the end. An empty input still returns a one-item list.
		/// ExpirationDate stays null on every assignment built here, so HasPermission never treats
		/// them as expired.
		/// </summary>
		public static IList<UserPermissionAssignment> Convert(IList<UserRoleAssignment> roleAssignments)
		{
			var output = new List<UserPermissionAssignment>();

			foreach (var userRoleAssignment in roleAssignments)
			{
				// Roles mapped to an empty list, such as PublishReports, add nothing here and do
				// not throw.
				foreach (var userPermission in GetPermissions(userRoleAssignment.Role))
				{
					var userPermissionAssignment = new UserPermissionAssignment
					{
						Permission = userPermission,
						CustomerId = userRoleAssignment.CustomerId,
						ProjectId = userRoleAssignment.ProjectId,
						SiteId = userRoleAssignment.SiteId,
					};
					// No merging happens: two roles with the same scope that grant the same entity
					// produce two separate assignments.
					output.Add(userPermissionAssignment);
				}
			}

			output.Add(MyUserPermissionAssignment);
			return output;
		}

		private static IList<UserPermission2> GetPermissions(Common.Core.Enums.UserRole role)
		{
			IList<UserPermission2> userPermissions;
			if (Map.TryGetValue(role, out userPermissions))
			{
				return userPermissions;
			}
			else
			{
				// An unmapped role fails the whole Convert call, so a partial result is never
				// returned.
				throw new Exception($"No mapping found legacy UserPermission {role}");
			}
		}

		/// <summary>
		/// Runs once before first use and after the field initializers, so Map already exists when
		/// these Adds run. Dictionary.Add throws on a duplicate key, so registering a role twice
		/// makes the type fail to initialise and every later use of the class throw.
		/// </summary>
		static RoleToPermissionMapper()
		{
			Map.Add(Common.Core.Enums.UserRole.DatasetManagement, GetDataSetPermissions());
			Map.Add(Common.Core.Enums.UserRole.MedicationManagement, GetMedicationManagementPermissions());
			Map.Add(Common.Core.Enums.UserRole.ProjectCreation, GetProjectCreationPermissions());
			Map.Add(Common.Core.Enums.UserRole.ProjectManagement, GetProjectManagementPermissions());
			Map.Add(Common.Core.Enums.UserRole.ProjectUserAdministration, GetProjectUserAdministrationPermissions());
			Map.Add(Common.Core.Enums.UserRole.PublishReports, GetPublishReportsPermissions());
			Map.Add(Common.Core.Enums.UserRole.QueryManagement, GetQueryManagementPermissions());
			Map.Add(Common.Core.Enums.UserRole.Randomize, GetRandomizePermissions());
			Map.Add(Common.Core.Enums.UserRole.Reports, GetReportsPermissions());
			Map.Add(Common.Core.Enums.UserRole.Signing, GetSigningPermissions());
			Map.Add(Common.Core.Enums.UserRole.Subject, GetSubjectPermissions());
			Map.Add(Common.Core.Enums.UserRole.SubjectAdministration, GetSubjectAdministrationPermissions());
			Map.Add(Common.Core.Enums.UserRole.SubjectManagement, GetSubjectManagementPermissions());
			Map.Add(Common.Core.Enums.UserRole.SubjectManagementReader, GetSubjectManagementReaderPermissions());
			Map.Add(Common.Core.Enums.UserRole.SubjectManagementSecondary, GetSubjectManagementSecondaryPermissions());
			Map.Add(Common.Core.Enums.UserRole.SubjectMessaging, GetSubjectMessagingPermissions());
			Map.Add(Common.Core.Enums.UserRole.SystemAdministration, GetSystemAdministrationPermissions());
			Map.Add(Common.Core.Enums.UserRole.SystemSetup, GetSystemSetupPermissions());
			Map.Add(Common.Core.Enums.UserRole.Unsigning, GetUnSigningPermissions());
			Map.Add(Common.Core.Enums.UserRole.UserAdministration, GetUserAdministrationPermissions());
			Map.Add(Common.Core.Enums.UserRole.ViewSubjectsTreatment, GetViewSubjectsTreatmentPermissions());
		}

		/// <summary>
		/// UserPermission2 reads each string by letter: C, R, U, D and X set Create, Read, Update,
		/// Delete and Execute. Order does not matter and other letters have no effect, so "CRUD"
		/// and "DURC" are the same grant. This role only reads its nine entities.
		/// </summary>
		private static IList<UserPermission2> GetDataSetPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Filter, "R"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.OutputIntervalGroup, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSite, "R"),
				new UserPermission2(EntityType.ProjectVariableGroup, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		/// <summary>
		/// Full CRUD on medications and their groups, with no project or site read access from this
		/// role.
		/// </summary>
		private static IList<UserPermission2> GetMedicationManagementPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Medication, "CRUD"),
				new UserPermission2(EntityType.MedicationGroup, "CRUD"),
			};
		}

		/// <summary>
		/// Project gets create and read but not update or delete.
		/// </summary>
		private static IList<UserPermission2> GetProjectCreationPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Project, "CR"),
				new UserPermission2(EntityType.Site, "R"),
			};
		}

		private static IList<UserPermission2> GetProjectManagementPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Interval, "CRUD"),
				new UserPermission2(EntityType.IntervalVariableGroup, "CRUD"),
				new UserPermission2(EntityType.Project, "CRUD"),
				new UserPermission2(EntityType.ProjectSite, "CRUD"),
				new UserPermission2(EntityType.ProjectVariableGroup, "CRUD"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.SubjectReport, "CRUD"),
				new UserPermission2(EntityType.VariableGroup, "CRUD"),
			};
		}

		/// <summary>
		/// Repeats the SubjectReport CRUD grant from ProjectManagement, so a user holding both
		/// roles with one scope gets two such assignments.
		/// </summary>
		private static IList<UserPermission2> GetProjectUserAdministrationPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSite, "R"),
				new UserPermission2(EntityType.ProjectUser, "CRUD"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.SubjectReport, "CRUD"),
			};
		}

		/// <summary>
		/// Empty list; the role is registered only so that lookups succeed.
		/// </summary>
		private static IList<UserPermission2> GetPublishReportsPermissions()
		{
			return new List<UserPermission2>
			{
			};
		}

		/// <summary>
		/// Query is the only writable entity; the rest are read-only.
		/// </summary>
		private static IList<UserPermission2> GetQueryManagementPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Encounter, "R"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSubject, "R"),
				new UserPermission2(EntityType.Query, "CRUD"),
				new UserPermission2(EntityType.ScheduledEncounter, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		/// <summary>
		/// "C" alone leaves Read false, so this role creates randomizations without being able to
		/// read them.
		/// </summary>
		private static IList<UserPermission2> GetRandomizePermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Encounter, "R"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.Randomization, "C"),
				new UserPermission2(EntityType.ScheduledEncounter, "R"),
				new UserPermission2(EntityType.Site, "R"),
			};
		}

		private static IList<UserPermission2> GetReportsPermissions()
		{
			return new List<UserPermission2>
			{
			};
		}

		private static IList<UserPermission2> GetSigningPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Encounter, "R"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSubject, "R"),
				new UserPermission2(EntityType.ScheduledEncounter, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		/// <summary>
		/// SubjectAccount is the only writable entity here.
		/// </summary>
		private static IList<UserPermission2> GetSubjectAdministrationPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSubject, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.SubjectAccount, "CRUD"),
			};
		}

		/// <summary>
		/// MySubject gets "CRUX" like the MyUser grant. Encounter has no delete, and EncounterPdf
		/// is execute-only with Read false.
		/// </summary>
		private static IList<UserPermission2> GetSubjectPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.DataEntryScripts, "R"),
				new UserPermission2(EntityType.Encounter, "CRU"),
				new UserPermission2(EntityType.EncounterPdf, "X"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.MySubject, "CRUX"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.CustomEntityDefinition, "R"),
				new UserPermission2(EntityType.SubjectVariableGroup, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		/// <summary>
		/// CustomEntitySet lacks create and delete, and CustomEntityReconciliation lacks update.
		/// Subject lacks delete even though ProjectSubject has full CRUD.
		/// </summary>
		private static IList<UserPermission2> GetSubjectManagementPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.CustomEntity, "CRUD"),
				new UserPermission2(EntityType.CustomEntitySet, "RU"),
				new UserPermission2(EntityType.CustomEntityDefinition, "CRUD"),
				new UserPermission2(EntityType.CustomEntityReconciliation, "CRD"),
				new UserPermission2(EntityType.CustomEntityRevision, "CRUD"),
				new UserPermission2(EntityType.CustomEntityRevisionSummary, "CRUD"),
				new UserPermission2(EntityType.DataEntryScripts, "R"),
				new UserPermission2(EntityType.Encounter, "CRUD"),
				new UserPermission2(EntityType.EncounterPdf, "X"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSubject, "CRUD"),
				new UserPermission2(EntityType.ProjectVariableGroup, "R"),
				new UserPermission2(EntityType.ScheduledEncounter, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.Subject, "CRU"),
				new UserPermission2(EntityType.SubjectReport, "RX"),
				new UserPermission2(EntityType.SubjectVariableGroup, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		/// <summary>
		/// Lists the same twenty entities as GetSubjectManagementPermissions in the same order,
		/// with every grant cut to R except EncounterPdf and SubjectReport, which keep their
		/// execute flag.
		/// </summary>
		private static IList<UserPermission2> GetSubjectManagementReaderPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.CustomEntity, "R"),
				new UserPermission2(EntityType.CustomEntitySet, "R"),
				new UserPermission2(EntityType.CustomEntityDefinition, "R"),
				new UserPermission2(EntityType.CustomEntityReconciliation, "R"),
				new UserPermission2(EntityType.CustomEntityRevision, "R"),
				new UserPermission2(EntityType.CustomEntityRevisionSummary, "R"),
				new UserPermission2(EntityType.DataEntryScripts, "R"),
				new UserPermission2(EntityType.Encounter, "R"),
				new UserPermission2(EntityType.EncounterPdf, "X"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSubject, "R"),
				new UserPermission2(EntityType.ProjectVariableGroup, "R"),
				new UserPermission2(EntityType.ScheduledEncounter, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.Subject, "R"),
				new UserPermission2(EntityType.SubjectReport, "RX"),
				new UserPermission2(EntityType.SubjectVariableGroup, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		/// <summary>
		/// Unlike the other subject roles, grants nothing on Site or Interval.
		/// </summary>
		private static IList<UserPermission2> GetSubjectManagementSecondaryPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.DataEntryScripts, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		private static IList<UserPermission2> GetSubjectMessagingPermissions()
		{
			return new List<UserPermission2>
			{
			};
		}

		/// <summary>
		/// Customer CRUD plus Email read; no project or site entities.
		/// </summary>
		private static IList<UserPermission2> GetSystemAdministrationPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Customer, "CRUD"),
				new UserPermission2(EntityType.Email, "R"),
			};
		}

		/// <summary>
		/// The only role in this map that can write Site; every other role reads it at most.
		/// </summary>
		private static IList<UserPermission2> GetSystemSetupPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Account, "CRUD"),
				new UserPermission2(EntityType.Site, "CRUD"),
				new UserPermission2(EntityType.SubjectVariableGroup, "CRUD"),
			};
		}

		/// <summary>
		/// The same eight read grants as GetSigningPermissions, but built as a separate list, so
		/// the two roles share no instances.
		/// </summary>
		private static IList<UserPermission2> GetUnSigningPermissions()
		{
			return new List<UserPermission2>
			{
				new UserPermission2(EntityType.Encounter, "R"),
				new UserPermission2(EntityType.Interval, "R"),
				new UserPermission2(EntityType.IntervalVariableGroup, "R"),
				new UserPermission2(EntityType.Project, "R"),
				new UserPermission2(EntityType.ProjectSubject, "R"),
				new UserPermission2(EntityType.ScheduledEncounter, "R"),
				new UserPermission2(EntityType.Site, "R"),
				new UserPermission2(EntityType.VariableGroup, "R"),
			};
		}

		/// <summary>
		/// Empty list; ProjectUser grants come only from ProjectUserAdministration.
		/// </summary>
		private static IList<UserPermission2> GetUserAdministrationPermissions()
		{
			return new List<UserPermission2>
			{
			};
		}

		/// <summary>
		/// Empty list, so this role adds no entity access of its own.
		/// </summary>
		private static IList<UserPermission2> GetViewSubjectsTreatmentPermissions()
		{
			return new List<UserPermission2>
			{
			};
		}
	}
}
