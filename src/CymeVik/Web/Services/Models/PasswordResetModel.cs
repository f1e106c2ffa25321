/*
 * Holds a password-reset token, its validity and, when given, a username, all copied from a
 * SecurityToken.
 */
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Web.Services.Models
{
    public class PasswordResetModel
    {
        public PasswordResetModel() { }

        public PasswordResetModel(SecurityToken token)
        {
            Token = token.Token;
            Valid = token.Valid;
        }

        public PasswordResetModel(SecurityToken token, string username)
        {
            Token = token.Token;
            Valid = token.Valid;
            // Only this constructor sets Username; the other two leave it null.
            Username = username;
        }

        public string Token { get; set; }

        public string Username { get; set; }
        public bool Valid { get; set; }
    }
}
