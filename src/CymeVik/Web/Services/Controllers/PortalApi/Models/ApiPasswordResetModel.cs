/*
 * Response for a password reset, copying a security token's string and validity and, when known,
 * the username.
 */
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiPasswordResetModel
    {
        public string Token { get; set; }
        public string Username { get; set; }
        public bool Valid { get; set; }

        public ApiPasswordResetModel(){}

        /// <summary>
        /// Username stays null with this overload.
        /// </summary>
        public ApiPasswordResetModel(SecurityToken token)
        {
            this.Token = token.Token;
            this.Valid = token.Valid;
        }

        public ApiPasswordResetModel(SecurityToken token, string username)
        {
            this.Token = token.Token;
            this.Valid = token.Valid;
            this.Username = username;
        }
    }
}
