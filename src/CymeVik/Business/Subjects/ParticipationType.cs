namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// How a subject participates in a project.
    /// </summary>
    public enum ParticipationType
    {
        /// <summary>
        /// None, value 0, means no participation.
        /// </summary>
        None = 0,
        Enroll = 1,
        Screen = 2
    }
}
