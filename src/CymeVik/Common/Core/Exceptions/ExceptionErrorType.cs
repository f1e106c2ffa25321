/*
 * Defines a fixed set of error categories, each a static instance that holds only a human-readable
 * description. CodeException, for example, passes CodeError to its base exception.
 */
namespace CymeVik.Common.Core.Exceptions
{
    /// <summary>
    /// Strongly typed set of exception error types, each with a description.
    /// </summary>

    public sealed class ExceptionErrorType
    {
        private string _description;
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// The constructor is public, so callers can create categories beyond those listed. Equals
        /// is not overridden, so two categories with the same description are still different
        /// objects.
        /// </summary>
        public ExceptionErrorType(string description)
        {
            _description = description;
        }

        /// <summary>
        /// The descriptions are sentences meant for users, and several explain the likely cause of
        /// the error.
        /// </summary>
        public static ExceptionErrorType Unknown = new ExceptionErrorType("An unexpected error occurred.");
        public static ExceptionErrorType Concurrency = new ExceptionErrorType("Concurrency error.  This typically happens when another user changes the same data you are changing before you were able save your changes.");
        public static ExceptionErrorType CodeError = new ExceptionErrorType("Code error. The system encountered an unexpected condition");
        public static ExceptionErrorType DuplicateKey = new ExceptionErrorType("Duplicate key error.  This error is caused by adding a second entity to the system that has the same unique identifier as another entity in the system.");
        public static ExceptionErrorType ForeignKeyViolation = new ExceptionErrorType("Foreign key violation.");
        public static ExceptionErrorType InvalidData = new ExceptionErrorType("Invalid data.");
        public static ExceptionErrorType NullInNotNullField = new ExceptionErrorType("Null field error.  This is caused because a required field was not entered.");
        public static ExceptionErrorType AccessDenied = new ExceptionErrorType("Access denied.  You do not have access to the specified page.");
        public static ExceptionErrorType ParseError = new ExceptionErrorType("Parse error.");
        public static ExceptionErrorType PasswordChangeFailed = new ExceptionErrorType("Password change failure.");
    }
}
