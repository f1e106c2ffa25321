using CymeVik.Business.SubjectsNS;
using SecurityUser = CymeVik.Business.Security.User;
using SetupUser = CymeVik.Business.UserNS.User;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A subject's sign-up to a project: the account to create (or, for a project with anonymous
	/// data entry, the single-sign-on account to complete with AuthToken) and the subject's name.
	/// </summary>
	public class RegistrationModel
	{
		public int ProjectId { get; set; }

		public int? SiteId { get; set; }

		public string AuthToken { get; set; }

		public string Username { get; set; }

		public string Password { get; set; }

		public string EmailAddress { get; set; }

		public string FirstName { get; set; }

		public string MiddleInitial { get; set; }

		public string LastName { get; set; }

		/// <summary>
		/// The new subject's default user takes the account values and the password.
		/// </summary>
		public void PopulateBusinessObject(SetupUser user)
		{
			user.Username = Username;
			user.EmailAddress = EmailAddress;
			user.FirstName = FirstName;
			user.MiddleInitial = MiddleInitial;
			user.LastName = LastName;
			user.SetAndHashPassword(Password);
		}

		/// <summary>
		/// An existing single-sign-on user takes the account values; the password is changed
		/// separately. The user keeps its id.
		/// </summary>
		public void PopulateBusinessObject(SecurityUser user, int userId)
		{
			user.UserId = userId;
			user.Username = Username;
			user.EmailAddress = EmailAddress;
			user.FirstName = FirstName;
			user.MiddleInitial = MiddleInitial;
			user.LastName = LastName;
		}

		/// <summary>
		/// The subject's name is kept only where the project shows subject names.
		/// </summary>
		public void PopulateNameInformation(bool isSubjectNameShown, Subject subject)
		{
			if (!isSubjectNameShown)
				return;

			subject.FirstName = FirstName;
			subject.MiddleInitial = MiddleInitial;
			subject.LastName = LastName;
		}
	}
}
