namespace CymeVik.Business.SubjectsNS
{
    /// <summary>
    /// Represents a subject entity.
    /// </summary>
    public interface ISubject
    {
        /// <summary>
        /// Gets the subject id.
        /// </summary>
        int SubjectId { get; }

        /// <summary>
        /// Gets the reference id.
        /// </summary>
        string ReferenceId { get; }

        /// <summary>
        /// Gets the first name.
        /// </summary>
        string FirstName { get; }

        /// <summary>
        /// Gets the last name.
        /// </summary>
        string LastName { get; }

        /// <summary>
        /// Gets the middle initial.
        /// </summary>
        string MiddleInitial { get; }
    }
}
