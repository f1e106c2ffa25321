/*
 * Adds portal and project ids to the account model; its parameterless constructor only runs the
 * base one, so every field starts at its default value.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Models
{
  public class PortalAccountModel : AccountModel
  {
    #region Public Properties

    public int PortalId { get; set; }
    public int ProjectId { get; set; }

    #endregion

    #region Constructors

    public PortalAccountModel()
      : base ()
    {
    }

    #endregion
  }
}
