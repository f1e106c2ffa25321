/*
 * Exposes the caller's read-only user id and a settable username, and can reset its login result.
 */
namespace CymeVik.Business.Sessions
{
    public interface IAuthorizationContext
    {
        bool IsWindowsAdminContext { get; }
        void ResetLoginResult();
        int UserId { get; }
        string Username { get; set; }
    }
}
