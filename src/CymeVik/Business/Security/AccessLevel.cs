namespace CymeVik.Business.Security
{
    /// <summary>
    /// All supported data action types.
    /// </summary>
    public enum AccessLevel
    {
        /// <summary>
        /// Create is zero, so an uninitialized AccessLevel reads as Create.
        /// </summary>
        Create = 0,
        Delete = 1,
        Execute = 2,
        Read = 3,
        Update = 4
    }
}
