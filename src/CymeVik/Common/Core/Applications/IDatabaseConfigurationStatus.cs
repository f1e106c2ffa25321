namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// ServerInaccessible is 1 and the later values count upward, so Ready is 8; stored numbers
    /// depend on this order.
    /// </summary>
    public enum DatabaseStatus
    {
        NotSet = 0,
        ServerInaccessible = 1,
        CannotConnect,
        DoesNotExist,
        NotInitialized,
        Corrupt,
        UserNotExecutor,
        VersionMismatch,
        Ready
    }

    public interface IDatabaseConfigurationStatus
    {
        DatabaseStatus Status { get; }

        /// <summary>
        /// Gets whether app can get DB settings for the url the user is going to.
        /// </summary>
        bool CanGetCymeVikDbSettings { get; }

        string DatabaseConnectionError { get; }

        string DatabaseServerConnectionError { get; }

        /// <summary>
        /// Null when the table count could not be read.
        /// </summary>
        int? TableCount { get; }

        string Version { get; }

        void Refresh();
    }
}
