/*
 * Numbers user rights such as setup, project, subject, report and signing permissions.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum UserPermission
    {
        /// <summary>
        /// Besides these two negative values and Subject at 100, members fill 1 to 21 without gaps;
        /// none is zero, so a default value names no member.
        /// </summary>
        AnyCustomerRole = -98,
        AnyProjectRole = -99,

        DataSetManagement = 3,

        MedicationManagement = 6,
        ProjectCreation = 5,
        ProjectManagement = 16,
        ProjectUserAdministration = 19,

        PublishReports = 11,

        Randomize = 10,
        Reports = 4,
        QueryManagement = 17,
        Signing = 8,
        SubjectAdministration = 7,
        SubjectManagement = 2,
        SubjectManagementReader = 14,
        SubjectManagementSecondary = 13,
        SystemAdministration = 15,
        SystemSetup = 1,
        Unsigning = 9,
        UserAdministration = 18,
        ViewSubjectsTreatment = 12,

        Subject = 100,
        AuthenticatedUser = 20,
        SystemConfiguration = 21
    }
}
