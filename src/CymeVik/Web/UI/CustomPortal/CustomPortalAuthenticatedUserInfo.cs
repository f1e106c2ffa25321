/*
 * Carries the identity of a signed-in portal user and converts it to and from one
 * semicolon-separated string. ToString writes the customer, user, subject, username and session
 * values in that order, and Parse reads the fields back by the same positions, so the two must
 * change together.
 */
namespace CymeVik.Web.UI.CustomPortal
{
    public class CustomPortalAuthenticatedUserInfo
    {
        public int CustomerId { get; private set; }
        public int SessionId { get; private set; }
        public int SubjectId { get; private set; }
        public int UserId { get; private set; }
        public string Username { get; set; }

        /// <summary>
        /// A missing subject is stored as -1, so SubjectId always holds a number; for example,
        /// customer 5, user 12, no subject, username user1 and session 40 give "5;12;-1;user1;40"
        /// from ToString.
        /// </summary>
        public CustomPortalAuthenticatedUserInfo(int customerId, int userId, int? subjectId, string username, int sessionId)
        {
            CustomerId = customerId;
            UserId = userId;
            Username = username;
            if (!subjectId.HasValue)
                SubjectId = -1;
            else
                SubjectId = subjectId.Value;
            SessionId = sessionId;
        }

        /// <summary>
        /// Splits on ';' and converts the numeric fields by position with int.Parse, which throws
        /// FormatException when one of those fields is not a number.
        /// </summary>
        public static CustomPortalAuthenticatedUserInfo Parse(string infoString)
        {
            string[] parts = infoString.Split(';');

            if (parts.Length == 3 || string.IsNullOrEmpty(parts[3]))
                return new CustomPortalAuthenticatedUserInfo(int.Parse(parts[0]), int.Parse(parts[1]), null,
                    parts[3], int.Parse(parts[4]));
            else
                return new CustomPortalAuthenticatedUserInfo(int.Parse(parts[0]), int.Parse(parts[1]),
                    int.Parse(parts[2]), parts[3], int.Parse(parts[4]));                
        }

        public override string ToString()
        {
            return CustomerId.ToString() + ";" + UserId.ToString() + ";" + SubjectId.ToString() + ";" +
                Username + ";" + SessionId.ToString();
        }

    }
}
