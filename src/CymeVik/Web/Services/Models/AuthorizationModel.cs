/*
 * Wraps a single authorization string; with no parameterless constructor, it can only be created
 * with a value.
 */
using System.Web;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Models
{
  public class AuthorizationModel
  {
    #region Public Properties

    public string Authorization { get; set; }

    #endregion

    #region Constructors

    public AuthorizationModel(string authorization)
    {
      this.Authorization = authorization;
    }

    #endregion
  }
}
