namespace CymeVik.Common.Core.Errors
{
    /// <summary>
    /// Defines the types of errors that can occur in CymeVik.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// NotSet is 0, so it is the default.
        /// </summary>
        NotSet,
        Duplicate,
        Concurrency,
        NotAuthorized,
        NotFound,
        ServerConfiguration,
        UnexpectedError,
        Validation
    }
}
