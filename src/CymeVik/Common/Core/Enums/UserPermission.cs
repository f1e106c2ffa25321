/*
 * Numbers each user permission. The concrete permissions use 1 to 20 with no gaps, though they are
 * listed out of order; AuthenticatedUser, SystemConfiguration and Subject sit apart at 90, 91 and
 * 100. Only five members carry Display names.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	public enum UserPermission
	{
		/// <summary>
		/// The negative values, -99 to -97, cannot collide with any positive permission number.
		/// </summary>
		AnyCustomerRole = -99,
		AnyProjectRole = -98,
		AnyProjectSiteRole = -97,
		DataSetManagement = 3,
		MedicationManagement = 6,
		[Display(Name="Project Creation / Deletion")]
		ProjectCreation = 5,
		[Display(Name="Project Management")]
		ProjectManagement = 16,
		ProjectUserAdministration = 19,
		[Display(Name="Publish Reports")]
		PublishReports = 11,
		Randomize = 10,
		Reports = 4,
		QueryManagement = 17,
		Signing = 8,
		SubjectAdministration = 7,
		SubjectManagement = 2,
		SubjectManagementReader = 14,
		SubjectManagementSecondary = 13,
		SubjectMessaging = 20,
		SystemAdministration = 15,
		SystemSetup = 1,
		Unsigning = 9,
		UserAdministration = 18,
		ViewSubjectsTreatment = 12,
		Subject = 100,

		[Display(Name="Authenticated User")]
		AuthenticatedUser = 90,
		[Display(Name="System Configuration")]
		SystemConfiguration = 91
	}
}
