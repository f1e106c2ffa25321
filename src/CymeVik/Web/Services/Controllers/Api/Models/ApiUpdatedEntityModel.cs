/*
 * Reports what changed after an update: a new last update date or a new row version. Each
 * constructor sets only one, leaving the other at its default.
 */
using System;
using System.Data.Linq;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
  public class ApiUpdatedEntityModel
  {
    public DateTime LastUpdateDate { get; set; }
    public Binary Version { get; set; }

    public ApiUpdatedEntityModel() { }

    public ApiUpdatedEntityModel(DateTime lastUpdateDate)
    {
      LastUpdateDate = lastUpdateDate;
    }

    public ApiUpdatedEntityModel(Binary version)
    {
      Version = version;
    }
  }
}
