namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// Defines the category of a variable group:
    /// Subject, Project Subject or Project.  Values lines up with underlying value in database as convenient side-effect.
    /// </summary>
    [System.Serializable]
    public enum VariableGroupCategory
    {
        /// <summary>
        /// Unknown is 0, so default(VariableGroupCategory) is Unknown, not NotSet (99).
        /// </summary>
        Unknown = 0,
        Subject = 1,
        ProjectSubject = 2,
        Interval = 3,
        Project = 4,
        NotSet = 99
    }
}
