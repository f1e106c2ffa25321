/*
 * Carries a password-reset token and whether it is valid, copied from a SecurityToken. Only the
 * two-argument constructor fills the username.
 */
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiPasswordResetModel
	{
		public string Token
		{
			get; set;
		}

		public string Username { get; set; }

		public bool Valid
		{
			get; set;
		}

		public ApiPasswordResetModel()
		{
		}

		public ApiPasswordResetModel(SecurityToken token)
		{
			Token = token.Token;
			Valid = token.Valid;
		}

		public ApiPasswordResetModel(SecurityToken token, string username)
		{
			Token = token.Token;
			Valid = token.Valid;
			Username = username;
		}
	}
}
