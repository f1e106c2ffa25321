/*
 * Exposes a signed-in portal user's identity as an authorization context, copied once from the
 * parsed cookie user info when the object is built.
 */
using CymeVik.Business.Sessions;

namespace CymeVik.Web.UI.CustomPortal
{
    public partial class PortalAuthenticationContext : IAuthorizationContext
    {
        public bool IsWindowsAdminContext
        {
            get { return false; }
        }

        /// <summary>
        /// The email comes from the caller rather than from userInfo, and a null userInfo throws
        /// here.
        /// </summary>
        public PortalAuthenticationContext(CustomPortalAuthenticatedUserInfo userInfo, string email)
        {
            this.CustomerId = userInfo.CustomerId;
            UserId = userInfo.UserId;
            this.UsersSubjectId = userInfo.SubjectId;
            this.Username = userInfo.Username;
            this.UserEmail = email;
        }

        /// <summary>
        /// The portal context caches no login result, so there is nothing to clear.
        /// </summary>
        public void ResetLoginResult()
        {
        }

        public int UserId { get; private set; }

        public int? UsersSubjectId { get; private set; }

        public int CustomerId { get; private set; }

        /// <summary>
        /// Username alone has a public setter, so it can follow a rename after construction.
        /// </summary>
        public string Username { get; set; }

        public string UserEmail { get; private set; }
    }
}
