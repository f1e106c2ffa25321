/*
 * Declares a user's identity properties; all are read-only except Username, and UsersSubjectId may
 * be null.
 */
namespace CymeVik.Business.Sessions
{
	public interface IAuthorizationContext
	{
		bool IsWindowsAdminContext
		{
			get;
		}

		int UserId
		{
			get;
		}

		int? UsersSubjectId
		{
			get;
		}

		int CustomerId
		{
			get;
		}

		string Username
		{
			get;
			set;
		}

		string UserEmail
		{
			get;
		}
	}
}
