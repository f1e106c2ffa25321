namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Validates database state.
    /// </summary>
    public enum DatabaseStatus
    {
        /// <summary>
        /// Default before any check has run.
        /// </summary>
        NotSet,

        /// <summary>
        /// The server is not available.
        /// </summary>
        ServerInaccessible,

        /// <summary>
        /// The database can't be reached.
        /// </summary>
        CannotConnect,

        /// <summary>
        /// The CymeVik database does not exist.
        /// </summary>
        DoesNotExist,

        /// <summary>
        /// There aren't any user database objects.
        /// </summary>
        NotInitialized,

        /// <summary>
        /// The database fails its checks though it is reachable.
        /// </summary>
        Corrupt,

        /// <summary>
        /// Anything referring to the CymeVik executor will return this status.
        /// </summary>
        UserNotExecutor,

        /// <summary>
        /// Database version does not match web application version.
        /// </summary>
        VersionMismatch,

        /// <summary>
        /// User can log in.
        /// </summary>
        Ready
    }

}
