/*
 * Holds the identity of a signed-in portal user and converts it to and from a semicolon-separated
 * string in the order customer, user, subject, username, session. ToString writes that form and
 * Parse reads it back. For example, "5;42;-1;ann;900" gives CustomerId 5, UserId 42, SubjectId -1,
 * Username "ann" and SessionId 900.
 */
namespace CymeVik.Web.UI.CustomPortal
{
	public class CustomPortalAuthenticatedUserInfo
	{
		#region properties

		public int CustomerId { get; private set; }
		public int SessionId { get; private set; }
		public int SubjectId { get; private set; }
		public int UserId { get; private set; }
		public string Username { get; set; }

		#endregion

		public CustomPortalAuthenticatedUserInfo(int customerId, int userId, int? subjectId, string username, int sessionId)
		{
			CustomerId = customerId;
			UserId = userId;
			Username = username;

			// A missing subject is stored as -1, so SubjectId is always an int and ToString writes
			// -1 in its place.
			if (subjectId == null)
			{
				SubjectId = -1;
			}
			else
			{
				SubjectId = (int)subjectId;
			}

			SessionId = sessionId;
		}

		#region Parse

		public static CustomPortalAuthenticatedUserInfo Parse(string infoString)
		{
			// handle what appears to be an old cookie:
			string[] split = infoString.Split(';');
			if (split.Length == 3 || string.IsNullOrEmpty(split[3]))
			{
				return new CustomPortalAuthenticatedUserInfo(int.Parse(split[0]), int.Parse(split[1]), null, split[3], int.Parse(split[4]));
			}

			// handle what appears to be a proper auth cookie:
			return new CustomPortalAuthenticatedUserInfo(
				int.Parse(split[0]),
				int.Parse(split[1]),
				int.Parse(split[2]),
				split[3],
				int.Parse(split[4]));
		}
		#endregion
		#region Overrides

		public override string ToString()
		{
			return CustomerId + ";" + UserId + ";" + SubjectId + ";" + Username + ";" + SessionId;
		}

		#endregion
	}
}
