/*
 * Builds a messaging contact from a Contact. The user's account values are copied every time; the
 * subject's first and last names are copied only when the caller passes showSubjectNames as true.
 */
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// A user the caller can message. A subject's own name is shown only when the caller may see
	/// subject names.
	/// </summary>
	public class ContactModel
	{
		public int UserId { get; set; }

		public string Username { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string DisplayName { get; set; }

		public int? SubjectId { get; set; }

		public string SubjectFirstName { get; set; }

		public string SubjectLastName { get; set; }

		public string ReferenceId { get; set; }

		public string EmailAddress { get; set; }

		public bool HasPhoto { get; set; }

		public ContactModel()
		{
		}

		public ContactModel(Contact contact, bool showSubjectNames)
		{
			UserId = contact.UserId;
			Username = contact.Username;
			FirstName = contact.UsersFirstName;
			LastName = contact.UsersLastName;
			DisplayName = contact.DisplayName;
			SubjectId = contact.SubjectId;
			ReferenceId = contact.ReferenceId;
			EmailAddress = contact.EmailAddress;
			HasPhoto = contact.HasPhoto;
			// When showSubjectNames is false, the two subject name properties keep their default
			// of null. SubjectId, ReferenceId and the user's own first and last names are still
			// copied either way.
			if (showSubjectNames)
			{
				SubjectFirstName = contact.SubjectsFirstName;
				SubjectLastName = contact.SubjectsLastName;
			}
		}
	}
}
