namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// Defines the enrollment status of a subject in a project.
    /// </summary>
    public enum EnrollmentStatus
    {
        /// <summary>
        /// Values with gaps; 90 and above are outside the screening-to-enrollment sequence of 1 to
        /// 4.
        /// </summary>
        NotSet = 0,
        InScreening = 1,
        FailedScreening = 2,
        PassedScreening = 3,
        Enrolled = 4,
        NotInProject = 90,
        UnknownInformational = 98,
        Unknown = 99
    }
}
