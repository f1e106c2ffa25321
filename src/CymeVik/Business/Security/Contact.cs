/*
 * Holds one contact row that pairs a user account with an optional subject, along with a reference
 * id, an email address and a photo flag, and builds a display name from the user's names.
 */
namespace CymeVik.Business.Security
{
	public class Contact
	{
		public Contact(int userId, string username, string usersFirstName, string usersLastName, int? subjectId, string subjectsFirstName, string subjectsLastName, string referenceId, string emailAddress, bool hasPhoto)
		{
			EmailAddress = emailAddress;
			HasPhoto = hasPhoto;
			ReferenceId = referenceId;
			SubjectId = subjectId;
			SubjectsFirstName = subjectsFirstName;
			SubjectsLastName = subjectsLastName;
			UserId = userId;
			UsersFirstName = usersFirstName;
			UsersLastName = usersLastName;
			Username = username;
		}

		public string EmailAddress { get; }

		public bool HasPhoto { get; set; }

		public string ReferenceId { get; set; }

		public int? SubjectId { get; }

		public string SubjectsFirstName { get; set; }

		public string SubjectsLastName { get; set; }

		public string UsersFirstName { get; set; }

		public string UsersLastName { get; set; }

		public int UserId { get; }

		public string Username { get; }

		/// <summary>
		/// Gives "Last, First" and appends " (Username)" only when Username is non-empty; for
		/// example, last "Lee", first "Kim" and username "klee" give "Lee, Kim (klee)". A null name
		/// part concatenates as empty text.
		/// </summary>
		public string DisplayName => string.IsNullOrEmpty(Username)
			? UsersLastName + ", " + UsersFirstName
			: UsersLastName + ", " + UsersFirstName + " (" + Username + ")";
	}
}
