using CymeVik.Business.Sessions;

namespace CymeVik.Web.UI.CustomPortal
{
    public partial class PortalAuthenticationContext : IAuthorizationContext
    {
        public bool IsWindowsAdminContext
        {
            get { return false; }
        }

        public PortalAuthenticationContext(CustomPortalAuthenticatedUserInfo userInfo, string email)
        {
            this.CustomerId = userInfo.CustomerId;
            UserId = userInfo.UserId;
            this.UsersSubjectId = userInfo.SubjectId;
            this.Username = userInfo.Username;
            this.UserEmail = email;
        }

        public int UserId { get; private set; }

        public int? UsersSubjectId { get; private set; }

        public int CustomerId { get; private set; }

        public string Username { get; set; }

        public string UserEmail { get; private set; }
    }
}
