namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Captures the status, including errors, of the CymeVik database.
    /// </summary>
    public interface IDatabaseConfigurationStatus
    {
        /// <summary>
        /// Checks the database again and updates the values below.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets the database status.
        /// </summary>
        DatabaseStatus Status { get; }

        /// <summary>
        /// Gets whether app can get DB settings for the url the user is going to.
        /// </summary>
        bool CanGetCymeVikDbSettings { get; }

        /// <summary>
        /// Gets the database connection error.
        /// </summary>
        string DatabaseConnectionError { get; }

        /// <summary>
        /// Gets the database server connection error.
        /// </summary>
        string DatabaseServerConnectionError { get; }

        /// <summary>
        /// Gets the table count.
        /// </summary>
        int? TableCount { get; }

        /// <summary>
        /// Gets the database version.
        /// </summary>
        string Version { get; }
    }
}
