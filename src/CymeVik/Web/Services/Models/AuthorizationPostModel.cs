/*
 * Carries login credentials plus optional portal code and reference id. The constructor overloads
 * fill only the fields they take, leaving the rest null. None of them sets `WindowsAdmin`, so it
 * is false unless assigned.
 */
namespace CymeVik.Web.Services.Models
{
  public class AuthorizationPostModel
  {
    #region Constructors

    public AuthorizationPostModel()
    {

    }

    public AuthorizationPostModel(string portalCode, string referenceId, string username, string password)
    {
      this.PortalCode = portalCode;
      this.ReferenceId = referenceId;
      this.Username = username;
      this.Password = password;
    }

    public AuthorizationPostModel(string portalCode, string username, string password)
    {
      this.PortalCode = portalCode;
      this.Username = username;
      this.Password = password;
    }

    /// <summary>
    /// Without a portal code or reference id, those fields stay null.
    /// </summary>
    public AuthorizationPostModel(string username, string password)
    {
      this.Username = username;
      this.Password = password;
    }
    #endregion

    #region Public Properties

    public string Password { get; set; }
    public string PortalCode { get; set; }
    public string ReferenceId { get; set; }
    public string Username { get; set; }
    public bool WindowsAdmin { get; set; }



    #endregion
  }
}
