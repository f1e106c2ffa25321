namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// The enumeration of Enrollment Status identifies at which stage of a project participation 
    /// the subject is.
    /// </summary>
    public enum EnrollmentStatus
    {
        //If you change these, you need to update the db (Enums.sql)
        NotSet = 0,
        /// <summary>
        /// Stages 1 to 4 follow participation order. The values from 90 up sit outside that
        /// sequence.
        /// </summary>
        InScreening = 1,
        FailedScreening = 2,
        PassedScreening = 3,
        Enrolled = 4,

        //The Enrollment Status is not a required field,
        //so NotInProject represents a null value in the database.
        //This is really only used for the reporting of the subject variables
        //so that it will show a value
        NotInProject = 90,
        UnknownInformational = 98,

        Unknown = 99
    }
}
