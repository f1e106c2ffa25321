/*
 * Request body for a password change, holding the old and new password, optional authentication
 * values and a project id. NewPassword and Password share one stored value, so setting either one
 * sets both.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts
{
    public class AccountPasswordModel
    {
        public string OldPassword { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The new password contained in the body of the request
        /// </summary>
        public string NewPassword
        {
            get
            {
                return Password;
            }
            set
            {
                Password = value;
            }
        }

        public string AuthToken { get; set; }

        public string AuthenticationCode { get; set; }

        public int? ProjectId { get; set; }
    }
}
