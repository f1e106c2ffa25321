namespace CymeVik.Business.Security {
	/// <summary>
	/// Enumeration of error codes related to login.
	/// </summary>
	public enum LoginError {
		/// <summary>
		/// No error.
		/// </summary>
		None = 0,

		/// <summary>
		/// The login name was not found.
		/// </summary>
		LoginNameNotFound,

		/// <summary>
		/// The password is invalid.
		/// </summary>
		InvalidPassword,

		/// <summary>
		/// Too many failed attempts to log in. Account has been locked.
		/// </summary>
		TooManyFailedAttempts
	}
}
